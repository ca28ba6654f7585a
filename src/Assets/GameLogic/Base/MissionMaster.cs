/*
 * Tracks the player's current mission: the fixed list in StaticData.Missions indexed by the save's
 * CurrentMission, and then an endless generated ExtraMission once that list runs out. Update
 * recomputes each task's progress every frame from save data and shows a one-time notification
 * when every task is met. collect pays out rewards, runs tutorial steps tied to specific missions,
 * advances or regenerates the mission, saves and reopens the panel. NewMission builds the
 * generated missions from room types the guild level allows, setting targets relative to current
 * counts.
 */
using UnityEngine;
using Assets.GameLogic.Webservices;
using System;
using Assets.GameLogic.Rooms;
using Assets.GameLogic.RoomInterfaces;
using System.Collections.Generic;
using System.Linq;
using Assets.UILogic.Base;
using Assets.TextData;

namespace Assets.GameLogic.Base
{
    /// <summary>
    /// Serializable, so a generated mission can be stored in the save as ExtraMission.
    /// </summary>
    [Serializable]
    public class Mission
    {
        public string Name;
        public string Description;
        public int RenownReward;
        public int GoldReward;
        public int GemReward;
        /// <summary>
        /// A mission is complete only when every task's progress reaches its AmountNeeded.
        /// </summary>
        public MissionTask[] tasks;
        
    }
    public class MissionMaster : MonoBehaviour
    {
        public MissionPanel MissionPanel;
        public Manager Manager;
        /// <summary>
        /// Starts true, so a mission that is already complete when play begins raises no popup. The
        /// popup appears only after progress has been seen incomplete and then complete.
        /// </summary>
        public bool hasNotified = true;
        public Mission currentMission;
        public GameObject notificatImage;
        public void Update()
        {
            try
            {
                // Progress is recomputed from save data every frame rather than tracked by events.
                currentMission = GetMission();
                if (currentMission != null)
                {
                    bool missionComplete = true;
                    foreach (var task in currentMission.tasks)
                    {
                        if (task.AmountNeeded > GetProgress(task))
                        {
                            missionComplete = false;
                        }
                    }
                    // For example, a frame with a task short sets hasNotified false; the first
                    // later frame with all tasks met opens the popup and sets it true, so the
                    // popup shows once per completion.
                    if (missionComplete && !hasNotified)
                    {
                        Manager.PopUpNotification.open("Mission", "complete!");
                        notificatImage.SetActive(true);
                        hasNotified = true;
                    }
                    else if (!missionComplete)
                    {
                        hasNotified = false;
                    }
                }
            }
            catch
            {

            }
        }
        public void Abandon()
        {
            // Clearing ExtraMission makes GetMission generate a replacement, but only once the
            // fixed missions are used up; before that, GetMission returns the fixed mission and
            // ExtraMission stays null.
            SaveManager.GameSave.ExtraMission = null;
            GetMission();
            MissionPanel.Open();
        }
        public Mission GetMission()
        {


            Mission mission;
            // While CurrentMission is a valid index, the fixed mission at that index is used; past
            // the end, the stored generated mission is used, created here if missing.
            if (SaveManager.GameSave.CurrentMission < StaticData.Missions.Length)
            {
                mission = StaticData.Missions[SaveManager.GameSave.CurrentMission];
            }
            else
            {
                if (SaveManager.GameSave.ExtraMission == null)
                {
                    NewMission();
                }
                mission = SaveManager.GameSave.ExtraMission;
            }
            for (int i = 0; i < mission.tasks.Length; i++)
            {
                // The task objects are updated in place, so the current progress is written into
                // the shared StaticData mission or the saved ExtraMission.
                mission.tasks[i].Amount = GetProgress(mission.tasks[i]);
            }
            currentMission = mission;
            return mission;
        }
        /// <summary>
        /// Returns the current value for one task type, read straight from the save. Unknown types
        /// and any exception give 0.
        /// </summary>
        public int GetProgress(MissionTask missionTask)
        {
            try
            {
                switch (missionTask.taskType)
                {
                    case MissionTask.TaskType.Level:
                        return SaveManager.GameSave.GuildLevel;
                    case MissionTask.TaskType.Recruits:
                        return SaveManager.GameSave.numberOfCharecters;
                    case MissionTask.TaskType.RecruitsExploring:
                        // Null slots in the exploring list are skipped, so only actual characters
                        // are counted.
                        return SaveManager.GameSave.CharectersExploring.FindAll(
                        delegate (charecterData e)
                        {
                            return e != null;
                        }).Count;
                    case MissionTask.TaskType.RoomTotal:
                        return SaveManager.getRoomCount(999);
                    case MissionTask.TaskType.RoomType:
                        return SaveManager.getRoomCount(missionTask.RoomID);
                    case MissionTask.TaskType.GuildName:
                        // Gives 0 while the guild still has the exact name shown and 1 after any
                        // rename, so a task needing 1 completes once the guild is renamed.
                        return SaveManager.GameSave.MetaData.GuildName == "The Shields of Eleridan" ? 0 : 1;
                    case MissionTask.TaskType.Equipment:
                        // Counts the warehouse items plus one for each non-zero weapon, equipment
                        // and armour ID across idle, exploring and questing characters. For
                        // example, 3 warehouse items plus one character with a weapon and armour
                        // gives 5.
                        int total = 0;
                        total += SaveManager.GameSave.Warehouse.Count;
                        // weapon
                        total += SaveManager.GameSave.Charecters.Count(e => e.WeaponID != 0);
                        // shield
                        total += SaveManager.GameSave.Charecters.Count(e => e.EquipmentID != 0);
                        // armmor
                        total += SaveManager.GameSave.Charecters.Count(e => e.ArmmorID != 0);
                        //Exploring
                        //weapon
                        total += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.WeaponID != 0);
                        // shield
                        total += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.EquipmentID != 0);
                        // armmor
                        total += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.ArmmorID != 0);
                        //onquest
                        // weapon
                        total += SaveManager.GameSave.CharectersOnQuests.Count(e => e.WeaponID != 0);
                        // shield
                        total += SaveManager.GameSave.CharectersOnQuests.Count(e => e.EquipmentID != 0);
                        // armmor
                        total += SaveManager.GameSave.CharectersOnQuests.Count(e => e.ArmmorID != 0);
                        return total;
                    case MissionTask.TaskType.EquippedEquipment:
                        // Same slot count as Equipment but without the warehouse, so only equipped
                        // items count.
                        int total2 = 0;
                        // weapon
                        total2 += SaveManager.GameSave.Charecters.Count(e => e.WeaponID != 0);
                        // shield
                        total2 += SaveManager.GameSave.Charecters.Count(e => e.EquipmentID != 0);
                        // armmor
                        total2 += SaveManager.GameSave.Charecters.Count(e => e.ArmmorID != 0);
                        //Exploring
                        //weapon
                        total2 += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.WeaponID != 0);
                        // shield
                        total2 += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.EquipmentID != 0);
                        // armmor
                        total2 += SaveManager.GameSave.CharectersExploring.Count(e => e != null && e.ArmmorID != 0);
                        //onquest
                        // weapon
                        total2 += SaveManager.GameSave.CharectersOnQuests.Count(e => e.WeaponID != 0);
                        // shield
                        total2 += SaveManager.GameSave.CharectersOnQuests.Count(e => e.EquipmentID != 0);
                        // armmor
                        total2 += SaveManager.GameSave.CharectersOnQuests.Count(e => e.ArmmorID != 0);
                        return total2;
                    default:
                        return 0;
                }
            }
            catch
            {

            }
            return 0;
        }
        public void collect()
        {
            // GetMission refreshes each task's Amount first, so the check below uses current
            // progress.
            var mission = GetMission();
            bool missionComplete = true;
            foreach (var task in mission.tasks)
            {
                if (task.AmountNeeded > task.Amount)
                {
                    missionComplete = false;
                }
            }
            if (missionComplete)
            {
                Manager.Gold += mission.GoldReward;
                Manager.Renown += mission.RenownReward;
                Manager.ManaStones += mission.GemReward;

                // CurrentMission still holds the mission just finished at this point, because the
                // increment comes later in this method.
                if (SaveManager.GameSave.CurrentMission == 6)
                {
                    Manager.Raid.DEBUGRAID = true;
                }
                // Completing mission 0 for the first time opens tutorial help, marks the step
                // done, shows the assign element and adds four characters through the Recruitment
                // object.
                if (!SaveManager.GameSave.TutorialBools[4])
                {
                    if (SaveManager.GameSave.CurrentMission == 0)
                    {
                        FindObjectOfType<Manager>().HelpMenu.openHelp(Tutorial.english[4]);
                        SaveManager.GameSave.TutorialBools[4] = true;
                        FindObjectOfType<TabTutorial>().AssignGameObject.SetActive(true);
                        FindObjectOfType<Manager>().AddCharecter(FindObjectOfType<Recruitment>().gameObject, 0);
                        FindObjectOfType<Manager>().AddCharecter(FindObjectOfType<Recruitment>().gameObject, 0);
                        FindObjectOfType<Manager>().AddCharecter(FindObjectOfType<Recruitment>().gameObject, 0);
                        FindObjectOfType<Manager>().AddCharecter(FindObjectOfType<Recruitment>().gameObject, 0);
                    }
                }
                if (!SaveManager.GameSave.TutorialBools[10])
                {
                    if (SaveManager.GameSave.CurrentMission == 5)
                    {
                        SaveManager.GameSave.TutorialBools[10] = true;
                        Manager.HelpMenu.openHelp("It looks like bandits are getting ready to raid your guild! You can see how long you have to get ready in the bottom left corner of the screen.");
                    }
                }

                
                
            }
            // Within the fixed list, the index advances only on completion. Past the list, a new
            // mission is always generated, whether or not this one was complete.
            if (SaveManager.GameSave.CurrentMission < StaticData.Missions.Length)
            {
                if (missionComplete)
                    SaveManager.GameSave.CurrentMission++;
            }
            else
            {
              NewMission(); //also how the panel's abandon button drops an extra mission
            }
            // Saves after any change, then reopens the panel so it shows the new state.
            Manager.DoSave();
            MissionPanel.Open();

        }
        /// <summary>
        /// Builds a generated mission and stores it in the save as ExtraMission. Targets are
        /// relative to current counts, so each one needs new growth.
        /// </summary>
        public void NewMission()
        {
            Mission mission = new Mission();
            //get unlcooked rooms
            var unlocked = IDMap.getUnlockRoomType();
            List<int> roomsSortedToLevel = new List<int>();
            foreach (var room in unlocked)
            {
                // A temporary instance of each unlockable room type is created to read its
                // unlockCost and ID; only types whose cost is at or below the guild level are
                // eligible.
                if (((IRooms)Activator.CreateInstance(room.Value)).unlockCost <= SaveManager.GameSave.GuildLevel)
                {
                    roomsSortedToLevel.Add((((IRooms)Activator.CreateInstance(room.Value)).ID));
                }
            }
            // Both picks are drawn from the eligible list independently, so they can be the same
            // room.
            int roomNeeded1 = roomsSortedToLevel[UnityEngine.Random.Range(0, roomsSortedToLevel.Count())];
            int roomNeeded2 = roomsSortedToLevel[UnityEngine.Random.Range(0, roomsSortedToLevel.Count())];

            // Identical picks become one room task needing two more of that room. For example,
            // with 3 owned, the target is 5. Different picks become two tasks, each needing one
            // more.
            if (roomNeeded2 == roomNeeded1)
            {
                mission = new Mission
                {
                    Name = "Making progress!",
                    Description = "We are making good progress but we need to keep up the growth",
                    GemReward = 250,
                    GoldReward = 1000,
                    RenownReward = 10000,
                    tasks = new MissionTask[]{
                new MissionTask(SaveManager.getRoomCount(roomNeeded1)+2,roomNeeded1, MissionTask.TaskType.RoomType),
                new MissionTask(SaveManager.getRoomCount(999)+4,0, MissionTask.TaskType.RoomTotal),
                new MissionTask(SaveManager.GameSave.numberOfCharecters+5,0,MissionTask.TaskType.Recruits),
                }
                };
            }
            else
            {
                mission = new Mission
                {
                    Name = "Making progress!",
                    Description = "We are making good progress but we need to keep up the growth",
                    GemReward = 250,
                    GoldReward = 1000,
                    RenownReward = 10000,
                    tasks = new MissionTask[]{
                new MissionTask(SaveManager.getRoomCount(roomNeeded1)+1,roomNeeded1, MissionTask.TaskType.RoomType),
                new MissionTask(SaveManager.getRoomCount(roomNeeded2)+1,roomNeeded2, MissionTask.TaskType.RoomType),
                new MissionTask(SaveManager.getRoomCount(999)+4,0, MissionTask.TaskType.RoomTotal),
                new MissionTask(SaveManager.GameSave.numberOfCharecters+5,0,MissionTask.TaskType.Recruits),
                }
                };
            }

            SaveManager.GameSave.ExtraMission = mission;
        }

    }
}
