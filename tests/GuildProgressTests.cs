// Guild progress, upkeep and saving in the village, played through the host's scene 1,
// then the rules they rest on, through the real game classes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.GameLogic.Base;
using Assets.GameLogic.Events;
using Assets.GameLogic.Rooms;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Character = Assets.GameLogic.Character.Character;

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh village through Play.Village. It then reaches into the static
    /// SaveManager.GameSave, StaticData and GameEvents, and checks scene text and save fields. A
    /// test can set save fields directly to skip long play, or call a private method by reflection.
    /// </summary>
    public class GuildProgressTests
    {
        // ---- in play ----

        [Fact]
        public void MissionsShowTasksCompleteCollectAndAfterTheSevenANewMissionIsMade()
        {
            // Play.Village starts from a new empty temp data folder, so the save begins at mission
            // index 0, guild level 1 and no renown.
            var manager = Play.Village();
            Play.Tap("MissionsButton");
            // The expected name keeps its trailing space, because the comparison is exact.
            Assert.Equal("Mission 1 - Humble Beginnings ", Play.Text("Canvas/MissionPanel(Clone)/NameText"));
            Assert.Contains("- Build 1 Pub: 0/1", Play.Text("Canvas/MissionPanel(Clone)/TasksText"));
            Play.Tap("CloseMissionButton");

            // These five builds meet every task of the first mission. The next check shows that
            // the two id 9 builds fill the "Build 2 Orchard" task.
            Play.Build(3, "4,4");
            Play.Build(9, "5,4");
            Play.Build(9, "6,4");
            Play.Build(2, "7,4");
            Play.Build(1, "8,4");
            Engine.Run(1.2f); // the banner grows for a second, then shows its text
            // The banner shows "Mission" and "complete!" on separate text lines.
            Assert.Equal("Mission", Play.Text("Canvas/PopUpNotification/Line1Text"));
            Assert.Equal("complete!", Play.Text("Canvas/PopUpNotification/Line2Text"));

            Play.Tap("MissionsButton");
            Assert.Contains("- Build 2 Orchard: 2/2", Play.Text("Canvas/MissionPanel(Clone)/TasksText"));
            // Gold is read just before collecting, so the check measures only what the collect
            // adds.
            int gold = manager.Gold;
            Play.Tap("CollectMissionButton");
            // 100 gold and 1000 renown, which is level 2 (+100 gold, +30 gems).
            Assert.Equal(gold + 100 + 100, SaveManager.GameSave.Gold);
            // CurrentMission is a zero-based index, so after the first mission it is 1 and the
            // panel titles it "Mission 2".
            Assert.Equal(2, SaveManager.GameSave.GuildLevel);
            Assert.Equal(1, SaveManager.GameSave.CurrentMission);
            Play.Tap("MissionsButton");
            Assert.Equal("Mission 2 - Making a new friend", Play.Text("Canvas/MissionPanel(Clone)/NameText"));
            Play.Tap("CloseMissionButton");

            // The seventh mission, "Tooled up", done at level 3 (its 2500 renown is short of 3000): a Workshop, an item owned and one equipped.
            SaveManager.GameSave.CurrentMission = 6;
            // The save is edited directly to reach mission index 6, the seventh, with its
            // Workshop, owned item and equipped weapon already in place.
            SaveManager.GameSave.GuildLevel = 3;
            SaveManager.GameSave.Rooms[4, 6] = 5;
            SaveManager.GameSave.Warehouse.Add(3);
            SaveManager.GameSave.Charecters[0].WeaponID = 3;
            Play.Tap("MissionsButton");
            // With no level-up at level 3, the collect adds only the mission's 100 gems.
            int gems = manager.ManaStones;
            Play.Tap("CollectMissionButton");
            Assert.Equal(gems + 100, SaveManager.GameSave.ManaStones);
            // Past the seventh mission, the index stays at 7 and the panel shows a generated extra
            // mission with no number and an abandon button.
            Assert.Equal(7, SaveManager.GameSave.CurrentMission);
            Assert.Equal("Mission - Making progress!", Play.Text("Canvas/MissionPanel(Clone)/NameText"));
            Assert.True(Play.Find("AbandonMissionButton").activeSelf);
            // Every room task of the generated mission must name a room whose unlockCost is 2 or
            // 3, and its task name must appear in the panel's task list.
            foreach (MissionTask task in SaveManager.GameSave.ExtraMission.tasks.Where(t => t.taskType == MissionTask.TaskType.RoomType))
            {
                var room = (IRooms)Activator.CreateInstance(IDMap.getRoomType(task.RoomID));
                Assert.InRange(room.unlockCost, 2, 3);
                Assert.Contains(task.name, Play.Text("Canvas/MissionPanel(Clone)/TasksText"));
            }
        }

        [Fact]
        public void RenownAtTheLevelsNeedRaisesTheGuildLevelAndShowsTheLevelUpPanel()
        {
            var manager = Play.Village();
            // At level 1, 999 renown is one short of the 1000 that level needs, so the level stays
            // at 1.
            manager.Renown += 999;
            Assert.Equal(1, SaveManager.GameSave.GuildLevel);

            manager.Renown += 1;
            Engine.Frame();
            Assert.Equal(2, SaveManager.GameSave.GuildLevel);
            // The level-up spends the 1000 needed, leaving 1000 - 1000 = 0.
            Assert.Equal(0, manager.Renown);
            Assert.Equal("level up! \nlv 2", Play.Text("Canvas/LevelUp(Clone)/LevelText"));
            // The rewards in this test grow with the new level: 50 gold and 15 gems a level give
            // 100 and 30 at level 2, and 450 and 135 at level 9.
            Assert.Equal("100", Play.Text("Canvas/LevelUp(Clone)/GoldText"));
            Assert.Equal("30", Play.Text("Canvas/LevelUp(Clone)/GemText"));
            Assert.Equal("New room unlocked!", Play.Text("Canvas/LevelUp(Clone)/NewRoom/NewRoomText")); // the Rubbish Dump
            Assert.Equal(1 + 1 + 2, SaveManager.GameSave.skillpoints); // one a level, two more at level 2
            Play.Tap("LevelUpOkButton");

            // Level 9 unlocks no room.
            SaveManager.GameSave.GuildLevel = 8;
            // At level 8 the need is 8000, so this raises the level to 9 with nothing left over.
            manager.Renown += 8000;
            Engine.Frame();
            Assert.Equal("level up! \nlv 9", Play.Text("Canvas/LevelUp(Clone)/LevelText"));
            Assert.Equal("450", Play.Text("Canvas/LevelUp(Clone)/GoldText"));
            Assert.Equal("135", Play.Text("Canvas/LevelUp(Clone)/GemText"));
            // Setup.Find is used here because Play.Find would fail the test on a missing object,
            // and a missing object is what this check expects.
            Assert.Null(Setup.Find("Canvas/LevelUp(Clone)/NewRoom"));
        }

        [Fact]
        public void SkillMenuListsOpenSkillsAndUnlockingSpendsPointsAndTakesEffect()
        {
            var manager = Play.Village();
            Play.Tap("MenuButton");
            Play.Tap("SkillsButton");
            // A fresh save starts with one skill point.
            Assert.Equal("skill point: 1", Play.Text("Canvas/SkillMenu(Clone)/SkillText"));
            Assert.Contains("Cheaper rooms Lv1", SkillTitles());
            Assert.DoesNotContain("Cheaper rooms Lv2", SkillTitles()); // its prerequisite is not owned

            // Too few points: nothing is unlocked.
            Unlock("Cheaper rooms Lv1");
            // Skill id 6 is the one this row unlocks. With one point it stays locked, and the
            // point is kept.
            Assert.DoesNotContain(6, SaveManager.GameSave.SkillsList);
            Assert.Equal(1, SaveManager.GameSave.skillpoints);
            Assert.StartsWith("Not enough skill points", Play.Text("Canvas/HelpMenu/MessageText"));

            // The renown setter raises the level at once, giving 1 + 3 = 4 points. Unlocking then
            // leaves 2, so this skill costs 2.
            manager.Renown += 1000; // level 2: 4 points
            // The level-up panel must be dismissed before the menu is opened again.
            Play.Tap("LevelUpOkButton");
            Play.Tap("MenuButton");
            Play.Tap("SkillsButton");
            Unlock("Cheaper rooms Lv1");
            Assert.Equal("skill point: 2", Play.Text("Canvas/SkillMenu(Clone)/SkillText"));
            Assert.Contains(6, SaveManager.GameSave.SkillsList);
            // Once Lv1 is owned, its row leaves the list and Lv2 takes its place.
            Assert.Contains("Cheaper rooms Lv2", SkillTitles());
            Assert.DoesNotContain("Cheaper rooms Lv1", SkillTitles());

            Play.Tap("MenuButton");
            Play.Tap("BuildButton");
            // BuildRow3's cost is read after the skill is owned, to show that the skill takes
            // effect on the build panel.
            Assert.Equal("Cost: 225 gold", Play.Text("Canvas/BuildPanel(Clone)/BuildList/Content/BuildRow3/CostText"));
        }

        [Fact]
        public void ObjectivesListThreeShowProgressAndCompletingPaysAndReplacesIt()
        {
            var manager = Play.Village();
            var list = StaticData.ListOfObjectives;
            // The templates go in as deep copies in the order 1, 0, 2, so panel slot 1 shows
            // template 1 ("Coin counter"). The game then changes the copies and not the shared
            // templates.
            SaveManager.GameSave.objectives = new[] { list[1].DeepCopy(), list[0].DeepCopy(), list[2].DeepCopy() };
            Play.Tap("MenuButton");
            Play.Tap("ObjectivesButton");
            Assert.Equal("Coin counter", Play.Text("Canvas/ObjectivePanel(Clone)/Objective1/NameText"));
            Assert.Equal("Recruit 3 apprentices", Play.Text("Canvas/ObjectivePanel(Clone)/Objective2/DescriptionText"));
            Assert.Equal("X 1", Play.Text("Canvas/ObjectivePanel(Clone)/Objective3/RewardText"));

            int gold = manager.Gold;
            // The overlay shows 400 / 1000 although the guild holds more gold than that, so
            // progress counts gold gained since the objective started.
            manager.Gold += 400;
            Engine.Frame();
            Assert.Equal("Coin counter : 400 / 1000", Play.Text("Canvas/ObjectiveOverlay/Panel/MessageText"));

            // The completed objective is kept so it can be compared with the one that replaces it.
            Objective done = SaveManager.GameSave.objectives[0];
            manager.Gold += 600;
            Engine.Run(1.2f);
            // The gold total is the starting gold, plus the 1000 gained toward the objective, plus
            // its 250 reward.
            Assert.Equal(gold + 1000 + 250, SaveManager.GameSave.Gold);
            Assert.Equal(500, SaveManager.GameSave.Renown);
            Assert.Equal("+250 gold +500 Renown", Play.Text("Canvas/PopUpNotification/Line2Text"));
            Objective fresh = SaveManager.GameSave.objectives[0];
            // The replacement is a fresh copy of a template: a new object with zero progress and a
            // template ID, but not the template itself.
            Assert.NotSame(done, fresh);
            Assert.Equal(0, fresh.QuantityEarned);
            Assert.Contains(list, t => t.ID == fresh.ID);
            Assert.DoesNotContain(list, t => ReferenceEquals(t, fresh));
            // Each replacement is of a type that is not active, nor the one just completed.
            for (int i = 0; i < 5; i++)
            {
                // Each pass completes slot 0 by firing its full quantity. The three active types
                // plus the completed one must make four distinct types, so the new objective
                // matches neither.
                done = SaveManager.GameSave.objectives[0];
                GameEvents.eventTrigered(done.ObjectiveType, done.Quantity, manager);
                Assert.Equal(4, SaveManager.GameSave.objectives.Select(o => o.ObjectiveType).Append(done.ObjectiveType).Distinct().Count());
            }
        }

        [Fact]
        public void FirstDayOpensTheHelpALaterDayPaysTheDailyRewardAndThePitchShowsOnce()
        {
            var manager = Play.Village();
            // On first entry the help menu shows the first tutorial line, and exactly one sales
            // pitch is open.
            Assert.Equal(Assets.TextData.Tutorial.english[0], Play.Text("Canvas/HelpMenu/MessageText"));
            Assert.Single(Pitches());
            Play.Tap("HelpOkButton");
            Play.Tap("ClosePitchButton");

            // Moving LastDayTime back a day makes the next frame grant the daily reward.
            SaveManager.GameSave.LastDayTime = DateTime.Now.AddDays(-1);
            SaveManager.GameSave.Boosts = 1;
            int gold = manager.Gold;
            Engine.Frame();
            // The reward is 250 plus a 125 happiness bonus, which gives the 375 checked next.
            // Boosts go from 1 to 5.
            Assert.Equal("250 + 125 happiness bonuse!", Play.Text("Canvas/DailyReward(Clone)/RewardText"));
            Assert.Equal(gold + 375, SaveManager.GameSave.Gold);
            Assert.Equal(5, SaveManager.GameSave.Boosts);
            Play.Tap("CollectDailyButton");
            Engine.Run(1);
            // After the reward is collected and a second has run, the pitch has not come back.
            Assert.Empty(Pitches());
            Assert.Null(Setup.Find("DailyReward(Clone)")); // once a day
        }

        [Fact]
        public void StatisticsShowTheGuildAndANewNameRenamesItForTheMission()
        {
            Play.Village();
            Play.Tap("MenuButton");
            Play.Tap("StatisticsButton");
            Assert.Equal("Guild Name - The Shields of Eleridan", Play.Text("GuildNameText"));
            Assert.Equal("Guild Level - 1", Play.Text("GuildsRankText"));
            // The fresh village has no apprentices yet.
            Assert.Equal("Members: 0/10", Play.Text("MembersText"));
            Assert.Equal("Apples - 80", Play.Text("ApplesText"));

            Play.Tap("ChangeNameButton");
            var field = Play.Find("ChangeNameInputField").GetComponent<InputField>();
            field.text = "The Iron Quills";
            // Setting text does not raise onEndEdit, so the test invokes it by hand, as a finished
            // edit would.
            field.onEndEdit.Invoke(field.text);
            Engine.Frame();
            Assert.Equal("Guild Name - The Iron Quills", Play.Text("GuildNameText"));
            Assert.Null(Setup.Find("ChangeNameInputField"));
            Assert.Equal("The Iron Quills", SaveManager.GameSave.MetaData.GuildName);

            // Index 5 is the sixth mission, whose rename task is already met, so its collect
            // button is active.
            SaveManager.GameSave.CurrentMission = 5;
            Play.Tap("MissionsButton");
            Assert.Equal("Mission 6 - Make your mark", Play.Text("Canvas/MissionPanel(Clone)/NameText"));
            Assert.Contains("Change your guilds name.: 1/1", Play.Text("Canvas/MissionPanel(Clone)/TasksText"));
            Assert.True(Play.Find("CollectMissionButton").activeSelf);
        }

        [Fact]
        public void UpkeepEatsFoodGrowsHygieneByLevelCappedAndSavedAndMovesHappiness()
        {
            var manager = Play.Village();
            for (int i = 0; i < 20; i++)
            {
                // Twenty apprentices are placed through AddCharecter at tile 8,20.
                manager.AddCharecter(Play.Find("8,20"), 0);
            }
            // There are 35 apples and no other food, hygiene is at 50 each and the level is 1, so
            // the food and hygiene changes can be counted exactly.
            manager.Apples = 35;
            manager.Chicken = 0;
            manager.Veg = 0;
            manager.Rubbish = 50;
            manager.Sickness = 50;
            manager.Rats = 50;
            SaveManager.GameSave.GuildLevel = 1;
            float happy = manager.happyness;

            // A meal every 10 s: 20 apprentices eat 20 + 2 apples, and 23 is under 10% of 300.
            bool warned = false;
            // The loop polls for up to 22 half-seconds (11 s) for the low-food banner and stops as
            // soon as it appears.
            for (int i = 0; i < 22 && !warned; i++)
            {
                Engine.Run(0.5f);
                warned = Setup.Find("Canvas/PopUpNotification/Line1Text") != null && Play.Text("Canvas/PopUpNotification/Line1Text") == "Low on Food!";
            }
            Assert.True(warned);
            // One meal took 22 of the 35 apples: 35 - 22 = 13.
            Assert.Equal(13, manager.Apples);
            Engine.Run(20);
            Assert.Equal(new[] { 50, 50, 50 }, new[] { manager.Rubbish, manager.Sickness, manager.Rats }); // nothing at level 1

            // At level 7, twenty seconds raise rubbish by 4 and sickness by 2 but leave rats
            // unchanged.
            SaveManager.GameSave.GuildLevel = 7;
            Engine.Run(20);
            Assert.Equal(new[] { 54, 52, 50 }, new[] { manager.Rubbish, manager.Sickness, manager.Rats });

            // The values start at 99 so that any growth at level 11 runs into the 100 cap.
            SaveManager.GameSave.GuildLevel = 11;
            manager.Rubbish = 99;
            manager.Sickness = 99;
            manager.Rats = 99;
            Engine.Run(20);
            Assert.Equal(new[] { 100, 100, 100 }, new[] { manager.Rubbish, manager.Sickness, manager.Rats });
            // The capped hygiene is also written into the save.
            hygiene saved = SaveManager.GameSave.Hygiene;
            Assert.Equal(new[] { 100, 100, 100 }, new[] { saved.rubbish, saved.sickness, saved.rats });

            // Happiness falls, and the save and the slider both carry its value.
            Assert.True(manager.happyness < happy);
            Assert.Equal(manager.happyness, SaveManager.GameSave.Happyness);
            Assert.Equal(manager.happyness, Play.Find("HappynesSlider").GetComponent<Slider>().value);
            Assert.Equal(0f, Play.Find("HealthSlider").GetComponent<Slider>().value, 3);
            // The food slider shows apples over the 300 food ceiling.
            Assert.Equal(manager.Apples / 300f, Play.Find("FoodSlider").GetComponent<Slider>().value, 3);
        }

        [Fact]
        public void TheGameAutosavesAndComesBackAfterARestart()
        {
            // The data folder is kept so the second Play.Village call loads this same save.
            string data = Play.NewData();
            var manager = Play.Village(data);
            Play.Build(3, "4,4");
            Play.Build(1, "8,4");
            manager.AddCharecter(Play.Find("8,4"), 2);
            // The test opens the Pub's person panel and taps the character row to assign the
            // apprentice to the room.
            Play.Tap("4,4");
            Play.Tap("PersonButton");
            Play.Tap("Canvas/CharacterPanel(Clone)/CharacterList/Content/CharacterRow(Clone)");
            // 1000 renown lifts the guild to level 2 before the save is written.
            manager.Renown += 1000;
            manager.Gold += 7;
            // 15.5 seconds of play give the game time to write save0.dat.
            Engine.Run(15.5f);
            // The file is read back through GameSave.ToObject, the same loader the last rule test
            // calls.
            var saved = (GameSave)new GameSave().ToObject(File.ReadAllBytes(Path.Combine(data, "save0.dat")));
            Assert.Equal(manager.Gold, saved.Gold);

            // A restart on the same folder reloads everything from the save.
            manager = Play.Village(data);
            Assert.NotNull(Play.Find("4,4").GetComponent<Pub>());
            Assert.NotNull(Play.Find("8,4").GetComponent<Recruitment>());
            Assert.Equal("Room", Play.Find("4,4").tag);
            Assert.Equal(saved.Gold, manager.Gold);
            Assert.Equal(saved.ManaStones, manager.ManaStones);
            Assert.Equal(2, SaveManager.GameSave.GuildLevel);
            Assert.Equal(saved.RoomsInDeck, SaveManager.GameSave.RoomsInDeck);
            // For example, 200 saved apples load as 180 - 10 = 170.
            int apples = (int)(saved.Food.apples * 0.9) - 10; // the one-time cut on loading
            Assert.InRange(manager.Apples, apples - 2, apples); // and a meal, if one has passed
            // Single also proves that the reload made exactly one Character and no duplicate.
            Character apprentice = UnityEngine.Object.FindObjectsOfType<Character>().Single();
            Assert.Equal(saved.Charecters.Single().Name, apprentice.Name);
            // The assignment is restored on both sides: the apprentice points to the room, and the
            // room lists the apprentice.
            Assert.Equal("4,4", apprentice.AssignedTo.name);
            Assert.Contains(apprentice, Play.Find("4,4").GetComponent<IRooms>().AssignedCharacter);
        }

        [Fact]
        public void DraggingOnTheMapPansTheCameraWithinItsBounds()
        {
            var manager = Play.Village();
            Transform eye = manager.camera.transform;
            // The camera starts at (-37, -24).
            Assert.Equal(new Vector2(-37f, -24f), (Vector2)eye.position);

            // A drag from 3,4 to 12,36 moves the camera toward higher x and y.
            Engine.Drag(Play.Find("3,4"), Play.Find("12,36"));
            Assert.True(eye.position.x > -37f && eye.position.y > -24f);
            // Twenty more drags push the camera against its upper bounds.
            for (int i = 0; i < 20; i++)
            {
                Engine.Drag(Play.Find("3,4"), Play.Find("12,36"));
            }
            Assert.Equal(new Vector3(-24f, -10f, -10f), eye.position); // xMax, yMax + (10 - size 7)
            // Forty reverse drags carry it to the lower bounds, and z stays at -10.
            for (int i = 0; i < 40; i++)
            {
                Engine.Drag(Play.Find("12,36"), Play.Find("3,4"));
            }
            Assert.Equal(new Vector3(-50f, -38f, -10f), eye.position);
        }

        // ---- the rules ----

        [Fact]
        public void RenownNeededIsALevelTimes1000CappedAtLevel9()
        {
            var manager = Play.Village();
            // At level 1 the need is 1000.
            Assert.Equal(1000, manager.RenownNeeded);
            SaveManager.GameSave.GuildLevel = 9;
            Assert.Equal(9000, manager.RenownNeeded);
            // Past level 9 the need stays at 9000.
            SaveManager.GameSave.GuildLevel = 15;
            Assert.Equal(9000, manager.RenownNeeded);
            // The renown setter checks the need at once, so no frame is run: 8999 stays at level
            // 15, and 9000 raises the level to 16.
            manager.Renown = 8999;
            Assert.Equal(15, SaveManager.GameSave.GuildLevel);
            manager.Renown = 9000;
            Assert.Equal(16, SaveManager.GameSave.GuildLevel);
        }

        [Fact]
        public void EachFoodTypeLosesItsShareOfTheApprenticesPlusTwo()
        {
            var manager = Play.Village();
            // The apprentice count is set directly, with no apprentice objects made.
            manager.NumberOfCharecters = 6;
            manager.Chicken = 60; // each is capped at maxFood less the others, so the smaller first
            manager.Veg = 90;
            manager.Apples = 150;
            // foodEaten is private, so the test calls it through the reflection helper.
            Call(manager, "foodEaten");
            // 6 x 150/300 + 2 = 5, 6 x 60/300 + 2 = 3.2, 6 x 90/300 + 2 = 3.8, cut to whole meals.
            Assert.Equal(new[] { 145, 57, 87 }, new[] { manager.Apples, manager.Chicken, manager.Veg });
            // Chicken is stored in the save as Food.chickin.
            Assert.Equal(57, SaveManager.GameSave.Food.chickin);
        }

        [Fact]
        public void HappinessStaysBetweenZeroAndTheFoodAndHygieneCeiling()
        {
            var manager = Play.Village();
            manager.AddCharecter(Play.Find("8,20"), 0);
            manager.Apples = 100;
            manager.Chicken = 100;
            manager.Veg = 100;
            // Starting at 0.95 shows that the update sets happiness to the ceiling: 70% plus 10%
            // for each of the three food types is 1.0.
            manager.happyness = 0.95f;
            manager.updateHappyness();
            Assert.Equal(1f, manager.happyness); // 70% + 10% per food type

            // With only apples left, the ceiling is 70% + 10% = 80%.
            manager.Chicken = 0;
            manager.Veg = 0;
            manager.updateHappyness();
            Assert.Equal(0.8f, manager.happyness, 4);

            // With rubbish and sickness at 50, the update takes happiness from 0.01 down to 0 and
            // no lower, and the save gets the same value.
            manager.Rubbish = 50;
            manager.Sickness = 50;
            manager.happyness = 0.01f;
            manager.updateHappyness();
            Assert.Equal(0f, manager.happyness);
            Assert.Equal(0f, SaveManager.GameSave.Happyness);
        }

        [Fact]
        public void ACompletedObjectivePaysItsOwnRewardNotItsReplacements()
        {
            var manager = Play.Village();
            var chests = StaticData.ListOfObjectives[3].DeepCopy(); // "Treasure hunter": 2 chests, 300 gold
            SaveManager.GameSave.objectives = new[] { chests, StaticData.ListOfObjectives[0].DeepCopy(), StaticData.ListOfObjectives[2].DeepCopy() };
            // The templates are replaced with the single "Other" one. The gold check then shows
            // that the 300 paid came from the completed chest objective and not from Other's 7.
            var other = new Objective { ID = 99, Name = "Other", ObjectiveType = Objective.objectiveType.Kills, Quantity = 5, RewardType = Objective.rewardType.Gold, RewardQuantity = 7 };
            StaticData.ListOfObjectives = new System.Collections.Generic.List<Objective> { other };
            int gold = manager.Gold;

            GameEvents.eventTrigered(Objective.objectiveType.Chest, 2, manager);
            Assert.Equal(gold + 300, manager.Gold);
            Assert.Equal(500, manager.Renown);
            Assert.Equal("Other", SaveManager.GameSave.objectives[0].Name);
            // The replacement is a copy of Other, not the template object.
            Assert.NotSame(other, SaveManager.GameSave.objectives[0]);
        }

        [Fact]
        public void AnUnfinishedMissionIsNotCollectedAndAnEmptyExploringSlotCountsNoEquipment()
        {
            var manager = Play.Village();
            Play.Tap("MissionsButton");
            int gold = manager.Gold;
            // collect is called directly while the first mission's tasks are unfinished, and the
            // index, gold and panel all stay unchanged.
            manager.MissionMaster.collect();
            Assert.Equal(0, SaveManager.GameSave.CurrentMission);
            Assert.Equal(gold, manager.Gold);
            Assert.Equal("Mission 1 - Humble Beginnings ", Play.Text("Canvas/MissionPanel(Clone)/NameText"));

            // A null exploring slot is added beside one warehouse item, and the equipment progress
            // still counts 1.
            SaveManager.GameSave.CharectersExploring.Add(null);
            SaveManager.GameSave.Warehouse.Add(3);
            Assert.Equal(1, manager.MissionMaster.GetProgress(new MissionTask(1, 0, MissionTask.TaskType.Equipment)));
        }

        [Fact]
        public void ASaveSlotMakesOnlyTheSavesOwnTypes()
        {
            var other = new MemoryStream();
            // A BinaryFormatter payload of an ArrayList holding an int and a string is built to
            // stand for data that is not a save.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(other, new System.Collections.ArrayList { 1, "gold" });
            // ToObject must refuse that payload with a SerializationException rather than build
            // the list.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new GameSave().ToObject(other.ToArray()));
        }

        // ---- helpers ----

        private static string[] SkillTitles()
        {
            // This returns the text of every Text child named "TitelText", which are the skill row
            // titles.
            return Play.Find("Canvas/SkillMenu(Clone)/Contents").GetComponentsInChildren<Text>().Where(t => t.name == "TitelText").Select(t => t.text).ToArray();
        }

        private static void Unlock(string title)
        {
            // The row is the parent of the matching title. The frame after the click lets the menu
            // update.
            Transform row = Play.Find("Canvas/SkillMenu(Clone)/Contents").GetComponentsInChildren<Text>().First(t => t.name == "TitelText" && t.text == title).transform.parent;
            Engine.Click(row.Find("UnlockSkillButton").gameObject);
            Engine.Frame();
        }

        private static GameObject[] Pitches()
        {
            // FindObjectsOfType returns only active objects, so a closed pitch no longer counts.
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "SalesPitch(Clone)").ToArray();
        }

        private static void Call(object target, string method)
        {
            // The method is found as a private instance method and invoked with no arguments. If
            // no such method exists, GetMethod returns null and the call throws.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
        }
    }
}
