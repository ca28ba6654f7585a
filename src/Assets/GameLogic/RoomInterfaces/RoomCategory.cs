/*
 * Four room categories, numbered 0 to 3 in declared order.
 */
namespace Assets.GameLogic.RoomInterfaces
{
    public enum RoomCategory
    {
        Capacity,
        Dirt,
        Production,
        Training
    }
}
