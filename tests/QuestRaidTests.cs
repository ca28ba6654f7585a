// The quest dungeon (scene 2) and the village raids (scene 1), played through the host's scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Rooms.Dungeon;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Combat;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its game afresh through the host. Dungeon gives scene 2 with one
    /// apprentice, Raided gives a village whose raid has begun, and Toward walks the apprentice
    /// next to a chosen room. Results are read back from the live scene objects and from
    /// SaveManager.GameSave.
    /// </summary>
    public class QuestRaidTests
    {
        /// <summary>
        /// A row of the character list panel; the quest tests tap it to choose the apprentice and
        /// read its RoomText to see the apprentice's state.
        /// </summary>
        private const string Row = "Canvas/CharacterPanel(Clone)/CharacterList/Content/CharacterRow(Clone)";

        // ---- the quest ----

        [Fact]
        public void QuestHubOrCodeSendsTheApprenticeToADungeonWhereItStandsAtTheStart()
        {
            // The data folder is kept so that the second Play.Village call reloads the same save.
            string data = Play.NewData();
            var village = Play.Village(data);
            village.AddCharecter(Play.Find("7,20"), 0);
            string id = SaveManager.GameSave.Charecters[0].ID;
            // Room id 26 is written straight into the saved grid, then initSave and a second load
            // rebuild the village from that save, so the tap on 5,5 below finds a room whose panel
            // offers StartQuestButton.
            SaveManager.GameSave.Rooms[5, 5] = 26;
            village.saveManager.initSave();
            Play.Village(data);

            // The code opens the character panel; one child means only the apprentice added above
            // is listed.
            Play.Code("questdebug");
            Assert.Equal(1, Play.Find("Canvas/CharacterPanel(Clone)/CharacterList/Content").transform.childCount);
            Play.Tap("5,5");
            Play.Tap("StartQuestButton");
            Play.Tap(Row);
            // Two seconds let the dungeon scene load before its objects are looked up.
            Engine.Run(2);

            var manager = Play.Find("Manager").GetComponent<Manager>();
            Assert.Equal(SceenType.Quest, manager.SceenType);
            // The apprentice moves from Charecters to CharectersOnQuests with the same ID, so it
            // is in only one of the two lists.
            Assert.Equal(id, SaveManager.GameSave.CharectersOnQuests.Single().ID);
            Assert.True(SaveManager.GameSave.CharectersOnQuests[0].isQuesting);
            Assert.DoesNotContain(SaveManager.GameSave.Charecters, c => c.ID == id);
            var quester = UnityEngine.Object.FindObjectOfType<Character>();
            Assert.Equal(id, quester.ID);
            // The apprentice's parent tile is named "x,y" after the map's start coordinates.
            Assert.Equal(StaticData.QuestMapStartX + "," + StaticData.QuestMapStartY, quester.transform.parent.name);
            // The camera is centred on the apprentice; only x and y are compared, to two decimals.
            Vector3 eye = Play.Find("Main Camera").transform.position;
            Assert.Equal(quester.transform.position.x, eye.x, 2);
            Assert.Equal(quester.transform.position.y, eye.y, 2);

            // The generated map must offer each kind of room the later tests walk to: an enemy
            // room whose list matches its QuestEnemy children, and a potion room, a gold room and
            // a trap room.
            var rooms = UnityEngine.Object.FindObjectsOfType<DungeonRoom>();
            Assert.Contains(rooms, r => r.EnemysEnemy != null && r.EnemysEnemy.Count == r.GetComponentsInChildren<QuestEnemy>().Length);
            Assert.Contains(rooms, r => r.EventType == DungeonRoom.DEventType.HealthDrop);
            Assert.Contains(rooms, r => r.EventType == DungeonRoom.DEventType.GoldDrop);
            Assert.Contains(rooms, r => r.EventType == DungeonRoom.DEventType.Trap);
        }

        [Fact]
        public void DraggingTheApprenticeOntoANeighbourRoomWalksItThere()
        {
            Character quester = Dungeon();
            // Toward stops beside the nearest enemy-free room without entering it, so this drag is
            // a one-step walk onto a neighbour.
            GameObject next = Toward(quester, r => r.EnemysEnemy == null).gameObject;

            Engine.Drag(quester.gameObject, next);
            // Four seconds give the walk time to finish before the position is checked.
            Engine.Run(4);

            Assert.Same(next, quester.AssignedTo);
            Assert.Same(next.transform, quester.transform.parent);
            // Being within one unit of the room's centre counts as arrived.
            Assert.True(Vector3.Distance(next.transform.position, quester.transform.position) < 1f);
        }

        [Fact]
        public void PotionAndGoldRoomsGiveTheirFindOnce()
        {
            Character quester = Dungeon();
            Manager manager = quester.Manager;
            DungeonRoom start = quester.AssignedTo.GetComponent<DungeonRoom>();
            DungeonRoom next = Toward(quester, r => r.EnemysEnemy == null);
            // The event types are set by hand so the test does not depend on where the generator
            // put them; the start room's gold only fires when the apprentice walks back into it.
            next.EventType = DungeonRoom.DEventType.HealthDrop;
            start.EventType = DungeonRoom.DEventType.GoldDrop;
            int potions = SaveManager.GameSave.HealthPotions;

            Engine.Drag(quester.gameObject, next.gameObject);
            // Popup waits up to six seconds of game time for the banner, and the potion has been
            // counted by the time the banner shows.
            Assert.True(Popup("Health Potion Found", 6));
            Assert.Equal(potions + 1, SaveManager.GameSave.HealthPotions);
            Engine.Run(3);

            // The gold is read only now, after the potion room, so found holds this room's find
            // alone.
            int gold = manager.Gold;
            Engine.Drag(quester.gameObject, start.gameObject);
            Assert.True(Popup("Gold Found", 6));
            int found = manager.Gold - gold;
            // The find is random within 50 to 249, and the banner's second line shows it with a
            // plus sign, e.g. 120 as "+120".
            Assert.InRange(found, 50, 249);
            Assert.Equal("+" + found, Play.Text("Line2Text"));
            Assert.Equal(manager.Gold, SaveManager.GameSave.Gold);
            Engine.Run(3);
            // The HUD's gold text has caught up once the banner's three seconds have passed.
            Assert.Equal(manager.Gold.ToString(), Play.Text("GoldText"));

            // Entering the potion room a second time must leave the count at potions + 1, because
            // the event is used up.
            Engine.Drag(quester.gameObject, next.gameObject);
            Engine.Run(4);
            Assert.Equal(potions + 1, SaveManager.GameSave.HealthPotions);
        }

        [Fact]
        public void AnEnemyRoomOpensTheFightWhichAttacksWinUntilVictory()
        {
            Character quester = Dungeon();
            // Toward stops beside the enemy room, so the drag below is the move that enters it.
            DungeonRoom room = Toward(quester, r => r.EnemysEnemy != null);
            int enemies = room.GetComponentsInChildren<QuestEnemy>().Length;

            Engine.Drag(quester.gameObject, room.gameObject);
            Assert.True(Popup("Fight!", 6));
            Engine.Run(3);
            // The fight starts at the enemy's full health, shown as "Health \n100/100".
            Assert.True(quester.InQuestCombat);
            Assert.Equal("Health \n100/100", Play.Text("EnemyHealthText"));

            // Each round stakes 10 on the slider and attacks. There are at most 40 rounds, and the
            // loop ends as soon as the combat panel is gone.
            for (int i = 0; i < 40 && Setup.Find("CombatPanel") != null; i++)
            {
                Slide("YourSlider", 10);
                Play.Tap("AttackButton");
            }

            Assert.Null(Setup.Find("CombatPanel"));
            Assert.True(Popup("Victory!", 2));
            // A win clears the room's enemy list and removes one of its QuestEnemy children.
            Assert.Null(room.EnemysEnemy);
            Assert.Equal(enemies - 1, room.GetComponentsInChildren<QuestEnemy>().Length);
            Assert.False(quester.InQuestCombat);
        }

        [Fact]
        public void ATrapRoomShowsTheDungeonEventPanel()
        {
            Character quester = Dungeon();
            DungeonRoom trap = Toward(quester, r => r.EnemysEnemy == null);
            // The trap is set on an enemy-free neighbour, so no fight starts there.
            trap.EventType = DungeonRoom.DEventType.Trap;

            Engine.Drag(quester.gameObject, trap.gameObject);
            Engine.Run(4);

            Assert.NotNull(Setup.Find("EventPanel"));
            // Entering spends the event: the room's type is reset to None, so the trap fires once.
            Assert.Equal(DungeonRoom.DEventType.None, trap.EventType);
            Play.Tap("Option1Button");
            Assert.Null(Setup.Find("EventPanel"));
        }

        [Fact]
        public void EscapeLeavesTheDungeonAndTheApprenticeComesBackByCollectWhenItsTimeIsUp()
        {
            string data = Play.NewData();
            // The same data folder is needed after Escape, when StartButton reloads the village
            // from the save.
            Character quester = Dungeon(data);
            string id = quester.ID;
            GameObject walked = Toward(quester, r => r.EnemysEnemy == null).gameObject;
            Engine.Drag(quester.gameObject, walked);
            // After the walk, sixteen seconds of play pass before Escape; sixteen seconds is also
            // the span after which StartTests finds save0.dat written.
            Engine.Run(16);
            Engine.Press(KeyCode.Escape);
            // Two frames let the menu scene appear before StartButton is looked up.
            Engine.Frame();
            Engine.Frame();
            Assert.NotNull(Setup.Find("StartButton"));

            Play.Tap("StartButton");
            Engine.Run(4);
            Play.Tap("MenuButton");
            Play.Tap("CharactersButton");
            // Back in the village the apprentice is away: its row reads "Returning", no Character
            // object has its ID, and it is listed only in CharectersOnQuests.
            Assert.Equal("Returning", Play.Text(Row + "/RoomText"));
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Character>(), c => c.ID == id);
            Assert.Single(SaveManager.GameSave.CharectersOnQuests);
            Assert.Empty(SaveManager.GameSave.Charecters);
            // The walked tile's name also exists in the village, but there the tile has no
            // DungeonRoom, so the dungeon is gone.
            Assert.Null(Play.Find(walked.name).GetComponent<DungeonRoom>());

            // Three hours later (the saved times set back instead of waiting).
            charecterData away = SaveManager.GameSave.CharectersOnQuests[0];
            // Both start times move back by the same four hours, so the span between them stays as
            // it was while the return now lies in the past.
            away.ExploringStartTime = away.ExploringStartTime.AddHours(-4);
            away.ExploringReturnStartTime = away.ExploringReturnStartTime.AddHours(-4);
            Play.Tap(Row);
            // Tapping the row opens its details, where the finished return reads "Ready to
            // collect".
            Assert.Equal("Ready to collect", Play.Text("exploringText"));
            Play.Tap("CollectButton");
            // Collecting brings the apprentice back: a Character object with its ID is spawned,
            // and the apprentice leaves CharectersOnQuests and rejoins Charecters.
            Engine.Run(1);

            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Character>(), c => c.ID == id);
            Assert.Empty(SaveManager.GameSave.CharectersOnQuests);
            Assert.Contains(SaveManager.GameSave.Charecters, c => c.ID == id);
        }

        // ---- the raids ----

        [Fact]
        public void ARaidComesAtMissionSixWhenDueAndItsEnemiesFightTheRoomsApprentices()
        {
            // Due, but before mission 6: no raid.
            string data = Play.NewData();
            var village = Play.Village(data);
            // Mission 5 with NextRaid already past is saved and reloaded, and no Enemy appears, so
            // a passed due date alone does not start a raid.
            SaveManager.GameSave.CurrentMission = 5;
            SaveManager.GameSave.NextRaid = DateTime.Now.AddMinutes(-1);
            village.saveManager.initSave();
            Play.Village(data);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());

            // Raided builds the same village at mission 6, where the raid does start.
            Manager manager = Raided(data);
            Character worker = UnityEngine.Object.FindObjectOfType<Character>();
            var enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
            // One apprentice brings six raiders, all standing on Dirt tiles and all assigned to
            // the Pub at 7,8 where the worker is.
            Assert.Equal(6, enemies.Length);
            Assert.All(enemies, e => Assert.Equal("Dirt", e.transform.parent.tag));
            Assert.All(enemies, e => Assert.Equal("7,8", e.AssignedTo.name));
            // During the raid the danger overlay shows and the HUD buttons are hidden.
            Assert.NotNull(Setup.Find("Canvas/Danger(Clone)"));
            Assert.Null(Setup.Find("HudButtons"));
            Assert.True(Popup("Raid!", 2));
            Assert.Equal("6 incoming enemy", Play.Text("Line2Text"));

            // One kill short of the level: the kill's experience lights the level-up icon and is saved.
            worker.currentEXP = 400 * worker.level;
            int exp = worker.currentEXP;
            int health = worker.health;
            // The loop runs at most 1200 frames and ends as soon as objective slot 0 counts a
            // kill.
            for (int i = 0; i < 1200 && SaveManager.GameSave.objectives[0].QuantityEarned == 0; i++)
            {
                Engine.Frame();
            }
            // The worker was hit during the fight before the kill.
            Assert.True(worker.health < health);
            Assert.Equal(exp + 20, worker.currentEXP);
            Assert.True(worker.LevelupGameObject.activeSelf);
            Assert.Equal(exp + 20, SaveManager.GameSave.Charecters.Single(c => c.ID == worker.ID).currentEXP);
            Assert.Equal(1, SaveManager.GameSave.objectives[0].QuantityEarned);
            // The objective overlay shows the kill count against the objective's target of 30.
            Assert.Equal("Raid breaker : 1 / 30", Play.Text("Canvas/ObjectiveOverlay/Panel/MessageText"));
        }

        [Fact]
        public void RaidSpellsHurtTheEnemiesInRangeForTheirEnergy()
        {
            Manager manager = Raided(Play.NewData());
            // The raid's help message is dismissed first so that the spell buttons receive the
            // taps.
            Play.Tap("HelpOkButton");
            var spells = manager.SpellManager;
            Enemy target = UnityEngine.Object.FindObjectsOfType<Enemy>().First();
            GameObject tile = target.transform.parent.gameObject;
            // Every enemy's health before the casts, kept to compare afterwards.
            var before = UnityEngine.Object.FindObjectsOfType<Enemy>().ToDictionary(e => e, e => e.health);

            // A spell is cast in two taps, first its button and then the target tile; the energy
            // is read between the two.
            Play.Tap("FireballButton");
            int energy = spells.Energy;
            Play.Tap(tile.name);
            Assert.Equal(energy - 10, spells.Energy);
            // Some enemy lost exactly 100 health to the fireball, and every enemy more than 3
            // units away on x or on y kept its health.
            Assert.Contains(before, p => p.Key.health == p.Value - 100);
            Assert.All(before.Where(p => Far(p.Key, tile, 3f)), p => Assert.Equal(p.Value, p.Key.health));

            Play.Tap("IceButton");
            energy = spells.Energy;
            Play.Tap(tile.name);
            // Ice costs 20 and Light 40, so from an energy of E the three casts leave E - 70.
            Assert.Equal(energy - 20, spells.Energy);
            Play.Tap("LightButton");
            energy = spells.Energy;
            Play.Tap(tile.name);
            Assert.Equal(energy - 40, spells.Energy);
            // The energy bar shows Energy out of 100, e.g. 30 energy as a fill of 0.30.
            Assert.Equal(spells.Energy / 100f, spells.EnergySlider.fillAmount, 2);

            energy = spells.Energy;
            Engine.Run(2);
            // Energy comes back at 2 per second, which is 4 over two seconds.
            Assert.Equal(energy + 4, spells.Energy);

            // Too little energy for Light: its button is locked and a tap casts nothing.
            Assert.False(Play.Find("LightButton").GetComponent<Button>().interactable);
            Play.Tap("LightButton");
            energy = spells.Energy;
            // The health of every enemy still standing, kept to show that the locked tap changed
            // none of them.
            var left = UnityEngine.Object.FindObjectsOfType<Enemy>().ToDictionary(e => e, e => e.health);
            Play.Tap(tile.name);
            Assert.Equal(energy, spells.Energy);
            Assert.All(left, p => Assert.Equal(p.Value, p.Key.health));
        }

        [Fact]
        public void WhenNoEnemyIsLeftTheRaidPaysItsRewardAndSetsTheNextRaid()
        {
            Manager manager = Raided(Play.NewData());
            UnityEngine.Object.FindObjectOfType<Character>().health = 1000; // no blow fells it, which would cost 10 gold
            int gold = manager.Gold;
            // Play runs one second at a time, for at most 120 seconds, until no Enemy object
            // remains.
            for (int i = 0; i < 120 && UnityEngine.Object.FindObjectsOfType<Enemy>().Length > 0; i++)
            {
                Engine.Run(1);
            }

            Assert.True(Popup("Raid Reward", 3));
            // The reward is 25 gold, shown in the banner and added to the manager's gold.
            Assert.Equal("Gold: 25", Play.Text("Line2Text"));
            Assert.Equal(gold + 25, manager.Gold);
            Assert.False(manager.Raid.isInRaid);
            // Ending the raid undoes its display: the overlay goes, the HUD buttons come back and
            // the raid timer shows.
            Assert.Null(Setup.Find("Canvas/Danger(Clone)"));
            Assert.NotNull(Setup.Find("HudButtons"));
            Assert.NotNull(Setup.Find("RaidTimer"));
            // The next raid is set about six hours ahead; the 5.9 lower bound allows for the time
            // the test itself took.
            Assert.InRange(SaveManager.GameSave.NextRaid, DateTime.Now.AddHours(5.9), DateTime.Now.AddHours(6));
        }

        // ---- the rules they rest on ----

        [Fact]
        public void TheBlowThatKillsEndsTheFightSoOnlyThatApprenticeGainsTheKill()
        {
            // Two workers stand at the same Pub, so a kill that rewarded both would show in their
            // summed experience.
            Raided(Play.NewData(), 2);
            var workers = UnityEngine.Object.FindObjectsOfType<Character>();
            Assert.Equal(2, Play.Find("7,8").GetComponent<Assets.GameLogic.RoomInterfaces.IRooms>().AssignedCharacter.Count);
            int exp = workers.Sum(w => w.currentEXP);
            foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                // Each enemy has one health, so the first blow that lands kills.
                e.health = 1;
            }
            for (int i = 0; i < 1200 && SaveManager.GameSave.objectives[0].QuantityEarned == 0; i++)
            {
                Engine.Frame();
            }
            // Total experience rises by 20 per counted kill, so one kill with two workers gives
            // +20, not +40, and only the killer gains.
            Assert.Equal(exp + 20 * SaveManager.GameSave.objectives[0].QuantityEarned, workers.Sum(w => w.currentEXP));
        }

        [Fact]
        public void ADragOntoAFarTileMovesTowardItByOneNeighbour()
        {
            Character quester = Dungeon();
            GameObject start = quester.AssignedTo;
            // The dungeon's start tile is 10,33, and every case below is dragged from it.
            Assert.Equal("10,33", start.name);
            // Each key is a drag target and each value the tile the apprentice must end on. A far
            // target moves it one neighbour toward the target, e.g. 12,25 gives 11,32 and 8,25
            // gives 10,32, while a neighbour is reached directly.
            var cases = new Dictionary<string, string>
            {
                { "8,25", "10,32" }, { "8,38", "10,34" }, { "12,25", "11,32" }, { "12,38", "11,34" },
                { "10,32", "10,32" }, { "11,34", "11,34" },
            };
            foreach (string near in cases.Values)
            {
                // The expected tiles are tagged Room so the walk may enter them.
                Play.Find(near).tag = "Room";
            }
            foreach (var c in cases)
            {
                // The walking flag and the position are reset so that every drag starts from 10,33
                // and is not refused as mid-walk.
                quester.isMoveing = false;
                quester.AssignedTo = start;
                Engine.Drag(quester.gameObject, Play.Find(c.Key));
                Assert.Equal(c.Value, quester.AssignedTo.name);
            }

            // At the map's west edge, a drag toward no room leaves it where it stands.
            GameObject edge = Play.Find("2,20");
            // The edge tile becomes a room so it can be stood on; the drag toward 2,10 must
            // neither throw nor log an error.
            edge.AddComponent<DungeonRoom>();
            quester.isMoveing = false;
            quester.AssignedTo = edge;
            Assert.Equal(string.Empty, Play.Errors(() => Engine.Drag(quester.gameObject, Play.Find("2,10"))));
            Assert.Same(edge, quester.AssignedTo);

            // While it is still walking, a drag does nothing.
            quester.AssignedTo = start;
            Engine.Drag(quester.gameObject, Play.Find("10,34"));
            Assert.Same(start, quester.AssignedTo);
        }

        [Fact]
        public void TheFightRuleWinsLosesAndDefends()
        {
            Character quester = Dungeon();
            // The fight is opened directly on the start room with the first goblin found, skipping
            // the walk into an enemy room.
            CombatLogicOld fight = quester.Manager.CombatLogic;
            DungeonRoom room = quester.AssignedTo.GetComponent<DungeonRoom>();
            QuestEnemy goblin = UnityEngine.Object.FindObjectsOfType<QuestEnemy>().First();
            room.EnemysEnemy = new List<QuestEnemy> { goblin };
            fight.Open(quester, goblin, room);
            Engine.Run(3);
            // The player's stake is this slider's value.
            Slider mine = Play.Find("YourSlider").GetComponent<Slider>();

            // The enemy holds back: a half blow lands (25 / 2).
            goblin.AttackChance = 0;
            Play.Tap("AttackButton");
            // The goblin's health drops by 12, half of 25 rounded down, and EnemyAttack shows "D"
            // for its defence.
            Assert.Equal(88, goblin.health);
            Assert.Equal("D", Play.Text("EnemyAttack"));

            // The enemy attacks: the bigger stake wins the full blow (25), the smaller takes its strength (10).
            goblin.AttackChance = 100;
            // Equal stakes of 10 and 10 still land the player's full blow, so 88 - 25 = 63.
            fight.enemyStamina = 10;
            mine.maxValue = 10;
            mine.value = 10;
            Play.Tap("AttackButton");
            Assert.Equal(63, goblin.health);
            fight.enemyStamina = 10;
            // A stake of 0 against 10 loses: the apprentice takes 10 and the goblin is untouched.
            mine.value = 0;
            int health = quester.health;
            Play.Tap("AttackButton");
            Assert.Equal(health - 10, quester.health);
            Assert.Equal(63, goblin.health);

            // Defending: an attack costs half its strength; no attack costs nothing.
            Play.Tap("DefendButton");
            // Defending against an attack of strength 10 costs 5, which brings the total loss to
            // 15.
            Assert.Equal(health - 15, quester.health);
            goblin.AttackChance = 0;
            Play.Tap("DefendButton");
            Assert.Equal(health - 15, quester.health);
            Assert.Equal("D", Play.Text("YourAttack"));
            Assert.Equal("D", Play.Text("EnemyAttack"));

            // The last blow: victory, the enemy is gone and the room is clear.
            goblin.health = 10;
            // With the goblin defending, the half blow of 12 is more than its 10 health, so this
            // tap wins.
            Play.Tap("AttackButton");
            Assert.Null(Setup.Find("CombatPanel"));
            // A destroyed Unity object compares equal to null through ==, while Assert.Null would
            // check the reference itself.
            Assert.True(goblin == null);
            Assert.Null(room.EnemysEnemy);
            Assert.False(quester.InQuestCombat);
        }

        [Fact]
        public void AnApprenticeBeatenByABlowOrThroughItsGuardLeavesTheDungeonForTheVillage()
        {
            // Both ways of losing are run in turn, each on a fresh dungeon.
            foreach (string button in new[] { "AttackButton", "DefendButton" })
            {
                Character quester = Dungeon();
                DungeonRoom room = quester.AssignedTo.GetComponent<DungeonRoom>();
                QuestEnemy goblin = UnityEngine.Object.FindObjectsOfType<QuestEnemy>().First();
                room.EnemysEnemy = new List<QuestEnemy> { goblin };
                quester.Manager.CombatLogic.Open(quester, goblin, room);
                Engine.Run(3);
                goblin.AttackChance = 100;
                // Five health faces a strength of 10. An attack staking 0 takes 10 and a defence
                // takes half, 5, so either way health reaches 0.
                quester.health = 5;
                Slide("YourSlider", 0);
                Play.Tap(button);
                Engine.Run(4);

                // The beaten apprentice is sent back: the scene is MainGame again and the
                // apprentice is still the single entry in CharectersOnQuests.
                Assert.Equal(SceenType.MainGame, Play.Find("Manager").GetComponent<Manager>().SceenType);
                Assert.Equal(quester.ID, SaveManager.GameSave.CharectersOnQuests.Single().ID);
            }
        }

        [Fact]
        public void TheRaidsEnemyCountGrowsWithTheApprenticesUpToTwenty()
        {
            // No data folder is passed, and raid() is called directly instead of loading a village
            // that is due a raid.
            Manager manager = Play.Village();
            SaveManager.GameSave.CurrentMission = 6;
            // A Pub at 7,8, also tagged Room in the scene, gives the raiders a room to go for.
            SaveManager.GameSave.Rooms[7, 8] = 3;
            Play.Find("7,8").tag = "Room";
            // Each pair is (apprentices, expected enemies): 0 gives 6, 3 and 4 give 8, and 30 is
            // capped at 20.
            foreach (var pair in new[] { (0, 6), (3, 8), (4, 8), (30, 20) })
            {
                // Each round replaces the saved apprentice list with level-1 entries "c0", "c1"
                // and so on.
                SaveManager.GameSave.Charecters = Enumerable.Range(0, pair.Item1).Select(i => new charecterData { ID = "c" + i, level = 1 }).ToList();
                manager.Raid.raid();
                var enemies = GameObject.FindGameObjectsWithTag("Enemy");
                Assert.Equal(pair.Item2, enemies.Length);
                foreach (GameObject e in enemies)
                {
                    // Destroy takes effect at the end of the frame, so one frame runs before the
                    // next raid counts its enemies.
                    UnityEngine.Object.Destroy(e);
                }
                Engine.Frame();
            }
        }

        // ---- helpers ----

        // A village with one apprentice, sent into the dungeon with the "questdebug" code: scene 2.
        private static Character Dungeon(string data = null)
        {
            var village = Play.Village(data);
            village.AddCharecter(Play.Find("7,20"), 0);
            // One second lets the new apprentice appear before the code opens the character panel.
            Engine.Run(1);
            Play.Code("questdebug");
            Play.Tap(Row);
            Engine.Run(2);
            // The only Character in the dungeon is the apprentice that was sent in.
            return UnityEngine.Object.FindObjectOfType<Character>();
        }

        // A village that is due a raid (mission 6, NextRaid passed) with one Pub at 7,8 near where the
        // raiders appear, its apprentices working there, and the Kills objective "Raid breaker" in slot 0.
        private static Manager Raided(string data, int workers = 1)
        {
            var village = Play.Village(data);
            for (int i = 0; i < workers; i++)
            {
                village.AddCharecter(Play.Find("7,20"), 0);
            }
            foreach (charecterData worker in SaveManager.GameSave.Charecters)
            {
                // Not wandering and assigned to 7,8, every saved apprentice is placed at the Pub
                // when the village loads again.
                worker.isWandering = false;
                worker.assignedRoom = "7,8";
            }
            SaveManager.GameSave.Rooms[7, 8] = 3;
            SaveManager.GameSave.CurrentMission = 6;
            SaveManager.GameSave.NextRaid = DateTime.Now.AddMinutes(-1);
            // Slot 0 of the objectives is replaced with the "Raid breaker" entry, which the kill
            // tests read.
            SaveManager.GameSave.objectives[0] = StaticData.ListOfObjectives.First(o => o.Name == "Raid breaker").DeepCopy();
            // initSave and a second load rebuild the village from this edited save, and the frame
            // after that lets the raid begin.
            village.saveManager.initSave();
            var manager = Play.Village(data);
            Engine.Frame();
            return manager;
        }

        private static void Slide(string path, float value)
        {
            // The value is set directly rather than dragged.
            Play.Find(path).GetComponent<Slider>().value = value;
        }

        // Walks the apprentice room by room toward the nearest room that is wanted, and stops next to it.
        private static DungeonRoom Toward(Character quester, Func<DungeonRoom, bool> wanted)
        {
            // A breadth-first search runs over all DungeonRooms. Rooms less than 3 units apart
            // count as neighbours, and from records the room each one was reached from.
            var rooms = UnityEngine.Object.FindObjectsOfType<DungeonRoom>();
            var from = new Dictionary<DungeonRoom, DungeonRoom>();
            var start = quester.AssignedTo.GetComponent<DungeonRoom>();
            var queue = new Queue<DungeonRoom>(new[] { start });
            // start has no predecessor, and being in from also keeps it from being tested as
            // wanted.
            from[start] = null;
            while (queue.Count > 0)
            {
                DungeonRoom room = queue.Dequeue();
                foreach (DungeonRoom next in rooms.Where(r => !from.ContainsKey(r) && Vector3.Distance(r.transform.position, room.transform.position) < 3f))
                {
                    from[next] = room;
                    // A room is tested when it is first reached, so the first match is one of the
                    // nearest.
                    if (wanted(next))
                    {
                        var path = new List<DungeonRoom>();
                        // The path is rebuilt from room, the one beside the match, back to start,
                        // leaving start out. With start S, neighbour A and wanted W beside A, the
                        // path is [A]; if W is beside S, the path is empty and nothing moves.
                        for (DungeonRoom step = room; step != start; step = from[step])
                        {
                            path.Insert(0, step);
                        }
                        foreach (DungeonRoom step in path)
                        {
                            // Each step is one drag to a neighbour, with four seconds to arrive.
                            Engine.Drag(quester.gameObject, step.gameObject);
                            Engine.Run(4);
                        }
                        return next;
                    }
                    queue.Enqueue(next);
                }
            }
            // Null means no wanted room can be reached.
            return null;
        }

        private static bool Far(Enemy e, GameObject tile, float range)
        {
            // Distance counts on either axis alone, so the area is a square: an offset of (2, 4)
            // with range 3 is far.
            Vector3 d = e.transform.position - tile.transform.position;
            return Math.Abs(d.x) > range || Math.Abs(d.y) > range;
        }

        // Runs frames until the banner shows line1 (it grows before its text shows), or the time is up.
        private static bool Popup(string line1, float seconds)
        {
            // Time is counted in steps of Engine.FrameTime, so seconds is game time, not wall
            // time.
            for (float t = 0; t < seconds; t += Engine.FrameTime)
            {
                Engine.Frame();
                GameObject pop = Setup.Find("PopUpNotification");
                // The banner's first line is compared on each frame, and a banner showing other
                // text does not count.
                if (pop != null && pop.transform.Find("Line1Text").GetComponent<Text>().text == line1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
