/*
 * A serializable mission goal: a target count, a progress count, a room ID and a task kind. The
 * constructor sets the target, room ID and kind but not the progress count. The name property
 * turns the kind and target into player-facing text. For room-type goals it builds an instance of
 * the room class that RoomID maps to and reads that room's Name.
 */
using System;
using Assets.GameLogic.RoomInterfaces;

namespace Assets.GameLogic.Base
{
    [Serializable]
    public class MissionTask
    {
        public int AmountNeeded;
        /// <summary>
        /// Progress toward AmountNeeded, left at its default of 0 by the constructor.
        /// </summary>
        public int Amount;
        /// <summary>
        /// Only the RoomType case of name reads this; the other task kinds in StaticData.Missions
        /// pass 0.
        /// </summary>
        public int RoomID;
        public TaskType taskType;

        public MissionTask(int amount, int roomID, TaskType type)
        {
            AmountNeeded = amount;
            RoomID = roomID;
            taskType = type;
        }


        [Serializable]
        public enum TaskType
        {
            RoomTotal,
            RoomType,
            Level,
            Recruits,
            RecruitsExploring,
            GuildName,
            Equipment,
            EquippedEquipment
        }

        public string name
        {
            get
            {
                switch (taskType)
                {
                    case TaskType.Level:
                        return "Reach Level " + AmountNeeded;

                    case TaskType.Recruits:
                        return "Recruit " + AmountNeeded + " apprentices";
                        
                    case TaskType.RecruitsExploring:
                        return "Have " + AmountNeeded + " apprentices exploring";

                    case TaskType.RoomTotal:
                        return "Build " + AmountNeeded + " rooms";

                    case TaskType.RoomType:
                        // Looks RoomID up in the unlock-room map first and falls back to
                        // getRoomType, then creates a throwaway room instance through Activator
                        // only to read its Name, so each read of name for a RoomType task
                        // constructs a new object.
                        return "Build " + AmountNeeded + " " + ((IDMap.getUnlockRoomType().ContainsKey(RoomID)) ? ((IRooms)Activator.CreateInstance(IDMap.getUnlockRoomType()[RoomID])).Name : ((IRooms)Activator.CreateInstance(IDMap.getRoomType(RoomID))).Name);

                    case TaskType.GuildName:
                        return "Change your guilds name.";

                    case TaskType.Equipment:
                        return "Own " + AmountNeeded + " items of equipment";

                    case TaskType.EquippedEquipment:
                        return "Have " + AmountNeeded + " items of equipment equipped";

                }
                // Reached for any TaskType value that no case above handles.
                return "task name";
            }
        }

    }


}
