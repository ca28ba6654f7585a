// What the apprentices do, through the host's scene 1 and the buttons the player taps;
// then the rules they rest on, through the real game classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Base;
using Assets.UILogic.Reward;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SpellSchool = Assets.GameLogic.Spells.Spells.SpellSchool;

namespace Tests
{
    /// <summary>
    /// Each test begins at Play.Village, directly or through Guild, then drives the scene with
    /// Play.Tap, Engine.Click, Engine.Drag, Engine.Frame and Engine.Run, and checks both the texts
    /// shown and SaveManager.GameSave.
    /// </summary>
    public class ApprenticeTests
    {
        private const string Details = "Canvas/CharacterDetails/";
        private const string List = "Canvas/CharacterPanel(Clone)/CharacterList/";
        private const string Store = "Canvas/Chest_And_Items(Clone)/";
        /// <summary>
        /// Rows are picked by a number after the #, counted from 1 as the tests use them: Row + 1
        /// is the top row of the apprentice list.
        /// </summary>
        private const string Row = List + "Content/CharacterRow(Clone)#";
        private const string Shown = "Canvas/Rewards/ItemGameObject/Name";
        private const string Help = "Canvas/HelpMenu/MessageText";
        private const string Pop = "Canvas/PopUpNotification/";

        [Fact]
        public void RecruitmentWithAWorkerAddsANamedApprenticeUntilThePeopleLimit()
        {
            Guild();
            FirstObjective(Objective.objectiveType.Recruit);
            Drag(Apprentices()[0], "6,20");
            var room = Play.Find("6,20").GetComponent<IProductionRoom>();
            // One point short of NeededPoints, so the two seconds of Engine.Run with one worker
            // must add the last point; a ready Recruitment room shows a selectRecruitment child.
            room.pointsGained = room.NeededPoints - 1;
            Engine.Run(2);
            Assert.NotNull(Play.Find("6,20").transform.Find("selectRecruitment"));

            // The four are taken before the tap so that Except leaves exactly the newcomer, who
            // must stand in the Recruitment tile with Willpower from 1 to 2 + RecruitLevelBoost().
            var four = Apprentices();
            Play.Tap("6,20");
            Assert.Equal(5, Apprentices().Length);
            Assert.Equal(5, Save.Charecters.Count);
            var recruit = Apprentices().Except(four).Single();
            Assert.Contains(recruit.Name, StaticData.NameStrings);
            Assert.InRange(recruit.abillityWillpower, 1, 2 + StaticData.RecruitLevelBoost());
            Assert.Equal("6,20", recruit.transform.parent.name);
            Assert.Equal(1, Save.objectives[0].QuantityEarned);

            // At the people limit the help text says so and nobody comes.
            Save.MaxPeoples = 5;
            // MaxPeoples 5 equals the five apprentices now present, and this time the room is set
            // fully ready, so only the limit can stop the recruit.
            room.pointsGained = room.NeededPoints;
            Engine.Run(1.1f);
            Play.Tap("6,20");
            Assert.StartsWith("No more space for apprentices", Play.Text(Help));
            Assert.Equal(5, Apprentices().Length);
        }

        [Fact]
        public void DraggingAssignsWalksUnassignsBumpsTheWeakestAndWarnsOnIdleRooms()
        {
            Guild();
            var a = Apprentices();
            // Speech values 5, 1 and 3 fix who is weakest when the Pub, which takes two workers,
            // gets a third.
            a[0].abillitySpeech = 5;
            a[1].abillitySpeech = 1;
            a[2].abillitySpeech = 3;
            Drag(a[0], "7,20");
            Play.Tap("7,20");
            // The Pub panel shows one worker of two and its skill as Spee, and the saved
            // assignedRoom is already the Pub tile before the walk.
            Assert.Equal("1/2 - Spee", Play.Text("RoomDataAbilityText"));
            Assert.Equal("7,20", Saved(a[0]).assignedRoom);
            // Ten seconds let the apprentice walk there: it ends parented to 7,20 and standing on
            // a PathPointCenter point.
            Engine.Run(10);
            Assert.Equal("7,20", a[0].transform.parent.name);
            Assert.StartsWith("PathPointCenter", a[0].CurrentSpace.name);

            // A third worker bumps the room's weakest.
            Drag(a[1], "7,20");
            // a[1] (Speech 1) takes the second place and a[2] (Speech 3) then bumps it; the
            // expected pair is sorted by Speech from high to low, 5 then 3, because the room's own
            // list order is not checked.
            Drag(a[2], "7,20");
            var pub = Play.Find("7,20").GetComponent<IRooms>();
            Assert.Equal(new[] { a[0], a[2] }, pub.AssignedCharacter.OrderBy(c => -c.abillitySpeech).ToArray());
            Assert.Equal(string.Empty, Saved(a[1]).assignedRoom);
            Assert.True(a[1].Wandering);

            // Dropped on Dirt: unassigned, wandering.
            Drag(a[0], "9,20");
            Assert.Null(a[0].AssignedTo);
            Assert.True(a[0].Wandering);
            Assert.Equal(new[] { a[2] }, pub.AssignedCharacter.ToArray());
            Assert.Equal(string.Empty, Saved(a[0]).assignedRoom);

            // Dropped where the drag hits nothing, or an object with no parent: it stays in its room.
            Assert.Equal(string.Empty, Play.Errors(() => Drag(a[2], "Canvas")));
            Assert.Equal(string.Empty, Play.Errors(() => Engine.Drag(a[2].gameObject, null)));
            Assert.Same(Play.Find("7,20"), a[2].AssignedTo);

            // Living Quarters produce nothing.
            Drag(a[3], "6,24");
            Assert.StartsWith("The room you have assigned the apprentices to does not produce anything", Play.Text(Help));
        }

        [Fact]
        public void RoomPanelPersonButtonListsBySkillAndTheTappedRowIsAssigned()
        {
            Guild();
            Play.Tap("6,22");
            Play.Tap("PersonButton");
            Assert.Equal("Skill - Stre", Play.Text(List + "LevelText"));
            // 6,22 is an Orchard, so the list is headed by Strength, and rows 1 to 4 must read
            // from the highest level down.
            var skills = Enumerable.Range(1, 4).Select(i => int.Parse(Play.Text(Row + i + "/LevelText"))).ToArray();
            Assert.Equal(skills.OrderByDescending(s => s), skills);

            // A row's name may carry " (injured)", which is cut off before the name is matched to
            // an apprentice.
            string name = Play.Text(Row + "1/NameText").Replace(" (injured)", "");
            Play.Tap(Row + "1");
            // Tapping a row closes the list, so Setup.Find gives null for it.
            Assert.Null(Setup.Find(List));
            var strongest = Apprentices().Single(c => c.Name == name);
            Assert.Equal(skills[0], strongest.getSkill(Abilitys.Strength));
            Assert.Equal("6,22", strongest.AssignedTo.name);
            Play.Tap("6,22");
            Assert.Equal("1/2 - Stre", Play.Text("RoomDataAbilityText"));
        }

        [Fact]
        public void TappingAnApprenticeShowsItsDetailsOrLevelsItUpWhenReady()
        {
            var manager = Guild();
            var c = Apprentices()[0];
            Tap(c.gameObject);
            Assert.Equal(c.Name, Play.Text(Details + "NameText"));
            Assert.Equal("Level: 1", Play.Text(Details + "LevelText"));
            Assert.Equal(c.abillityAgility + ": Agility", Play.Text(Details + "AgillityText"));
            // The slider must hold 100f / 110f, about 0.909, compared to three decimal places.
            Assert.Equal(100f / 110f, Play.Find(Details + "HealthSlider").GetComponent<Slider>().value, 3);
            Assert.Equal("X 0", Play.Text(Details + "ReviveButton/PotionText"));

            // 401 EXP makes the next tap a level-up and not just the details: level 2, health 120,
            // 250 more Renown, and the saved level follows.
            c.currentEXP = 401;
            int renown = manager.Renown;
            Tap(c.gameObject);
            Assert.Equal(2, c.level);
            Assert.Equal(120, c.health);
            Assert.Equal(renown + 250, manager.Renown);
            Assert.Equal(2, Saved(c).level);
        }

        [Fact]
        public void TheApprenticeListShowsCountLevelRankAndRoomWithExplorersFirst()
        {
            Guild();
            var a = Apprentices();
            // a[0] works in the Pub and a[1] goes exploring, which leaves two resting; the count
            // still reads 4, so an explorer is counted.
            Drag(a[0], "7,20");
            Tap(a[1].gameObject);
            Play.Tap(Details + "ExploreButton");
            Play.Tap("MenuButton");
            Play.Tap("CharactersButton");
            Assert.Equal("4/" + Save.MaxPeoples, Play.Text(List + "CountText"));
            Assert.StartsWith(a[1].Name, Play.Text(Row + "1/NameText"));
            Assert.Equal("Exploring", Play.Text(Row + "1/RoomText"));
            // Rows 2 to 4 are sorted before they are compared, since only the explorer's place at
            // the top is checked.
            var rooms = Enumerable.Range(2, 3).Select(i => Play.Text(Row + i + "/RoomText")).ToList();
            Assert.Equal(new[] { "Pub", "Resting", "Resting" }, rooms.OrderBy(r => r));
            Assert.Equal("1", Play.Text(Row + "2/LevelText"));
            Assert.Equal("Recruit", Play.Text(Row + "2/GuildRankText"));
        }

        [Fact]
        public void EquippingMovesAnItemOutOfTheWarehouseAndUnequipPutsItBack()
        {
            Guild();
            var c = Apprentices()[0];
            Save.Warehouse.AddRange(new[] { 23, 5, 26 });
            Tap(c.gameObject);
            Play.Tap(Details + "MiscButton");
            const string rows = "Canvas/EquipmentPanel/EquipmentOptions/EquipmentRow(Clone)#";
            Assert.Equal("Unequip", Play.Text(rows + "1/Header/Name"));
            Assert.Equal("Scholar's Spectacles", Play.Text(rows + "2/Header/Name"));
            Assert.Equal("Ring of Strength", Play.Text(rows + "3/Header/Name"));
            Assert.Null(Setup.Find(rows + "4"));
            Assert.Equal("Rarity: Uncommon", Play.Text(rows + "3/RarityText"));
            Assert.Equal(new Color(0.38f, 0.623f, 0.956f), Play.Find(rows + "3/Header").GetComponent<Image>().color);

            // Equipping 23 shows + 2 on Intelligence, takes 23 out of the warehouse and saves it
            // as EquipmentID; row 1, Unequip, undoes all three and leaves EquipmentID 0.
            Play.Tap(rows + "2/EquipItemButton");
            Assert.Equal(c.abillityIntelligence + " + 2: Intelligence", Play.Text(Details + "IntelligenceText"));
            Assert.DoesNotContain(23, Save.Warehouse);
            Assert.Equal(23, Saved(c).EquipmentID);

            Play.Tap(Details + "MiscButton");
            Play.Tap(rows + "1/EquipItemButton");
            Assert.Equal(c.abillityIntelligence + ": Intelligence", Play.Text(Details + "IntelligenceText"));
            Assert.Contains(23, Save.Warehouse);
            Assert.Equal(0, Saved(c).EquipmentID);
        }

        [Fact]
        public void WarehouseOpensChestsSellsDeconstructsAndBuysPotions()
        {
            var manager = Guild();
            FirstObjective(Objective.objectiveType.Chest);
            // One copper chest and one item 28: the panel counts the chest as X 1 and the items as
            // 1/30, so chests take no warehouse room.
            Save.Chests.Add(new Chest { ChestType = Chest.chestType.copper });
            Save.Warehouse.Add(28);
            OpenWarehouse();
            Assert.Equal("X 1", Play.Text(Store + "CopperText"));
            Assert.Equal("1/30", Play.Text(Store + "CountText"));
            Assert.Equal("Emerald Circlet", Play.Text(Store + "Items/ItemRow(Clone)/Header/Name"));

            // The copper chest adds three items to the one already held; the rewards screen then
            // shows each new item in warehouse order, skipping the circlet at index 0, and closes
            // after the last NextRewardButton.
            Play.Tap(Store + "OpenChestButton1");
            Assert.Equal(4, Save.Warehouse.Count);
            Assert.Empty(Save.Chests);
            Assert.Equal(1, Save.objectives[0].QuantityEarned);
            foreach (int id in Save.Warehouse.Skip(1))
            {
                Assert.Equal(Item(id).Name, Play.Text(Shown));
                Play.Tap("NextRewardButton");
            }
            Assert.Null(Setup.Find("Canvas/Rewards"));

            // No silver chest: the purchase panel opens.
            OpenWarehouse();
            Play.Tap(Store + "OpenChestButton2");
            Assert.NotNull(Setup.Find("Canvas/IAP_Panel(Clone)"));

            // Sell the circlet (250 gold), deconstruct the next item (rarity / 10 gems).
            Save.SkillsList.Add(15);
            // With skill 15 in SkillsList, both prices asserted below carry a factor of 1.1: 275
            // gold for the circlet, and rarity / 10 * 1.1 gems cut to an int, so rarity 250 gives
            // 27.
            OpenWarehouse();
            int gold = manager.Gold, gems = manager.ManaStones, circlets = Save.Warehouse.Count(id => id == 28);
            Play.Tap(Store + "Items/ItemRow(Clone)#1/SellItemButton");
            Assert.Equal("Do you want to sell this item for 275 gold?", Play.Text("Canvas/SellItemPanel(Clone)/MessageText"));
            Play.Tap("ConfirmSellButton");
            Assert.Equal(gold + 275, manager.Gold);
            Assert.Equal(circlets - 1, Save.Warehouse.Count(id => id == 28));
            // After the sale the first warehouse entry is the item that row 1 now shows; the sale
            // and the deconstruction leave 4 - 2 = 2 items.
            var next = Item(Save.Warehouse[0]);
            Play.Tap(Store + "Items/ItemRow(Clone)#1/DeconstructItemButton");
            Play.Tap("ConfirmSellButton");
            Assert.Equal(gems + (int)(next.rarity / 10 * 1.1f), manager.ManaStones);
            Assert.Equal(2, Save.Warehouse.Count);

            // A potion costs 100, since gold ends 275 - 100 = 175 above the start; at 99 gold the
            // purchase is refused with a popup, and the potion count stays 1.
            Play.Tap(Store + "BuyPotionButton");
            Assert.Equal(1, Save.HealthPotions);
            Assert.Equal(gold + 175, manager.Gold);
            Assert.Equal("x 1", Play.Text(Store + "PotionText"));
            manager.Gold = 99;
            Play.Tap(Store + "BuyPotionButton");
            Engine.Run(1.1f);
            Assert.Equal("Not enough", Play.Text(Pop + "Line1Text"));
            Assert.Equal("Gold", Play.Text(Pop + "Line2Text"));
            Assert.Equal(1, Save.HealthPotions);
        }

        [Fact]
        public void CraftingRoomsPutAnItemOfTheirWindowInTheWarehouseUnlessItIsFull()
        {
            Guild();
            Save.GuildLevel = 15;
            Save.RoomsInDeck.AddRange(new[] { 13, 14 });
            var a = Apprentices();
            // Each tuple is room id, tile and the rarity window its item must fall in: room 5
            // gives 0 to 300, room 13 a non-Misc item and room 14 a Misc item, both from 200 to
            // 800.
            var rooms = new[] { (5, "6,26", 0, 300), (13, "7,26", 200, 800), (14, "8,26", 200, 800) };
            for (int i = 0; i < 3; i++)
            {
                var (id, tile, min, max) = rooms[i];
                Play.Build(id, tile);
                Drag(a[i], tile);
                // With this many points the room is ready after 1.1 seconds; each tap must add
                // exactly one item and show it on the rewards screen.
                Play.Find(tile).GetComponent<IProductionRoom>().pointsGained = 100000;
                Engine.Run(1.1f);
                int count = Save.Warehouse.Count;
                Play.Tap(tile);
                Assert.Equal(count + 1, Save.Warehouse.Count);
                var item = Item(Save.Warehouse.Last());
                Assert.InRange(item.rarity, min, max);
                Assert.True(id != 13 || item.EquipType != Equipment.EquipmentType.Misc);
                Assert.True(id != 14 || item.EquipType == Equipment.EquipmentType.Misc);
                Assert.Equal(item.Name, Play.Text(Shown));
                Play.Tap("NextRewardButton");
            }

            // A full warehouse: the refusal shows, and the ready item waits.
            while (Save.Warehouse.Count < Save.maxItems)
            {
                // Filler items with id 1 bring the warehouse up to maxItems, which is 30 as the
                // assert after the refused tap shows.
                Save.Warehouse.Add(1);
            }
            var workshop = Play.Find("6,26").GetComponent<IProductionRoom>();
            workshop.pointsGained = workshop.NeededPoints;
            Engine.Run(1.1f);
            Play.Tap("6,26");
            Assert.StartsWith("No more space for items", Play.Text(Help));
            Assert.Equal(30, Save.Warehouse.Count);
            Assert.True(workshop.isReadyForColection);
        }

        [Fact]
        public void ExploringHidesTheApprenticePlaysEventsAndCollectPaysOnReturn()
        {
            var manager = Guild();
            var a = Apprentices();
            Save.Warehouse.Add(23);
            // Item 23 is equipped before leaving so that the return can show the equipment
            // survives the trip.
            a[0].SwapEquipment(Item(23));
            Tap(a[0].gameObject);
            Play.Tap(Details + "ExploreButton");
            // An explorer's object is deactivated and its data moves from Charecters to
            // CharectersExploring.
            Assert.False(a[0].gameObject.activeSelf);
            Assert.Equal("Exploring...", Play.Text(Details + "exploringText"));
            var ex = Save.CharectersExploring.Single();
            Assert.DoesNotContain(Save.Charecters, d => d.ID == ex.ID);

            Tap(a[1].gameObject);
            Play.Tap(Details + "ExploreButton");
            // A second explorer is refused, and a[1] stays active.
            Assert.StartsWith("You can only send out 1 apprentice for evey 5 levels", Play.Text(Help));
            Assert.True(a[1].gameObject.activeSelf);

            // An hour away: six events.
            ex.ExploringStartTime = ex.ExploreLastupdateDateTime = DateTime.Now.AddMinutes(-61);
            // Opening the details after 61 minutes plays the events: 6 here and 10 after 101
            // minutes in the rule test below, one per full ten minutes; the event text holds one
            // line more than there are events.
            OpenFirstListed();
            Assert.Equal(6, ex.Events.Count);
            Assert.Equal(7, Play.Text(Details + "ExplorePannel/Content/eventText").Trim().Split('\n').Length);
            Assert.Equal(ex.GoldEarnedExploring.ToString(), Play.Text(Details + "ExplorePannel/GoldText"));

            // The return takes half the time away: 61 minutes out gives h0 m30 to come back.
            Play.Tap(Details + "ReturnButton");
            Assert.True(ex.isReturning);
            Engine.Frame();
            Assert.StartsWith("returning in : h0 m30", Play.Text(Details + "exploringText"));

            // Out from 3 hours ago until 2 hours ago is one hour, so the way back needs half an
            // hour and two hours have passed; the rewards are set by hand, 40 gold, and the
            // collect adds one warehouse item.
            ex.ExploringStartTime = DateTime.Now.AddHours(-3);
            ex.ExploringReturnStartTime = DateTime.Now.AddHours(-2);
            ex.RewardEarnedExploring = 150;
            ex.GoldEarnedExploring = 40;
            int gold = manager.Gold, items = Save.Warehouse.Count;
            OpenFirstListed();
            Engine.Frame();
            Assert.Equal("Ready to collect", Play.Text(Details + "exploringText"));
            Play.Tap(Details + "CollectButton");
            Assert.Equal(gold + 40, manager.Gold);
            Assert.Equal(items + 1, Save.Warehouse.Count);
            Assert.Empty(Save.CharectersExploring);
            // Back home, it is active again, still wears item 23 and appears once in Charecters.
            var back = Apprentices().Single(c => c.ID == ex.ID);
            Assert.True(back.gameObject.activeInHierarchy);
            Assert.Equal(23, back.MiscItem.ID);
            Assert.Single(Save.Charecters, d => d.ID == ex.ID);
        }

        [Fact]
        public void TheWayBackTakesHalfTheTimeAwayInTheListTheDetailsAndTheMenuAlarm()
        {
            Guild();
            Tap(Apprentices()[0].gameObject);
            Play.Tap(Details + "ExploreButton");

            // Two hours out, called back an hour and a minute ago: home.
            var ex = Save.CharectersExploring.Single();
            // Out from 3 hours ago until 61 minutes ago is 119 minutes; half of that, 59.5
            // minutes, has passed, so both the list and the details show it ready.
            ex.isReturning = true;
            ex.ExploringStartTime = DateTime.Now.AddHours(-3);
            ex.ExploringReturnStartTime = DateTime.Now.AddMinutes(-61);
            Engine.Run(10);
            Play.Find("Canvas/Hud/HudButtons/MenuButton/MainAlarm");
            Play.Tap("MenuButton");
            Play.Tap("CharactersButton");
            Assert.Equal("Ready to collect", Play.Text(Row + "1/RoomText"));
            Play.Tap(Row + "1");
            Engine.Frame();
            Assert.Equal("Ready to collect", Play.Text(Details + "exploringText"));
        }

        [Fact]
        public void AHealthPotionRestoresThirtyHealthAndIsUsedUp()
        {
            Guild();
            var c = Apprentices()[0];
            // With no potions the tap only shows the help text; one potion then adds 30 health, 50
            // to 80, in the apprentice and in its saved data.
            c.health = 50;
            Tap(c.gameObject);
            Play.Tap(Details + "ReviveButton");
            Assert.StartsWith("Out of health potions.", Play.Text(Help));
            Assert.Equal(50, c.health);

            Save.HealthPotions = 1;
            Play.Tap(Details + "ReviveButton");
            Assert.Equal(80, c.health);
            Assert.Equal(80, Saved(c).health);
            Assert.Equal(0, Save.HealthPotions);
            Assert.Equal("X 0", Play.Text(Details + "ReviveButton/PotionText"));
        }

        [Fact]
        public void ASpellSchoolsExperienceOffersANewSpellForAFreeSlotOrAChoice()
        {
            Guild();
            var c = Apprentices()[0];
            // 20 experience in a school earns a spell at the next tap; with a slot free, it goes
            // straight into Spells[1].
            c.SpellExp[SpellSchool.Mage] = 20;
            Tap(c.gameObject);
            var learnt = StaticData.ListOfSpellses.First(s => s.ID == c.Spells[1]);
            Assert.Equal(SpellSchool.Mage, learnt.School);
            Engine.Frame();
            Assert.Equal(learnt.Name, Play.Text(Details + "SpellsPannel/Spell1/NameText"));

            // Slots full: the new spell waits in slot 4; confirm puts it in the tapped slot.
            c.Spells = new[] { 0, 1, 2, 3, 0 };
            // {0, 1, 2, 3, 0} counts as full: indexes 1 to 3 hold spells and index 4 holds the
            // offer, which SpellChoice2Button copies into index 2 in place of spell 2.
            c.SpellExp[SpellSchool.Holy] = 20;
            Tap(c.gameObject);
            Engine.Frame();
            int offered = c.Spells[4];
            Assert.Equal(SpellSchool.Holy, StaticData.ListOfSpellses.First(s => s.ID == offered).School);
            Assert.Equal(StaticData.ListOfSpellses.First(s => s.ID == offered).Name, Play.Text(Details + "SpellsPannel/SpellChoice4Button/NameText"));
            Play.Tap(Details + "SpellsPannel/SpellChoice2Button");
            Assert.Equal(new[] { 0, 1, offered, 3, 0 }, c.Spells);

            // Or skip drops it.
            c.SpellExp[SpellSchool.Sneak] = 20;
            // Skip leaves the spells as they were and resets the Sneak experience to 0, so the
            // offer is not kept.
            Tap(c.gameObject);
            Play.Tap(Details + "SpellsPannel/SkipSpellButton");
            Assert.Equal(new[] { 0, 1, offered, 3, 0 }, c.Spells);
            Assert.Equal(0, c.SpellExp[SpellSchool.Sneak]);

            // A school whose every spell is known offers none; the next school still offers its own.
            c.Spells = new[] { 13, 14, 15, 16, 0 };
            // With Holy and Mage both ready and spells 13 to 16 known, Holy has nothing to offer,
            // and the offer in index 4 comes from Mage.
            c.SpellExp[SpellSchool.Holy] = 20;
            c.SpellExp[SpellSchool.Mage] = 20;
            Tap(c.gameObject);
            Assert.Equal(SpellSchool.Mage, StaticData.ListOfSpellses.First(s => s.ID == c.Spells[4]).School);
        }

        [Fact]
        public void APromoCodeGivesItsChestsOnceAndTheSaveCodesReachTheSaveManager()
        {
            // Both Village calls share this data folder, so the second one loads what initSave
            // wrote.
            string data = Play.NewData();
            Play.Village(data);
            Play.Code("F0rums55");
            Assert.Equal(2, Save.Chests.Count(ch => ch.ChestType == Chest.chestType.platinum));
            Engine.Run(1.1f);
            Assert.Equal("Promo Code Accepted", Play.Text(Pop + "Line1Text"));
            Assert.Equal("Chests +2", Play.Text(Pop + "Line2Text"));
            Assert.Null(Setup.Find("PromoCodePanel"));
            // initSave writes the save, so the village loaded next still has the two chests, and
            // the code, used once, adds none.
            Play.Find("Manager").GetComponent<SaveManager>().initSave();

            Play.Village(data);
            Play.Code("F0rums55");
            Assert.Equal(2, Save.Chests.Count);

            // Console output is captured to read what showsave prints, and restored in finally
            // even when an assert fails; PlayGamesPlatform here answers AuthenticationError, hence
            // No saved game chosen.
            var said = new StringWriter();
            var console = Console.Out;
            Console.SetOut(said);
            try
            {
                Play.Code("showsave");
                Assert.Contains("No saved game chosen.", said.ToString());
                Play.Code("deletesave");
            }
            finally
            {
                Console.SetOut(console);
            }
            // deletesave returns to the start screen and removes save0.dat, so the next village is
            // new: no chests and 3500 gold.
            Assert.NotNull(Setup.Find("StartButton"));
            Assert.False(File.Exists(Path.Combine(data, "save0.dat")));
            Play.Village(data);
            Assert.Empty(Save.Chests);
            Assert.Equal(3500, Save.Gold);
        }

        [Fact]
        public void AStorePurchaseIsUnpaidUnlessTheStorePaysThenGivesItsChests()
        {
            // IAPButton answers unpaid by default, so neither purchase gives anything, and
            // maxItems stays 30.
            Play.Village();
            Play.Tap("MenuButton");
            Play.Tap("ShopButton");
            Play.Tap("Buy10p");
            Play.Tap("BuyCrate");
            Assert.Empty(Save.Chests);
            Assert.Equal(30, Save.maxItems);

            // Paid is static and shared by every test, so it is reset in finally.
            UnityEngine.Purchasing.IAPButton.Paid = true;
            try
            {
                Play.Tap("Buy10p");
                // Buy10p gives 8 platinum chests and a thanks message; BuyCrate removes its own
                // button after a frame and makes the warehouse unlimited.
                Assert.Equal(8, Save.Chests.Count(ch => ch.ChestType == Chest.chestType.platinum));
                Assert.StartsWith("Thank you!", Play.Text(Help));
                Play.Tap("BuyCrate");
            }
            finally
            {
                UnityEngine.Purchasing.IAPButton.Paid = false;
            }
            Engine.Frame();
            Assert.Null(Setup.Find("BuyCrate"));
            OpenWarehouse();
            Assert.Equal("unlimited", Play.Text(Store + "CountText"));
        }

        [Fact]
        public void ZoomedInApprenticesSaySomethingFromTheirCode()
        {
            Guild();
            // A fixed seed makes the random speech repeatable.
            UnityEngine.Random.InitState(7);
            // At the starting zoom, twenty seconds give no speech.
            Assert.Empty(Said(20));
            // Two touches, one at the origin and one at x 3000 that moved 2000 in x, must bring
            // the camera to size 3 in one frame; the touches are then cleared so the pinch lasts
            // that frame only.
            Input.touches = new[] { new Touch(), new Touch { position = new Vector2(3000, 0), deltaPosition = new Vector2(2000, 0) } };
            Engine.Frame();
            Input.touches = new Touch[0];
            Assert.Equal(3f, Play.Find("Main Camera").GetComponent<Camera>().orthographicSize);
            // Zoomed in, sixty seconds give at least one line, each from the fixed set of nine.
            var said = Said(60);
            Assert.NotEmpty(said);
            Assert.All(said, s => Assert.Contains(s, new[] { "I love this Guild!", "I need a healer...", "I would love an adventure", "I want some better armour", "I want a new weapon", "What a nice day!", "We need more apples", "I would love some chicken", "There is so little veg" }));
        }

        // ---- the rules ----

        [Fact]
        public void SkillExperienceReadiesALevelThatTheNextTapApplies()
        {
            Guild();
            var c = Apprentices()[0];
            // At Strength 2 a level needs 4800 skill experience: 4799 is short, one more readies
            // it, and the level icon shows.
            c.abillityStrength = 2;
            c.addSkillExp(Abilitys.Strength, 4799);
            Assert.False(c.strengthLvUp);
            c.addSkillExp(Abilitys.Strength, 1);
            Assert.True(c.strengthLvUp);
            Assert.True(c.LevelupGameObject.activeSelf);
            Assert.Equal(4800, Saved(c).abillityStrengthExp);
            // The tap applies the level: Strength 3, experience back to 0, and the details text
            // follows.
            Tap(c.gameObject);
            Assert.Equal(3, c.abillityStrength);
            Assert.Equal(0, c.abillityStrengthExp);
            Assert.Equal("3: Strength", Play.Text(Details + "StrengthText"));

            // Skills stop at 10.
            c.abillityStrength = 10;
            // At the cap of 10, no amount of experience readies a level.
            c.addSkillExp(Abilitys.Strength, 100000);
            Assert.False(c.strengthLvUp);
        }

        [Fact]
        public void WithoutALevelIconTheLevelIsTakenAtOnceAndWithoutAMoveTargetTheApprenticeIsSavedWhereItStands()
        {
            Guild();
            var c = Apprentices()[0];
            // With LevelupGameObject null, addEXP must still run; one point leaves level 1 on the
            // apprentice and in the save.
            c.LevelupGameObject = null;
            c.addEXP(1);
            Assert.Equal(1, c.level);
            Assert.Equal(1, Saved(c).level);

            // With MoveTo null, characterToData saves the current space's name as startRoom.
            c.MoveTo = null;
            Assert.Equal(c.CurrentSpace.name, Manager.characterToData(c).startRoom);
        }

        [Fact]
        public void AWandererWhereNoTileLeadsOnStandsStill()
        {
            var manager = Play.Village();
            manager.AddCharecter(Play.Find("2,2"), 0); // the map's corner: two neighbours missing, two Background
            var c = Apprentices().Single();
            c.isMoveing = true; // walking, as a loaded apprentice does
            // Five seconds of walking with nowhere to go must log no error, and the target stays
            // the tile's own center point.
            Assert.Equal("", Play.Errors(() => Engine.Run(5)));
            Assert.Equal("PathPointCenter 2,2", c.MoveTo.name);
        }

        [Fact]
        public void SwappingEquipmentTradesSlotsWithTheWarehouse()
        {
            Guild();
            var c = Apprentices()[0];
            // Items 3 and then 13 fill two slots and leave 5; 5 then replaces 3, which goes back,
            // so 3 and 5 share a slot, and 13 is the armour, as the saved ArmmorID 13 shows;
            // Attack with 3 and 13 on is 33.
            Save.Warehouse.AddRange(new[] { 3, 5, 13 });
            c.SwapEquipment(Item(3));
            c.SwapEquipment(Item(13));
            Assert.Equal(new[] { 5 }, Save.Warehouse);
            Assert.Equal(8, c.Attack() - 25);
            c.SwapEquipment(Item(5));
            Assert.Equal(new[] { 3 }, Save.Warehouse);
            Assert.Equal(c.abillityStrength + 1, c.getSkill(Abilitys.Strength));
            // An empty weapon with ID 0 takes 5 off and returns it to the warehouse, and the saved
            // WeaponID becomes 0.
            c.SwapEquipment(new Equipment { ID = 0, EquipType = Equipment.EquipmentType.Weapon });
            Assert.Equal(new[] { 3, 5 }, Save.Warehouse);
            Assert.Equal(new[] { 0, 13 }, new[] { Saved(c).WeaponID, Saved(c).ArmmorID });
        }

        [Fact]
        public void ChestsDrawItemsFromTheirRarityWindows()
        {
            var manager = Play.Village();
            var rewards = manager.RewardsHandle;
            // Twenty rounds are run because items are drawn at random.
            for (int i = 0; i < 20; i++)
            {
                Save.Warehouse.Clear();
                // ChestOpened(100, 300, 3, 1) must give 3 items of rarity 100 to 300 and then one
                // of 900 to 1000.
                rewards.ChestOpened(100, 300, 3, 1);
                var items = Save.Warehouse.Select(Item).ToList();
                Assert.Equal(4, items.Count);
                Assert.All(items.Take(3), e => Assert.InRange(e.rarity, 100, 300));
                Assert.InRange(items[3].rarity, 900, 1000);

                Save.Warehouse.Clear();
                // The weapon-and-armour draw gives non-Misc items and the jewel draw gives Misc
                // items, both within 200 to 800.
                rewards.ChestOpenedWeaponAndArmor(200, 800, 2, 0);
                rewards.ChestOpenedJewle(200, 800, 2, 0);
                items = Save.Warehouse.Select(Item).ToList();
                Assert.All(items, e => Assert.InRange(e.rarity, 200, 800));
                Assert.All(items.Take(2), e => Assert.NotEqual(Equipment.EquipmentType.Misc, e.EquipType));
                Assert.All(items.Skip(2), e => Assert.Equal(Equipment.EquipmentType.Misc, e.EquipType));
            }
        }

        [Fact]
        public void AnExploreEventIsGoodWhenTheRollIsUnderTheSkillAndHurtsOtherwise()
        {
            var manager = Guild();
            var a = Apprentices();
            // Skill 11 and skill 1 on all five abilities are the two cases: at 11 every event is
            // good and health stays 100, at 1 every event is Damage and health falls.
            foreach (var (c, skill) in new[] { (a[0], 11), (a[1], 1) })
            {
                c.abillityStrength = c.abillityPerception = c.abillitySpeech = c.abillityIntelligence = c.abillityAgility = skill;
                var ex = Manager.characterToData(c);
                ex.health = 100;
                // 101 minutes since the last update give 10 events.
                ex.ExploreLastupdateDateTime = DateTime.Now.AddMinutes(-101);
                Save.CharectersExploring.Add(ex);
                // Opening the details as exploring runs the events for the data added just above.
                manager.CharacterDetailsHandle.openCharacterDetailsAsExploring(manager.DataToCharacter(ex));
                Assert.Equal(10, ex.Events.Count);
                Assert.All(ex.Events, id => Assert.Equal(skill > 10, StaticData.ListOfExploringEvents.First(e => e.ID == id).EventReward != EventReward.Damage));
                Assert.Equal(skill > 10, ex.health == 100);
            }
        }

        // ---- helpers ----

        // A new village whose first mission is done: its rooms (Recruitment 6,20, Pub 7,20, Orchards
        // 6,22 and 7,22, Living Quarters 6,24) are built, and its four apprentices have come.
        private static Manager Guild()
        {
            var manager = Play.Village();
            Play.Build(1, "6,20");
            Play.Build(3, "7,20");
            Play.Build(9, "6,22");
            Play.Build(9, "7,22");
            Play.Build(2, "6,24");
            Play.Tap("MissionsButton");
            Play.Tap("CollectMissionButton");
            Assert.Equal(4, Apprentices().Length);
            return manager;
        }

        private static Character[] Apprentices()
        {
            return UnityEngine.Object.FindObjectsOfType<Character>();
        }

        private static GameSave Save
        {
            get { return SaveManager.GameSave; }
        }

        private static Equipment Item(int id)
        {
            // First throws when no item has the id, which fails the test.
            return StaticData.ListOfEquipment.First(e => e.ID == id);
        }

        // The first objective becomes one of that type, so that its count starts at 0.
        private static void FirstObjective(Objective.objectiveType type)
        {
            Save.objectives[0] = StaticData.ListOfObjectives.First(o => o.ObjectiveType == type).DeepCopy();
        }

        private static charecterData Saved(Character c)
        {
            // Single throws unless exactly one saved entry has the id; an apprentice out exploring
            // has left Charecters, so this fails for it.
            return Save.Charecters.Single(d => d.ID == c.ID);
        }

        private static void Tap(GameObject go)
        {
            // A frame follows each click or drag so that the game reacts before the next check.
            Engine.Click(go);
            Engine.Frame();
        }

        private static void Drag(Character c, string tile)
        {
            Engine.Drag(c.gameObject, Play.Find(tile));
            Engine.Frame();
        }

        private static void OpenWarehouse()
        {
            Play.Tap("MenuButton");
            Play.Tap("WarehouseButton");
        }

        private static void OpenFirstListed()
        {
            Play.Tap("MenuButton");
            Play.Tap("CharactersButton");
            // Row 1 is the explorer when one is out, since the list puts explorers first.
            Play.Tap(Row + "1");
        }

        // What the apprentices say, second by second, over that many seconds.
        private static List<string> Said(int seconds)
        {
            var said = new List<string>();
            for (int i = 0; i < seconds; i++)
            {
                Engine.Run(1);
                // A bubble still active a second later is read again, so one line can appear more
                // than once.
                said.AddRange(Apprentices().Select(c => c.transform.Find("SpeechBubble/SpeechText")).Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text));
            }
            return said;
        }
    }
}
