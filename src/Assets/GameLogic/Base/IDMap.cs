using System;
using System.Collections.Generic;
using Assets.GameLogic.Rooms;
using Assets.GameLogic.Rooms.Dungeon;

namespace Assets.GameLogic.Base
{
    /// <summary>
    /// Maps the room IDs kept in the save to the room classes
    /// </summary>
    public static class IDMap
    {
        /// <summary>
        /// rooms that are there from the start (unlockCost below 2), by ID
        /// </summary>
        private static readonly Dictionary<int, Type> BaseRooms = new Dictionary<int, Type>
        {
            { -1, typeof(Background) },
            { 0, typeof(Dirt) },
            { 1, typeof(Recruitment) },
            { 2, typeof(LivingQuarters) },
            { 3, typeof(Pub) },
            { 9, typeof(Orchard) },
            { 21, typeof(DungeonRoom) }
        };

        /// <summary>
        /// rooms unlocked by guild level (unlockCost 2 and up), by ID
        /// </summary>
        private static readonly Dictionary<int, Type> UnlockRooms = new Dictionary<int, Type>
        {
            { 4, typeof(Herbalist) },
            { 5, typeof(Workshop) },
            { 6, typeof(Warehouse) },
            { 7, typeof(PestControl) },
            { 8, typeof(RubbishDump) },
            { 10, typeof(Chickens) },
            { 11, typeof(VegGarden) },
            { 12, typeof(PotionRoom) },
            { 13, typeof(Forge) },
            { 14, typeof(Jewelsmith) },
            { 15, typeof(Garden) },
            { 16, typeof(StrengthRoom) },
            { 17, typeof(GameRoom) },
            { 18, typeof(Library) },
            { 19, typeof(PerceptionRoom) },
            { 20, typeof(TrainingField) },
            { 22, typeof(HolySchool) },
            { 23, typeof(MageSchool) },
            { 24, typeof(SneakSchool) },
            { 25, typeof(WarriorSchool) },
            { 26, typeof(QuestHub) }
        };

        /// <summary>
        /// the room class of any room ID, an unknown ID is left as dirt
        /// </summary>
        public static Type getRoomType(int id)
        {
            Type type;
            if (BaseRooms.TryGetValue(id, out type) || UnlockRooms.TryGetValue(id, out type))
            {
                return type;
            }

            return typeof(Dirt);
        }

        /// <summary>
        /// the rooms unlocked by leveling up the guild
        /// </summary>
        public static Dictionary<int, Type> getUnlockRoomType()
        {
            return new Dictionary<int, Type>(UnlockRooms);
        }
    }
}
