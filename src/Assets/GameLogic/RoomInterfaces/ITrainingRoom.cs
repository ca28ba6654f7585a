namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A room where the workers train the room's ability
    /// </summary>
    public interface ITrainingRoom : IRooms
    {
    }
}
