namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// Which maximum a capacity room raises, Beer means none
    /// </summary>
    public enum CapacityTypes
    {
        /// <summary>
        /// First member, so an unset CapacityTypes value reads as Beer, raising nothing.
        /// </summary>
        Beer,
        Food,
        Items,
        People
    }
}
