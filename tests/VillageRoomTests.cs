// Building and running the village's rooms, through the host's scene 1 and the buttons the player taps.
using System.Collections.Generic;
using System.Linq;
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Spells;
using Assets.GameLogic.Webservices;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test loads a village and drives it with taps on tiles and buttons, through Play.Build,
    /// Play.Recruit or the helpers below. It then reads SaveManager.GameSave and the live rooms.
    /// </summary>
    public class VillageRoomTests
    {
        /// <summary>
        /// The number appended picks the row, and in these tests it matches the room id: row 3 is
        /// the Pub that Play.Build(3, ...) places, and row 9 is the Orchard.
        /// </summary>
        private const string Rows = "Canvas/BuildPanel(Clone)/BuildList/Content/BuildRow";

        [Fact]
        public void BuildMenuPlacesAPubThenAnOrchardAndRefusesLockedOrEmptyRows()
        {
            string data = Play.NewData();
            var manager = Play.Village(data);
            OpenBuildMenu();
            // A fresh save holds one Pub card at 250 gold, and row 8 stays locked until guild
            // level 2.
            Assert.Equal("In deck: 1", Play.Text(Rows + "3/DeckText"));
            Assert.Equal("Cost: 250 gold", Play.Text(Rows + "3/CostText"));
            Assert.Equal("Unlocks at guild level 2", Play.Text(Rows + "8/CostText"));
            Assert.NotNull(Setup.Find(Rows + "8/Locked"));

            // A locked row cannot be picked.
            Play.Tap(Rows + "8/BuildRoomButton");
            // A refused pick leaves the manager in state.none.
            Assert.Equal(state.none, manager.State);

            Play.Tap(Rows + "3/BuildRoomButton");
            // Picking a row gives every Dirt tile a "select" child, marking where a room may go.
            GameObject[] dirt = GameObject.FindGameObjectsWithTag("Dirt");
            Assert.NotEmpty(dirt);
            Assert.All(dirt, d => Assert.NotNull(d.transform.Find("select")));

            Play.Tap("5,5");
            Assert.Equal("Room", Play.Find("5,5").tag);
            Assert.Equal("Pub", Play.Find("5,5").GetComponent<IRooms>().Name);
            // Placing the Pub costs 250, so 3500 - 250 = 3250, and the Pub card leaves the deck.
            Assert.Equal(3250, manager.Gold);
            Assert.DoesNotContain(3, SaveManager.GameSave.RoomsInDeck);
            // The HUD text is checked after two seconds.
            Engine.Run(2);
            Assert.Equal("3250", Play.Text("Canvas/Hud/Gold/GoldText"));

            // The deck holds no second Pub: its row cannot be picked.
            OpenBuildMenu();
            Assert.Equal("In deck: 0", Play.Text(Rows + "3/DeckText"));
            Play.Tap(Rows + "3/BuildRoomButton");
            Assert.Equal(state.none, manager.State);

            // The first Orchard also costs 250, leaving 3000.
            Play.Build(9, "7,5");
            Assert.Equal("Orchard", Play.Find("7,5").GetComponent<IRooms>().Name);
            Assert.Equal(3000, manager.Gold);

            // The save holds both rooms: the village comes back with them.
            manager = Play.Village(data);
            Assert.Equal("Pub", Play.Find("5,5").GetComponent<IRooms>().Name);
            Assert.Equal("Orchard", Play.Find("7,5").GetComponent<IRooms>().Name);
            Assert.Equal(3000, SaveManager.GameSave.Gold);

            // A row whose room costs more gold than there is cannot be picked.
            manager.Gold = 499;
            OpenBuildMenu();
            Assert.Equal("Cost: 500 gold", Play.Text(Rows + "9/CostText"));
            Play.Tap(Rows + "9/BuildRoomButton");
            Assert.Equal(state.none, manager.State);
        }

        [Fact]
        public void CancelButtonEndsBuildModeAndTheHighlightsGo()
        {
            var manager = Play.Village();
            OpenBuildMenu();
            Play.Tap(Rows + "3/BuildRoomButton");
            // The pick has put "select" markers on the tiles.
            Assert.NotNull(Setup.Find("select"));

            Play.Tap("CancelBuildButton");
            Assert.Equal(state.none, manager.State);
            Assert.Null(Setup.Find("select"));
            // Cancelling removes the markers and the cancel button and spends nothing, so gold
            // stays at 3500.
            Assert.Null(Setup.Find("CancelBuildButton"));
            Assert.Equal(3500, manager.Gold);
        }

        [Fact]
        public void RoomPanelShowsNeedsWorkerThenTimeLeftThenCompleted()
        {
            Play.Village();
            Play.Build(3, "5,5");
            Play.Tap("5,5");
            Assert.Equal("Pub", Play.Text("RoomdatanameText"));
            // The ability line shows 0 of the Pub's 2 worker places.
            Assert.Equal("0/2 - Spee", Play.Text("RoomDataAbilityText"));
            Assert.Equal("Needs Worker", Play.Text("RoomDataTimeText"));

            // Room 1 at 7,7 is the room Play.Recruit takes its apprentices from.
            Play.Build(1, "7,7");
            Play.Recruit("7,7");
            Assign("5,5");
            Play.Tap("5,5");
            Assert.Equal("1/2 - Spee", Play.Text("RoomDataAbilityText"));
            // A worked room shows its time left, starting with "T: ".
            Assert.StartsWith("T: ", Play.Text("RoomDataTimeText"));

            // Filling the points by hand stands in for the full time, and one frame updates the
            // panel to "Completed".
            Room("5,5").pointsGained = Room("5,5").NeededPoints;
            Engine.Frame();
            Assert.Equal("Completed", Play.Text("RoomDataTimeText"));
        }

        [Fact]
        public void WorkedPubAndOrchardFillUpShowTheirMarkerAndATapCollects()
        {
            var manager = Play.Village();
            Play.Build(3, "5,5");
            Play.Build(9, "7,5");
            Play.Build(1, "7,7");
            Character worker = Play.Recruit("7,7");
            Assign("5,5");

            IProductionRoom pub = Room("5,5");
            int points = pub.pointsGained;
            Engine.Run(2);
            // Over two seconds the points grow by twice the worker's Speech, which is one skill's
            // worth per second.
            Assert.Equal(points + 2 * worker.getSkill(Abilitys.Speech), pub.pointsGained);

            // The rest of the Pub's work, as if the time had passed.
            pub.pointsGained = pub.NeededPoints - 1;
            // NeededPoints - 1, plus the next second's work, fills the Pub, and the selectPub
            // marker appears.
            Engine.Run(2);
            Assert.NotNull(Play.Find("5,5").transform.Find("selectPub"));
            int gold = manager.Gold;
            Play.Tap("5,5");
            // Collecting pays 150 gold and resets the points to 0; the marker is gone one frame
            // later.
            Assert.Equal(gold + 150, manager.Gold);
            Assert.Equal(0, pub.pointsGained);
            Engine.Frame();
            Assert.Null(Play.Find("5,5").transform.Find("selectPub"));

            // A second apprentice is recruited for the Orchard, since the first is already
            // working.
            Play.Recruit("7,7");
            Assign("7,5");
            IProductionRoom orchard = Room("7,5");
            orchard.pointsGained = orchard.NeededPoints;
            Engine.Run(1);
            Assert.NotNull(Play.Find("7,5").transform.Find("selectFood"));
            int apples = manager.Apples;
            Play.Tap("7,5");
            // A full Orchard pays 100 apples, which are also written to the save.
            Assert.Equal(apples + 100, manager.Apples);
            Assert.Equal(manager.Apples, SaveManager.GameSave.Food.apples);
            Assert.Equal(0, orchard.pointsGained);
        }

        [Fact]
        public void WorkedHygieneRoomsLowerRubbishRatsAndSickness()
        {
            var manager = Play.Village();
            // Guild level 11, with rooms 8, 7 and 4 added to the deck so they can be built.
            Guild(11, 8, 7, 4);
            // All three values start at 60, so any fall is measured from there.
            manager.Rubbish = 60;
            manager.Rats = 60;
            manager.Sickness = 60;
            Play.Build(8, "5,5");
            Play.Build(7, "7,5");
            Play.Build(4, "9,5");
            Play.Build(1, "7,7");
            foreach (string tile in new[] { "5,5", "7,5", "9,5" })
            {
                Play.Recruit("7,7");
                Assign(tile);
            }

            Engine.Run(60);
            // After 60 seconds each value has fallen by at least 3, or by at least 4 for rats.
            Assert.InRange(manager.Rubbish, 0, 57);
            Assert.InRange(manager.Rats, 0, 56);
            Assert.InRange(manager.Sickness, 0, 57);
            // The lowered value is also the saved one.
            Assert.Equal(manager.Rats, SaveManager.GameSave.Hygiene.rats);

            Play.Tap("MenuButton");
            Play.Tap("StatisticsButton");
            Assert.Equal("Rubbish - " + manager.Rubbish, Play.Text("RubbishText"));
            Assert.Equal("Sickness - " + manager.Sickness, Play.Text("SicknessText"));
        }

        [Fact]
        public void GymTrainsASkillAndMageSchoolTeachesSpells()
        {
            Play.Village();
            // Guild level 17, with the Gym (16) and the Mage school (23) in the deck.
            Guild(17, 16, 23);
            Play.Build(16, "5,5");
            Play.Build(23, "7,5");
            Play.Build(1, "7,7");
            Character athlete = Play.Recruit("7,7");
            Assign("5,5");
            Character mage = Play.Recruit("7,7");
            Assign("7,5");
            Assert.Equal(Play.Find("5,5"), athlete.AssignedTo);

            int strength = athlete.abillityStrength;
            int exp = athlete.abillityStrengthExp;
            // SpellExp may be null before any training, and is counted as 0 then.
            int spellExp = mage.SpellExp == null ? 0 : mage.SpellExp[Spells.SpellSchool.Mage];
            Engine.Run(3);
            // Three seconds give 2 to 3 experience in each kind of training.
            Assert.InRange(athlete.abillityStrengthExp - exp, 2, 3);
            Assert.InRange(mage.SpellExp[Spells.SpellSchool.Mage] - spellExp, 2, 3);

            // Clicking the mage opens its details, which show the time to its next skill.
            Engine.Click(mage.gameObject);
            Engine.Frame();
            Assert.StartsWith("New skill in ", Play.Text("exploringText"));

            // The rest of the training's hours, as if they had passed: the level-up icon shows, a tap takes it.
            athlete.abillityStrengthExp = 2400 * strength - 1;
            Engine.Run(1);
            Assert.True(athlete.LevelupGameObject.activeSelf);
            Engine.Click(athlete.gameObject);
            Engine.Frame();
            // The click on the athlete takes the level: strength rises by one and the panel shows
            // the new value.
            Assert.Equal(strength + 1, athlete.abillityStrength);
            Assert.Equal(strength + 1 + ": Strength", Play.Text("StrengthText"));
            Assert.StartsWith("Skill levels in ", Play.Text("exploringText"));
        }

        [Fact]
        public void BoostCompletesAWorkedRoomOncePerBoostLeft()
        {
            var manager = Play.Village();
            Play.Build(3, "5,5");
            Play.Build(1, "7,7");
            Play.Recruit("7,7");
            Assign("5,5");
            IProductionRoom pub = Room("5,5");

            Play.Tap("5,5");
            Play.Tap("SpeedupButton");
            // A fresh save offers five boosts a day.
            Assert.Equal("Boosts left today: 5", Play.Text("BoostText"));
            Play.Tap("ConfirmBoostButton");
            // A boost fills the room's points at once and takes one from the saved count.
            Assert.Equal(pub.NeededPoints, pub.pointsGained);
            Assert.Equal(4, SaveManager.GameSave.Boosts);
            Engine.Run(1);
            Assert.NotNull(Play.Find("5,5").transform.Find("selectPub"));
            int gold = manager.Gold;
            Play.Tap("5,5");
            // The boosted Pub is collected like any other full one.
            Assert.Equal(gold + 150, manager.Gold);

            // No boosts left: the room stays as it is.
            SaveManager.GameSave.Boosts = 0;
            Play.Tap("SpeedupButton");
            Assert.Equal("Boosts left today: 0", Play.Text("BoostText"));
            Play.Tap("ConfirmBoostButton");
            // With no boost left, the points, which the collection reset to 0, stay short of
            // NeededPoints.
            Assert.True(pub.pointsGained < pub.NeededPoints);
            Assert.Equal(0, SaveManager.GameSave.Boosts);
            Assert.StartsWith("Out of boosts", Play.Text("Canvas/HelpMenu/MessageText"));
        }

        [Fact]
        public void RemovePanelRefundsHalfTheCostAndGivesTheCardAndTheDirtBack()
        {
            string data = Play.NewData();
            var manager = Play.Village(data);
            Play.Build(3, "5,5");
            // BaseCost read while this Pub stands counts the Pub itself: 250 + 150 = 400, the
            // price of the next one.
            Assert.Equal(400, Play.Find("5,5").GetComponent<IRooms>().BaseCost);
            Play.Tap("5,5");
            Play.Tap("MenuButton");
            Play.Tap("RemoveButton");
            Play.Tap("ConfirmRemoveButton");
            // Removal refunds half of that, 200, on top of the 3250 left after building.
            Assert.Equal(3250 + 200, manager.Gold);
            Assert.Contains(3, SaveManager.GameSave.RoomsInDeck);
            Assert.Equal("Dirt", Play.Find("5,5").tag);
            Assert.Equal("Dirt", Play.Find("5,5").GetComponent<IRooms>().Name);
            // The card returns to the deck, and the tile turns back to Dirt in both the scene and
            // the save grid.
            Assert.Equal(0, SaveManager.GameSave.Rooms[5, 5]);

            Play.Village(data);
            Assert.Equal("Dirt", Play.Find("5,5").GetComponent<IRooms>().Name);
            // Reloading from the same data shows that the removal and the 3450 gold were saved.
            Assert.Equal(3450, SaveManager.GameSave.Gold);
        }

        [Fact]
        public void CraftPanelTradesGemsForACardAndBack()
        {
            var manager = Play.Village();
            OpenBuildMenu();
            Play.Tap(Rows + "3/CraftRoomButton");
            // Crafting a Pub card costs 150 gems, and deconstructing one gives 37.
            Assert.Equal("gems: 150", Play.Text("CrafText"));
            Assert.Equal("gems: 37", Play.Text("DeconstructText"));
            Play.Tap("CraftButton");
            // 1000 - 150 = 850 gems, and the deck now holds two Pubs.
            Assert.Equal(850, manager.ManaStones);
            Assert.Equal(2, SaveManager.GameSave.RoomsInDeck.Count(id => id == 3));
            Assert.Equal("In deck: 2", Play.Text(Rows + "3/DeckText"));

            Play.Tap(Rows + "3/CraftRoomButton");
            Play.Tap("DeconstructButton");
            // 850 + 37 = 887 gems, and one Pub is left.
            Assert.Equal(887, manager.ManaStones);
            Assert.Equal(1, SaveManager.GameSave.RoomsInDeck.Count(id => id == 3));

            // Too few gems: nothing is crafted.
            manager.ManaStones = 100;
            Play.Tap(Rows + "3/CraftRoomButton");
            Play.Tap("CraftButton");
            // 100 gems is below 150, so neither the gems nor the deck change.
            Assert.Equal(100, manager.ManaStones);
            Assert.Equal(1, SaveManager.GameSave.RoomsInDeck.Count(id => id == 3));
        }

        [Fact]
        public void CapacityRoomsRaiseThePeopleItemAndFoodLimits()
        {
            Play.Village();
            // Guild level 4, with room 6 added to the deck.
            Guild(4, 6);
            int people = SaveManager.GameSave.MaxPeoples;
            Play.Build(2, "5,5");
            // Room 2 raises the people limit by 8.
            Assert.Equal(people + 8, SaveManager.GameSave.MaxPeoples);
            Play.Build(6, "7,5");
            // Room 6 raises the item limit from 30 by 15.
            Assert.Equal(30 + 15, SaveManager.GameSave.maxItems);
            Play.Build(9, "9,5");
            // The Orchard raises the food limit from 300 by 90.
            Assert.Equal(300 + 90, SaveManager.GameSave.maxFood);

            Play.Tap("MenuButton");
            Play.Tap("StatisticsButton");
            Assert.Equal("Members: 0/" + (people + 8), Play.Text("MembersText"));
            Play.Tap("MenuButton");
            Play.Tap("WarehouseButton");
            // The warehouse shows 0 items against the new limit of 45.
            Assert.Equal("0/45", Play.Text("Canvas/Chest_And_Items(Clone)/CountText"));
        }

        [Fact]
        public void RoomCostGrowsWithEachRoomOfItsKind()
        {
            Play.Village();
            // These rooms are made outside the scene. BaseCost is worked out from the saved grid
            // each time it is read, so writing to the grid changes the price.
            var pub = (IRooms)System.Activator.CreateInstance(IDMap.getRoomType(3));
            var orchard = (IRooms)System.Activator.CreateInstance(IDMap.getRoomType(9));
            Assert.Equal(250, pub.BaseCost);
            SaveManager.GameSave.Rooms[5, 5] = 3;
            SaveManager.GameSave.Rooms[6, 5] = 3;
            // Each Pub in the grid adds 150, so two make 550.
            Assert.Equal(250 + 2 * 150, pub.BaseCost);
            Assert.Equal(250, orchard.BaseCost);
            SaveManager.GameSave.Rooms[7, 5] = 9;
            // Each Orchard adds 250, so one makes 500.
            Assert.Equal(500, orchard.BaseCost);
        }

        [Fact]
        public void CapacityRoomAddsItsCapacityWhenBuiltAndTakesItBackWhenRemoved()
        {
            var manager = Play.Village();
            int people = SaveManager.GameSave.MaxPeoples;
            // Setting BuildId and calling compleatBuild places a room directly, without going
            // through the build menu.
            manager.BuildId = 2;
            manager.compleatBuild(Play.Find("5,5"));
            manager.BuildId = 2;
            manager.compleatBuild(Play.Find("6,5"));
            manager.BuildId = 6;
            manager.compleatBuild(Play.Find("7,5"));
            // Two rooms of id 2 add 16 people, and room 6 adds 15 items.
            Assert.Equal(people + 16, SaveManager.GameSave.MaxPeoples);
            Assert.Equal(30 + 15, SaveManager.GameSave.maxItems);
            Engine.Frame();

            // The tap selects the room that removeRoom then takes away, giving back its share:
            // first 8 people, then 15 items.
            Play.Tap("5,5");
            manager.removeRoom();
            Assert.Equal(people + 8, SaveManager.GameSave.MaxPeoples);
            Engine.Frame();
            Play.Tap("7,5");
            manager.removeRoom();
            Assert.Equal(30, SaveManager.GameSave.maxItems);
        }

        [Fact]
        public void PoolTakesTwoWorkersSkillEachSecondButNoMoreThanMaxAdd()
        {
            var manager = Play.Village();
            manager.BuildId = 3;
            manager.compleatBuild(Play.Find("5,5"));
            // The workers are put on the room's list directly.
            IProductionRoom pub = Room("5,5");
            var a = Worker(12);
            var b = Worker(13);
            pub.AssignedCharacter = new List<Character> { a };
            Engine.Run(1.5f);
            // One worker with Speech 12 adds 12 in 1.5 seconds, so only whole seconds count.
            Assert.Equal(12, pub.pointsGained);
            pub.AssignedCharacter.Add(b);
            Engine.Run(1);
            // The pair's skill sums to 25, but the next second adds only RoomExtensions.maxAdd.
            Assert.Equal(12 + RoomExtensions.maxAdd, pub.pointsGained);
        }

        // ---- the player's taps, and a guild further on ----

        private static void OpenBuildMenu()
        {
            // The menu button, then its build button, opens the build panel.
            Play.Tap("MenuButton");
            Play.Tap("BuildButton");
        }

        private static IProductionRoom Room(string tile)
        {
            return Play.Find(tile).GetComponent<IProductionRoom>();
        }

        // The game's own recruiting: the Recruitment room's hour of points, set as done, then a tap on its marker.
        // The room panel's person button, then a resting apprentice's row.
        private static void Assign(string tile)
        {
            // The room panel's PersonButton opens the character list.
            Play.Tap(tile);
            Play.Tap("PersonButton");
            Transform rows = Play.Find("Canvas/CharacterPanel(Clone)/CharacterList/Content").transform;
            // The first row whose RoomText reads "Resting" is taken, so a working apprentice is
            // skipped; if there is none, First throws.
            GameObject row = rows.Cast<Transform>().First(r => r.Find("RoomText").GetComponent<Text>().text == "Resting").gameObject;
            Engine.Click(row);
            // A frame lets the assignment take effect.
            Engine.Frame();
        }

        // A guild at this level, with these rooms in its deck, as a saved game would hold.
        private static void Guild(int level, params int[] deck)
        {
            SaveManager.GameSave.GuildLevel = level;
            // The rooms are added to the deck already held, so an id that was there before appears
            // twice.
            SaveManager.GameSave.RoomsInDeck.AddRange(deck);
        }

        private static Character Worker(int speech)
        {
            // Only Speech and the three equipment slots are set.
            return new Character { abillitySpeech = speech, Armor = new Equipment(), MiscItem = new Equipment(), Weapons = new Equipment() };
        }
    }
}
