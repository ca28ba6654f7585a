namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// The room quests are started from
    /// </summary>
    public interface IQuestHub : IRooms
    {
    }
}
