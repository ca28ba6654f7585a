using UnityEngine;
using Assets.GameLogic.RoomInterfaces;

namespace Assets.Extensions
{
    public static class RoomExtensions
    {
        /// <summary>
        /// the most points a room can gain in one second, however skilled its workers
        /// </summary>
        public const int maxAdd = 20;

        /// <summary>
        /// called every second by a production room: its workers add their skill in the room's ability to the points gained, up to the points needed
        /// </summary>
        public static void Pool(this IProductionRoom room)
        {
            if (room.AssignedCharacter == null || room.pointsGained >= room.NeededPoints)
            {
                return;
            }

            int skill = 0;
            foreach (Assets.GameLogic.Character.Character character in room.AssignedCharacter)
            {
                skill += character.getSkill(room.Ability);
            }

            room.pointsGained = Mathf.Min(room.pointsGained + Mathf.Min(skill, maxAdd), room.NeededPoints);
        }
    }
}
