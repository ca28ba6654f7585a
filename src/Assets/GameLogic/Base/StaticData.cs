/*
 * Holds game-wide static data: quest hand-off values, map sizes, a pool of names, the fixed
 * mission list, content lists and the skill tree. The boost methods read skill IDs from
 * SaveManager.GameSave.SkillsList. Each maps the highest owned level of one three-step skill chain
 * to a multiplier or bonus. Each method tests its chain from the top level down, so the highest
 * owned level wins even when lower levels are absent from the list. The numbers those methods test
 * are the Id values in Skills, so renumbering a skill means changing both places.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;
using Assets.GameLogic.QuestsAndExploring;
using Assets.GameLogic.Spells;
using Assets.GameLogic.Webservices;
using Assets.UILogic;
using Assets.UILogic.Combat;
using UnityEngine;
using Assets.UILogic.Skill;

namespace Assets.GameLogic.Base
{
    internal static class StaticData
    {
        /// <summary>
        /// Holds Guid.Empty until something assigns it.
        /// </summary>
        public static System.Guid QuestToLoad;
        public static int CharToUseInQuest = 0;

        public static int mapX = 15;
        public static int mapY = 40;

        /// <summary>
        /// "Sian" appears twice in this pool, so any uniform pick from the array is twice as likely
        /// to return it as any other name.
        /// </summary>
        public static string[] NameStrings = { "Edward", "Palemas", "Ulilandra", "Sian", "Kedilaven", "Haerid", "Ulawia", "Dwois", "Glerawien", "Aeraswen", "Celassa", "Eteacia", "Elawyr", "Oligolian", "Aeadda", "Kederiwan", "Yydien", "Abekor", "Aama", "Zelillan", "Agredrivudd", "Ryan", "Dave", "Riretram", "Gwann", "Eowale", "Ibohanydd", "Abaub", "Corenydd", "Baltram", "Harad", "Mijan", "Ocarenyth", "Telian", "Aeratha", "Nietrem", "Rilijan", "Quendan", "Tagnar", "Biin", "Tomlir", "Grim", "Donus", "Foignus", "Vuran", "Gloli", "Vugnar", "Firan", "Hoirin", "Fosamar", "Sian", "Thew", "Tolak", "Thedria", "Robak", "Silinad", "Frungis", "Nydaotram", "Grayloth", "Abelaa", "Dilajan", "Zardorin", "Afomabaen", "Galilath", "Miriakin", "Arerared", "Fromawyr", "Medon", "Erigokor", "Aborea", "Arius", "Sayld", "Dwiatha", "Tardokath", "Yiliwyth", "Nydietram" };

        public static string QuestID = string.Empty;
        public static int markdownOnGemsInDeconstructRooms = 4;

        /// <summary>
        /// In each MissionTask the first argument is AmountNeeded and the second is RoomID, which
        /// only RoomType tasks read. For example, new MissionTask(2, 9, RoomType) asks for two
        /// rooms of whatever type room ID 9 maps to, and its name text is built from that room
        /// class's Name.
        /// </summary>
        public static Mission[] Missions = {new Mission()
        {
            Name =  "Humble Beginnings ",
            Description ="We need to get up and running. To start off we will want to build some basic rooms and get apprentices in them.",
            GemReward = 0,
            GoldReward = 100,
            RenownReward = 1000,
            tasks = new MissionTask[] { new MissionTask(1,3, MissionTask.TaskType.RoomType), new MissionTask(2,9, MissionTask.TaskType.RoomType), new MissionTask(1,2, MissionTask.TaskType.RoomType), new MissionTask(1,1, MissionTask.TaskType.RoomType) }

        } ,

            new Mission()
            {
                Name = "Making a new friend",
                Description = "Tip: you can boost the production of a room after taping on it by taping the speed dial icon(use this to get a new apprentice fast from the recruitment office)",
                GemReward = 0,
                GoldReward = 100,
                RenownReward = 1000,
                tasks = new MissionTask[] { new MissionTask(5, 0, MissionTask.TaskType.Recruits) }

            },
            new Mission()
            {
                Name = "Keep it clean",
                Description = "Tip: You unlock new rooms on leveling up your guild.",
                GemReward = 100,
                GoldReward = 100,
                RenownReward = 1000,
                tasks = new MissionTask[] { new MissionTask(2, 0, MissionTask.TaskType.Level),  new MissionTask(1,8, MissionTask.TaskType.RoomType) }

            },
             new Mission()
             {
                 Name = "Long walk",
                 Description = "Tip: To send a character to explore by tapping on them and selecting explore. To get them back go to the main menu and tap on the person icon then tap on the apprentice that exploring.",
                 GemReward = 0,
                 GoldReward = 100,
                 RenownReward = 1000,
                 tasks = new MissionTask[] { new MissionTask(1, 0, MissionTask.TaskType.RecruitsExploring) }

             },
             new Mission()
             {
                 Name = "Build me an army!",
                 Description = "Tip: Workshops will make items such as weapons, as you unlock new rooms you can create better items and focus more on weapons, armour or jewels.",
                 GemReward = 250,
                 GoldReward = 100,
                 RenownReward = 1000,
                 tasks = new MissionTask[] { new MissionTask(1, 5, MissionTask.TaskType.RoomType),  new MissionTask(7, 0, MissionTask.TaskType.Recruits), new MissionTask(3,0, MissionTask.TaskType.Level) }

             },
             new Mission()
             {
                 Name = "Make your mark",
                 Description = "Tip: You can get to the statistics menu by tapping on one of the icons in the top centre, from the statistics menu you can change your guild name.",
                 GemReward = 0,
                 GoldReward = 100,
                 RenownReward = 1000,
                 tasks = new MissionTask[] { new MissionTask(1, 0, MissionTask.TaskType.GuildName) }

             },
             new Mission()
             {
                 Name = "Tooled up",
                 Description = "It looks like some bandits are planning a raid! We will need to start creating items to arm our apprentices!",
                 GemReward = 100,
                 GoldReward = 250,
                 RenownReward = 2500,
                 tasks = new MissionTask[] { new MissionTask(1, 5, MissionTask.TaskType.RoomType), new MissionTask(1, 0, MissionTask.TaskType.Equipment), new MissionTask(1, 0, MissionTask.TaskType.EquippedEquipment) }

             }
    };

        public static int UnlockNewSpellAmount = 20;

        /// <summary>
        /// These content lists start empty, and nothing in this class adds to them.
        /// </summary>
        public static List<Spells.Spells> ListOfSpellses = new List<Spells.Spells>();
        public static List<Equipment> ListOfEquipment = new List<Equipment>();
        public static List<Objective> ListOfObjectives = new List<Objective>();
        public static List<ExploringEvents> ListOfExploringEvents = new List<ExploringEvents>();
        public static List<QuestEvents> ListOfQuestEvents = new List<QuestEvents>();
        public static List<DungeonRoomEvent> ListOfDungeonEvents = new List<DungeonRoomEvent>();

        public static int QuestMapStartX = 10;
        public static int QuestMapStartY = 33;

        /// <summary>
        /// Each Skill's Id equals its position in this array, 0 through 20, and NeededId names the
        /// Id of the previous level in the same chain. The crafting, cheaper-rooms, apprentices,
        /// packing, haggling and crates chains mark their first level with -1. UnlockCost rises by
        /// one per level, from 1 to 3 in every chain except cheaper rooms, which runs from 2 to 4.
        /// </summary>
        public static Skill[] Skills =
        {
            new Skill
            {
                // Ids 0 to 2 form the crafting chain that CraftingBoost tests; renown is Ids 3 to
                // 5, rooms 6 to 8, apprentices 9 to 11, food packing 12 to 14, haggling 15 to 17
                // and crates 18 to 20.
                Name = "Crafting boost Lv1",
                Description = "Increase the quality of equipment",
                Id = 0,
                NeededId = -1,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "Crafting boost Lv2",
                Description = "Increase the quality of equipment again",
                Id = 1,
                NeededId = 0,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Crafting boost Lv3",
                Description = "Increase the quality of equipment again",
                Id = 2,
                NeededId = 1,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "Renown boost Lv1",
                Description = "Increase renown earned by 10%",
                Id = 3,
                NeededId = 999,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "Renown boost Lv2",
                Description = "Increase renown earned by 20%",
                Id = 4,
                NeededId = 3,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Renown boost Lv3",
                Description = "Increase renown earned by 30%",
                Id = 5,
                NeededId = 4,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "Cheaper rooms Lv1",
                Description = "Decrease room cost by 10%",
                Id = 6,
                NeededId = -1,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Cheaper rooms Lv2",
                Description = "Decrease room cost by 20%",
                Id = 7,
                NeededId = 6,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "Cheaper rooms Lv3",
                Description = "Decrease room cost by 30%",
                Id = 8,
                NeededId = 7,
                UnlockCost = 4
            },
            new Skill
            {
                Name = "Better apprentices Lv1",
                Description = "Apprentices start at level 2 and have better stats",
                Id = 9,
                NeededId = -1,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "Better apprentices Lv2",
                Description = "Apprentices start at level 3 and have better stats",
                Id = 10,
                NeededId = 9,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Better apprentices Lv3",
                Description = "Apprentices start at level 4 and have better stats",
                Id = 11,
                NeededId = 10,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "Better packing Lv1",
                Description = "Hold 100 more max food",
                Id = 12,
                NeededId = -1,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "Better packing Lv2",
                Description = "Hold 100 more max food",
                Id = 13,
                NeededId = 12,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Better packing Lv3",
                Description = "Hold 100 more max food",
                Id = 14,
                NeededId = 13,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "Haggling Lv1",
                Description = "Earn 10% more gold from pubs and selling items",
                Id = 15,
                NeededId = -1,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "Haggling Lv2",
                Description = "Earn 20% more gold from pubs and selling items",
                Id = 16,
                NeededId = 15,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "Haggling Lv3",
                Description = "Earn 30% more gold from pubs and selling items",
                Id = 17,
                NeededId = 16,
                UnlockCost = 3
            },
            new Skill
            {
                Name = "More crates",
                Description = "Hold 25 more max items",
                Id = 18,
                NeededId = -1,
                UnlockCost = 1
            },
            new Skill
            {
                Name = "More crates",
                Description = "Hold 25 more max items",
                Id = 19,
                NeededId = 18,
                UnlockCost = 2
            },
            new Skill
            {
                Name = "More crates",
                Description = "Hold 25 more max items",
                Id = 20,
                NeededId = 19,
                UnlockCost = 3
            }
        };

        /// <summary>
        /// Returns a quality multiplier from the crafting chain. With SkillsList holding {0, 1}, Id
        /// 2 is missing, so the Id 1 check returns 1.2. With none of Ids 0 to 2 present, the result
        /// is the neutral 1.
        /// </summary>
        public static float CraftingBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(2)) return 1.3f;
            if (SaveManager.GameSave.SkillsList.Contains(1)) return 1.2f;
            if (SaveManager.GameSave.SkillsList.Contains(0)) return 1.1f;

            return 1f;
        }
        /// <summary>
        /// Renown multiplier from Ids 5, 4 and 3, checked in that order. The values 1.3, 1.2 and
        /// 1.1 match the 30%, 20% and 10% in those skills' descriptions; with none of the three
        /// owned the result is 1.
        /// </summary>
        public static float RenownBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(5)) return 1.3f;
            if (SaveManager.GameSave.SkillsList.Contains(4)) return 1.2f;
            if (SaveManager.GameSave.SkillsList.Contains(3)) return 1.1f;

            return 1f;
        }

        /// <summary>
        /// Returns a factor below 1 rather than an amount to subtract. With Id 7 as the highest
        /// owned level, the factor is 0.8, which matches the 20% in its description: a cost of 1000
        /// multiplied by it becomes 800. With no skill in this chain the factor is 1, which leaves
        /// any cost unchanged.
        /// </summary>
        public static float RoomCostReduction()
        {
            if (SaveManager.GameSave.SkillsList.Contains(8)) return 0.7f;
            if (SaveManager.GameSave.SkillsList.Contains(7)) return 0.8f;
            if (SaveManager.GameSave.SkillsList.Contains(6)) return 0.9f;

            return 1f;
        }

        /// <summary>
        /// Gold multiplier from the haggling chain, Ids 17, 16 and 15, with the same top-down order
        /// and a neutral 1 when none is owned.
        /// </summary>
        public static float HagglingBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(17)) return 1.3f;
            if (SaveManager.GameSave.SkillsList.Contains(16)) return 1.2f;
            if (SaveManager.GameSave.SkillsList.Contains(15)) return 1.1f;

            return 1f;
        }

        /// <summary>
        /// Returns the total extra food capacity for the highest level owned, not a per-level
        /// increment. Each level's description says 100 more, so Lv3 returns 300. The levels are
        /// not added up in code: owning only Id 14 still yields 300.
        /// </summary>
        public static int PackingFoodBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(14)) return 300;
            if (SaveManager.GameSave.SkillsList.Contains(13)) return 200;
            if (SaveManager.GameSave.SkillsList.Contains(12)) return 100;

            return 0;
        }

        /// <summary>
        /// Total extra item capacity from the crates chain, 25 per level described, so the highest
        /// owned level gives 25, 50 or 75; 0 with none.
        /// </summary>
        public static int PackingWarHouseBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(20)) return 75;
            if (SaveManager.GameSave.SkillsList.Contains(19)) return 50;
            if (SaveManager.GameSave.SkillsList.Contains(18)) return 25;

            return 0;
        }

        /// <summary>
        /// Returns a starting level rather than a bonus, so the baseline with no skill owned is 1,
        /// not 0. Owning Id 10 as the highest level returns 3, matching "start at level 3" in that
        /// skill's description.
        /// </summary>
        public static int RecruitLevelBoost()
        {
            if (SaveManager.GameSave.SkillsList.Contains(11)) return 4;
            if (SaveManager.GameSave.SkillsList.Contains(10)) return 3;
            if (SaveManager.GameSave.SkillsList.Contains(9)) return 2;

            return 1;
        }
        
    }
}
