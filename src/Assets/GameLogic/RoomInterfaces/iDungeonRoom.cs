using System.Collections.Generic;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Rooms.Dungeon;

namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A room of the quest dungeon, with its enemies and its event
    /// </summary>
    public interface iDungeonRoom : IRooms
    {
        List<QuestEnemy> EnemysEnemy { get; set; }

        /// <summary>
        /// Event fired when a character enters; DungeonRoom resets it to None afterwards.
        /// </summary>
        DungeonRoom.DEventType EventType { get; set; }
    }
}
