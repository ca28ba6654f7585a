// The panels that live in scenes 1 and 2, one builder each, with the fields their scripts read.
// A panel that its script opens with SetActive(true) starts inactive; "Menu" panels close
// whenever SelectionUtility.clearMenus runs.
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.Base;
using Assets.UILogic.Base;
using Assets.UILogic.Boost;
using Assets.UILogic.Combat;
using Assets.UILogic.Misc;
using Assets.UILogic.Reward;

namespace Host
{
    public static partial class GameScene
    {
        // Gold: GoldUpdate counts tx up or down to Manager.Gold, with its particles on while it moves, and shows the gems in gemtx.
        private static GoldUpdate Gold(GameObject hud, Manager manager)
        {
            var gold = Ui.Add<GoldUpdate>("Gold", hud);
            gold.Manager = manager;
            gold.tx = Ui.Text("GoldText", gold.gameObject, "0");
            // The gold particles sit on the Gold object itself, and the gem particles on their own
            // child.
            gold.sParticle = gold.gameObject.AddComponent<UIParticleSystem>();
            gold.gemtx = Ui.Text("GemText", gold.gameObject, "0");
            gold.sgemParticle = Ui.Add<UIParticleSystem>("GemParticle", gold.gameObject);
            return gold;
        }

        // StateBarUpdate: food, health (rubbish, rats, sickness) and happiness.
        private static void StateBars(GameObject hud, Manager manager)
        {
            GameObject bars = Ui.Obj("StateBars", hud);
            // The field names below must match StateBarUpdate's public fields exactly, spellings
            // included, or Set throws.
            Component update = AddInternal(bars, "Assets.UILogic.Base.StateBarUpdate");
            Set(update, "Manager", manager);
            Set(update, "FoodSlider", Ui.Slider("FoodSlider", bars));
            Set(update, "HealthSlider", Ui.Slider("HealthSlider", bars));
            Set(update, "HappynesSlider", Ui.Slider("HappynesSlider", bars));
        }

        // LevelUpBar: the renown toward the next guild level.
        private static void LevelBar(GameObject hud, Manager manager)
        {
            var bar = Ui.Add<LevelUpBar>("LevelUpBar", hud);
            bar.Manager = manager;
            bar.ProgressBar = bar.gameObject.AddComponent<UIProgressBar>();
        }

        // TabTutorial: the tutorial's pointers, shown and hidden by the code (found with FindObjectOfType,
        // so it sits on an object that is always active).
        private static void Tutorial(GameObject canvas)
        {
            var tutorial = Ui.Add<TabTutorial>("TabTutorial", canvas);
            tutorial.MissionBookGameObject = Ui.Obj("MissionBookGameObject", tutorial.gameObject, active: false);
            tutorial.MenuGameObject = Ui.Obj("MenuGameObject", tutorial.gameObject, active: false);
            tutorial.AssignGameObject = Ui.Obj("AssignGameObject", tutorial.gameObject, active: false);
        }

        // RoomDataHandle: the selected room's name, time and workers, and its four buttons (Update
        // shows the ones that apply). Tapping a tile closes it by its tag and opens it again.
        private static RoomDataHandle RoomData(GameObject canvas, Manager manager, BoostHandel boost)
        {
            // Tagged "RoomData" rather than "Menu", so clearMenus leaves it alone; it starts
            // inactive.
            var data = Ui.Add<RoomDataHandle>("RoomData", canvas, "RoomData", false);
            GameObject go = data.gameObject;
            data.Manager = manager;
            data.BoostHandel = boost;
            data.RoomdatanameText = Ui.Text("RoomdatanameText", go);
            data.RoomDataTimeText = Ui.Text("RoomDataTimeText", go);
            data.RoomDataAbilityText = Ui.Text("RoomDataAbilityText", go);
            data.SpeedupGameObject = Ui.Button("SpeedupButton", go, data.TimeButton).gameObject;
            data.PersonGameObject = Ui.Button("PersonButton", go, data.AssigneFromList).gameObject;
            data.WarehouseGameObject = Ui.Button("RoomWarehouseButton", go, manager.OpenWarehouse).gameObject;
            data.StartQuestGameObject = Ui.Button("StartQuestButton", go, manager.OpenQuestCharcterSelection).gameObject;
            return data;
        }

        // BoostHandel: spend one of today's boosts to finish a production room now.
        private static BoostHandel Boost(GameObject canvas)
        {
            // A "Menu" panel, so clearMenus closes it too.
            var boost = Ui.Add<BoostHandel>("BoostPanel", canvas, "Menu", false);
            GameObject go = boost.gameObject;
            boost.Text = Ui.Text("BoostText", go);
            // confirm runs before the panel hides, so confirm sees the panel still active.
            Ui.Button("ConfirmBoostButton", go, () =>
            {
                boost.confirm();
                go.SetActive(false);
            });
            Ui.Button("CloseBoostButton", go, Hide(go));
            return boost;
        }

        // CraftPannel: opened from a build row's craft button; crafts a room card for gems, or
        // deconstructs one from the deck (that button shows only when the deck holds one).
        private static CraftPannel Craft(GameObject canvas, Manager manager)
        {
            // Inactive but untagged, so only its own close button or script hides it.
            var craft = Ui.Add<CraftPannel>("CraftPannel", canvas, active: false);
            GameObject go = craft.gameObject;
            craft.manager = manager;
            craft.Description = Ui.Text("Description", go);
            craft.ImageSprite = Ui.Image("ImageSprite", go);
            Button make = Ui.Button("CraftButton", go, craft.Craft);
            craft.CrafText = Ui.Text("CrafText", make.gameObject);
            Button undo = Ui.Button("DeconstructButton", go, craft.Deconstruct);
            craft.DeconstructGameObject = undo.gameObject;
            craft.DeconstructText = Ui.Text("DeconstructText", undo.gameObject);
            Ui.Button("CloseCraftButton", go, Hide(go));
            return craft;
        }

        // The equipment list that CharacterDetailsHandle opens (loaderObject, a "Menu"), holding the
        // EquipmentOptionsLoader that is also Manager.EquipmentOptionsLoader. The loader clears all of
        // its children, so the close button sits beside it. Its rows equip (the "EquipmentRow" prefab);
        // equipping reopens the character's details, which closes the list.
        private static EquipmentOptionsLoader EquipmentPanel(GameObject canvas)
        {
            // The "Menu" tag and the close button belong to this parent, not to the loader's
            // object.
            GameObject panel = Ui.Obj("EquipmentPanel", canvas, "Menu", false);
            var loader = Ui.Add<EquipmentOptionsLoader>("EquipmentOptions", panel);
            loader.ButtonGameObject = Prefabs.Get("EquipmentRow");
            loader.WeaponSprite = Art("UI/Weapon");
            loader.ArmorSprite = Art("UI/Armor");
            loader.MiscSprite = Art("UI/Misc");
            Ui.Button("CloseEquipmentButton", panel, Hide(panel));
            return loader;
        }

        // RewardsHandle: shows a gained chest, then each item a chest gave; a tap shows the next.
        private static RewardsHandle Rewards(GameObject canvas)
        {
            var rewards = Ui.Add<RewardsHandle>("Rewards", canvas, active: false);
            GameObject go = rewards.gameObject;
            var details = go.AddComponent<RewardDetails>();
            rewards.Details = details;
            // The order matters; indexes 0 to 3 run copper, silver, gold, platinum.
            details.ChestSprites = new[] { Art("UI/ChestCopper"), Art("UI/ChestSilver"), Art("UI/ChestGold"), Art("UI/ChestPlatinum") };
            details.ChestImage = Ui.Image("ChestImage", go);
            details.GoldGameObject = Ui.Obj("GoldGameObject", go);
            details.ItemGameObject = Ui.Obj("ItemGameObject", go);
            // The item view is the ItemGameObject itself, with its own Image as the header.
            var item = details.ItemGameObject.AddComponent<EquipmentButton>();
            item.HeaderImage = details.ItemGameObject.AddComponent<Image>();
            item.Icon = Ui.Image("Icon", details.ItemGameObject);
            item.Name = Ui.Text("Name", details.ItemGameObject);
            item.description = Ui.Text("Description", details.ItemGameObject);
            item.stats = Ui.Text("Stats", details.ItemGameObject);
            details.equipment = item;
            Ui.Button("NextRewardButton", go, rewards.NextItem);
            return rewards;
        }

        // CharacterDetailsHandle: an apprentice's stats, equipment, exploring and spells (a "Menu").
        private static CharacterDetailsHandle CharacterDetails(GameObject canvas, Manager manager)
        {
            // Needs manager.RewardsHandle and manager.EquipmentOptionsLoader already set, or the
            // lines below read null.
            var details = Ui.Add<CharacterDetailsHandle>("CharacterDetails", canvas, "Menu", false);
            GameObject go = details.gameObject;
            details.Manager = manager;
            details.RewardHandle = manager.RewardsHandle;
            details.loader = manager.EquipmentOptionsLoader;
            // The loader's parent is EquipmentPanel, the object that actually shows and hides.
            details.loaderObject = manager.EquipmentOptionsLoader.transform.parent.gameObject;
            details.HealthSlider = Ui.Slider("HealthSlider", go);
            details.NameText = Ui.Text("NameText", go);
            details.RankText = Ui.Text("RankText", go);
            details.LevelText = Ui.Text("LevelText", go);
            details.StrengthText = Ui.Text("StrengthText", go);
            details.PerceptionText = Ui.Text("PerceptionText", go);
            details.EnduranceText = Ui.Text("EnduranceText", go);
            details.SpeechText = Ui.Text("SpeechText", go);
            details.IntelligenceText = Ui.Text("IntelligenceText", go);
            details.SpeedText = Ui.Text("SpeedText", go);
            details.WillpowerText = Ui.Text("WillpowerText", go);
            details.AgillityText = Ui.Text("AgillityText", go);
            details.exploringText = Ui.Text("exploringText", go);

            // The three equipment slots: each shows the item's icon (or the empty-slot art) and opens the list.
            details.weapon = Ui.Button("WeaponButton", go, details.openWeaponEquip).GetComponent<Image>();
            details.Armor = Ui.Button("ArmorButton", go, details.openArmorEquip).GetComponent<Image>();
            details.Misc = Ui.Button("MiscButton", go, details.openMiscEquip).GetComponent<Image>();
            details.WeaponImage = Art("UI/Weapon");
            details.ArmoreImage = Art("UI/Armor");
            details.MiscImage = Art("UI/Misc");

            details.ExploreButtonGameObject = Ui.Button("ExploreButton", go, details.sendToExplore).gameObject;
            details.ReturnButtoneGameObject = Ui.Button("ReturnButton", go, details.returnFromExploring).gameObject;
            details.collectButtoneGameObject = Ui.Button("CollectButton", go, details.collectExploring).gameObject;
            // Shown while the apprentice is hurt: drinks a health potion.
            Button revive = Ui.Button("ReviveButton", go, details.Heal);
            details.ReviveGameObject = revive.gameObject;
            details.PotionText = Ui.Text("PotionText", revive.gameObject);

            // Both panels are children of CharacterDetails, so hiding the details hides them as
            // well.
            details.ExplorePannel = Explore(go);
            details.SpellControler = Spells(go, details);
            details.SpellsPannelGameObject = details.SpellControler.gameObject;
            Ui.Button("SpellsButton", go, details.SpellControler.OpenAsDisplay);
            Ui.Button("CloseCharacterButton", go, Hide(go));
            return details;
        }

        // ExplorePannel: the exploring apprentice's log, gold and reward level.
        private static ExplorePannel Explore(GameObject details)
        {
            var explore = Ui.Add<ExplorePannel>("ExplorePannel", details, active: false);
            GameObject content = Ui.Obj("Content", explore.gameObject);
            explore.ContenTransform = content.GetComponent<RectTransform>();
            explore.eventText = Ui.Text("eventText", content);
            explore.GoldText = Ui.Text("GoldText", explore.gameObject);
            explore.RewardText = Ui.Text("RewardText", explore.gameObject);
            return explore;
        }

        // SpellControler: the apprentice's spells. As display it shows slots 0-3; as selection it
        // shows slots 0-4 (4 is the newly learnt spell) and a tap on slot 0-3 puts the new spell there.
        private static SpellControler Spells(GameObject details, CharacterDetailsHandle handle)
        {
            var spells = Ui.Add<SpellControler>("SpellsPannel", details, active: false);
            GameObject go = spells.gameObject;
            spells.CharacterDetailsHandle = handle;
            // spellNumber equals the slot index: 0 to 3 for display, 0 to 4 for selection.
            spells.spellsForDisplay = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                spells.spellsForDisplay[i] = SpellSlot("Spell" + i, go, handle, i, false);
            }
            spells.SpellsForSelection = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                spells.SpellsForSelection[i] = SpellSlot("SpellChoice" + i + "Button", go, handle, i, true);
            }
            Ui.Button("SkipSpellButton", go, spells.SkipSpell);
            return spells;
        }

        /// <summary>
        /// With tap set, the slot is a button wired to its own click. Otherwise it is a plain image
        /// that ignores taps.
        /// </summary>
        private static GameObject SpellSlot(string name, GameObject parent, CharacterDetailsHandle handle, int number, bool tap)
        {
            GameObject go;
            SpellCharDisplay slot;
            if (tap)
            {
                Button b = Ui.Button(name, parent);
                go = b.gameObject;
                slot = go.AddComponent<SpellCharDisplay>();
                // The SpellCharDisplay must be added first; the method group binds to this slot
                // instance.
                b.onClick.AddListener(slot.click);
            }
            else
            {
                go = Ui.Image(name, parent).gameObject;
                slot = go.AddComponent<SpellCharDisplay>();
            }
            slot.Character = handle;
            slot.spellNumber = number;
            slot.NameText = Ui.Text("NameText", go);
            slot.DiscriptionText = Ui.Text("DiscriptionText", go);
            slot.StatText = Ui.Text("StatText", go);
            slot.boarder = Ui.Obj("boarder", go);
            return go;
        }

        // HelpMenu: the tutorial and hint messages; the player closes it.
        private static HelpMenu Help(GameObject canvas)
        {
            var help = Ui.Add<HelpMenu>("HelpMenu", canvas, active: false);
            help.MessageText = Ui.Text("MessageText", help.gameObject);
            Ui.Button("HelpOkButton", help.gameObject, Hide(help.gameObject));
            return help;
        }

        // PopUpNotification: a two-line banner that grows, waits and hides by itself.
        private static PopUpNotification PopUp(GameObject canvas)
        {
            var pop = Ui.Add<PopUpNotification>("PopUpNotification", canvas, active: false);
            pop.Line1Text = Ui.Text("Line1Text", pop.gameObject);
            pop.Line2Text = Ui.Text("Line2Text", pop.gameObject);
            pop.Line1RectTransform = pop.Line1Text.GetComponent<RectTransform>();
            pop.Line2RectTransform = pop.Line2Text.GetComponent<RectTransform>();
            return pop;
        }

        // ObjectiveOverlay: the short objective-progress banner (GameEvents).
        private static ObjectiveOverlay Objective(GameObject canvas)
        {
            var overlay = Ui.Add<ObjectiveOverlay>("ObjectiveOverlay", canvas);
            // The overlay object stays active so its script keeps running; only its Panel starts
            // hidden.
            overlay.PanelGameObject = Ui.Obj("Panel", overlay.gameObject, active: false);
            overlay.MessageText = Ui.Text("MessageText", overlay.PanelGameObject);
            return overlay;
        }

        // The fight panel (scene 2), opened by a dungeon room with enemies after the "Fight!" banner.
        // Manager.CombatLogic is CombatLogicOld (the full rules, one enemy): the stamina sliders, the
        // attack values and damage texts.
        private static CombatLogicOld Combat(GameObject canvas, Manager manager)
        {
            var combat = Ui.Add<CombatLogicOld>("CombatPanel", canvas, active: false);
            GameObject go = combat.gameObject;
            combat.Manager = manager;
            combat.Notification = manager.PopUpNotification;
            combat.YourHealthText = Ui.Text("YourHealthText", go);
            combat.EnemyHealthText = Ui.Text("EnemyHealthText", go);
            combat.YourSlider = Stamina("YourSlider", go);
            combat.EnemySlider = Stamina("EnemySlider", go);
            combat.YourAttackGameObject = Ui.Obj("YourAttackGameObject", go, active: false);
            combat.YourAttack = Ui.Text("YourAttack", combat.YourAttackGameObject);
            combat.EnemyAttackGameObject = Ui.Obj("EnemyAttackGameObject", go, active: false);
            combat.EnemyAttack = Ui.Text("EnemyAttack", combat.EnemyAttackGameObject);
            combat.yourDamage = Ui.Text("yourDamage", go);
            // The damage texts start hidden and are shown by the combat script.
            combat.yourDamage.gameObject.SetActive(false);
            combat.EnemyDamage = Ui.Text("EnemyDamage", go);
            combat.EnemyDamage.gameObject.SetActive(false);
            Ui.Button("AttackButton", go, combat.Attack);
            Ui.Button("DefendButton", go, combat.Defend);
            return combat;
        }

        // A stamina slider with its "value/max" label.
        private static Slider Stamina(string name, GameObject parent)
        {
            Slider slider = Ui.Slider(name, parent);
            // maxValue is set before value, because a Slider clamps value to its range. With the
            // default max of 1, setting value to 10 first would give 1.
            slider.maxValue = 10f;
            slider.value = 10f;
            var label = slider.gameObject.AddComponent<EnergyBarLable>();
            label.slider = slider;
            label.text = Ui.Text("Text", slider.gameObject);
            return slider;
        }

        // The dungeon event panel (scene 2), shown by a trap room.
        private static DungeonEventPannle DungeonEvent(GameObject canvas, Manager manager)
        {
            var panel = Ui.Add<DungeonEventPannle>("EventPanel", canvas, active: false);
            GameObject go = panel.gameObject;
            panel.Manager = manager;
            panel.MainDescriptionText = Ui.Text("MainDescriptionText", go);
            // In this wiring, each option button only hides the panel.
            panel.Option1Text = Ui.Text("Option1Text", Ui.Button("Option1Button", go, Hide(go)).gameObject);
            panel.Option2Text = Ui.Text("Option2Text", Ui.Button("Option2Button", go, Hide(go)).gameObject);
            return panel;
        }
    }
}
