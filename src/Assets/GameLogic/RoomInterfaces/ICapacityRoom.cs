namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A room that raises one of the guild's maximums
    /// </summary>
    public interface ICapacityRoom : IRooms
    {
        /// <summary>
        /// How much the room raises the maximum named by CapacityType.
        /// </summary>
        int Capacity { get; }

        CapacityTypes CapacityType { get; }
    }
}
