namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A room whose workers fill up points until its product is ready to collect
    /// </summary>
    public interface IProductionRoom : IRooms
    {
        int NeededPoints { get; }

        /// <summary>
        /// Counts up toward NeededPoints; the rooms shown reset it to 0 on collection.
        /// </summary>
        int pointsGained { get; set; }

        bool isReadyForColection { get; }

        bool CanBoost { get; }
    }
}
