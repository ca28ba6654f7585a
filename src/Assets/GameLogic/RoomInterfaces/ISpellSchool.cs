namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A room where the workers learn the spells of one school
    /// </summary>
    public interface ISpellSchool : IRooms
    {
        /// <summary>
        /// The single spell school this room's workers learn.
        /// </summary>
        Spells.Spells.SpellSchool School { get; }
    }
}
