// The prefab assets, as the Unity project holds them: the panels that Resources.Load names,
// their row prefabs, and the village's scene-level prefabs (apprentices, markers, enemies) that the game scene wires by field.
// Each holds the handler its script asks for, with every field the handler reads filled.
// Buttons are wired by ClickCall, the stand-in for the editor's persistent onClick calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.UILogic.Base;
using Assets.UILogic.Quest;
using Assets.UILogic.RaidSpells;
using Assets.UILogic.Skill;

namespace Host
{
    // A persistent call, as the editor stores on a Button's onClick (or a Slider's onValueChanged,
    // an InputField's onEndEdit): the target and the method's name, kept in fields so that
    // Instantiate remaps a target inside the prefab to the clone's. Awake adds the listener, so
    // the Button (Slider, InputField) must be on the object first. Several on one object run in
    // the order they were added. The method is found by name (private ones too) and takes
    // nothing, Arg (HasArg: converted to the parameter's type, bool is Arg != 0), the control's
    // value, or its parameter's default.
    public class ClickCall : MonoBehaviour
    {
        /// <summary>
        /// When both Target and TargetObject are set, Target is the one called; TargetObject is
        /// used only when Target is null or destroyed.
        /// </summary>
        public Component Target;
        public GameObject TargetObject;
        public string Method;
        /// <summary>
        /// Read only when HasArg is true; otherwise it stays 0 and is ignored.
        /// </summary>
        public int Arg;
        public bool HasArg;

        /// <summary>
        /// Only the first of Button, Slider or InputField found gets the listener, so an object
        /// holding a Button never also reacts to a Slider or InputField on it.
        /// </summary>
        public void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                // A Button passes no value, so a parameterless overload is preferred unless HasArg
                // is set.
                button.onClick.AddListener(() => Call(null));
                return;
            }
            Slider slider = GetComponent<Slider>();
            if (slider != null)
            {
                // The Slider's float value is passed, so a one-parameter overload is preferred.
                slider.onValueChanged.AddListener(v => Call(v));
                return;
            }
            InputField field = GetComponent<InputField>();
            if (field != null)
            {
                // The field's text is passed as a string when editing ends, not on every
                // keystroke.
                field.onEndEdit.AddListener(v => Call(v));
            }
        }

        public void Call(object value)
        {
            // Unity's overloaded != treats a destroyed component or object as null, so a call
            // whose target has gone does nothing.
            object target = Target != null ? (object)Target : TargetObject != null ? TargetObject : null;
            if (target == null)
            {
                return;
            }
            // HasArg or a control's value asks for the one-parameter overload; a bare Button click
            // asks for the parameterless one.
            bool wantsArg = HasArg || value != null;
            MethodInfo pick = null;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                int n = m.GetParameters().Length;
                // The first name match with at most one parameter is kept, and a later one
                // replaces it only if its parameter count is the wanted one. If none has the
                // wanted count, the first match is called anyway: a one-parameter method then gets
                // its type's default, and a parameterless one drops the value.
                if (m.Name == Method && n <= 1 && (pick == null || n == (wantsArg ? 1 : 0)))
                {
                    pick = m;
                }
            }
            if (pick == null)
            {
                // Methods that exist only with two or more parameters get past the name check in
                // Prefabs.Call and fail here, at the tap.
                throw new MissingMethodException(target.GetType().Name, Method);
            }
            ParameterInfo[] ps = pick.GetParameters();
            // Arg wins over the control's value, so a Slider's ClickCall with HasArg always passes
            // Arg.
            object[] args = ps.Length == 0 ? null : new[] { Convert(HasArg ? Arg : value, ps[0].ParameterType) };
            try
            {
                pick.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the handler's own exception with its original stack, so callers see its
                // type and message rather than TargetInvocationException.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static object Convert(object v, Type t)
        {
            if (v == null)
            {
                // Missing values become the parameter's default: 0, false, or null for reference
                // types.
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t.IsInstanceOfType(v))
            {
                return v;
            }
            if (t.IsEnum)
            {
                // Enum parameters take Arg as their underlying number; ToInt32 rounds a Slider's
                // float first.
                return Enum.ToObject(t, System.Convert.ToInt32(v, CultureInfo.InvariantCulture));
            }
            if (t == typeof(bool))
            {
                // ToInt32 rounds to even before the test: 0.4 and 0.5 give false, 0.6 and 1 give
                // true. SetActive with Arg 0 hides, with 1 shows.
                return System.Convert.ToInt32(v, CultureInfo.InvariantCulture) != 0;
            }
            // Invariant culture, so "1.5" typed into an InputField converts the same on every
            // machine. Text that doesn't parse throws FormatException.
            return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }

    public static class Prefabs
    {
        /// <summary>
        /// Scene-level prefabs only. The panels go to Resources.Register instead and are not
        /// reachable through Get.
        /// </summary>
        private static readonly Dictionary<string, GameObject> Scene = new Dictionary<string, GameObject>();

        // Builds every prefab and registers the panels under the names the scripts load.
        public static void RegisterAll()
        {
            // Cleared first, so a rebuild after Engine.Reset doesn't keep entries whose objects
            // were destroyed.
            Scene.Clear();
            Engine.Build(() =>
            {
                Register("BuildPanel", BuildPanel());
                Register("RemovePanel", RemovePanel());
                Register("LevelUp", LevelUp());
                Register("DailyReward", DailyReward());
                Register("SalesPitch", SalesPitch());
                Register("MissionPanel", MissionPanel());
                Register("StatisticsPanel", StatisticsPanel());
                Register("ObjectivePanel", ObjectivePanel());
                Register("SkillMenu", SkillMenu());
                Register("CharacterPanel", CharacterPanel());
                Register("Chest_And_Items", ChestAndItems());
                Register("SellItemPanel", SellItemPanel());
                Register("QuestPanel", QuestPanel());
                Register("RaidReward", RaidReward());
                Register("Danger", Danger());
                Register("IAP_Panel", IapPanel());

                // One armour and one weapon template, shared by all five apprentices.
                GameObject armor = SpriteSkin("BaseArmor");
                GameObject weapon = SpriteSkin("BaseWeapon");
                // Builds Apprentice0 to Apprentice4. The index is also the character's
                // baseCharcter and selects its art.
                for (int i = 0; i < 5; i++)
                {
                    Scene["Apprentice" + i] = Apprentice(i, armor, weapon);
                }
                Scene["SelectBuild"] = Marker("SelectBuild");
                Scene["SelectPub"] = Marker("SelectPub");
                Scene["SelectRecruitment"] = Marker("SelectRecruitment");
                Scene["SelectFood"] = Marker("SelectFood");
                Scene["SelectWorkshop"] = Marker("SelectWorkshop");
                Scene["SelectPotion"] = Marker("SelectPotion");
                Scene["SelectRenown"] = Marker("SelectRenown");
                Scene["SelectObject"] = Marker("SelectObject");
                Scene["SelectChar"] = Marker("SelectChar");
                Scene["CharacterSiloet"] = Marker("CharacterSiloet");
                // Stored inactive, unlike the other markers.
                Scene["CharacterSiloet"].SetActive(false);
                Scene["LevelUpFx"] = Marker("LevelUpFx");
                Scene["QuestEnemy"] = QuestEnemy();
                Scene["RaidEnemy"] = RaidEnemy();
                // The equip variant of the item row, with one equip button. The warehouse uses the
                // sell / deconstruct variant.
                Scene["EquipmentRow"] = ItemRow("EquipmentRow", true);
            });
        }

        // A scene-level prefab asset by name (see RegisterAll), or null.
        public static GameObject Get(string name)
        {
            GameObject any;
            // "SelectBuild" is the sentinel for the whole table. If it is missing or destroyed,
            // everything is rebuilt, so it must stay among the entries RegisterAll adds.
            if (!Scene.TryGetValue("SelectBuild", out any) || any == null)
            {
                RegisterAll(); // not built yet, or dropped by Engine.Reset
            }
            GameObject go;
            // After any rebuild, names RegisterAll doesn't add give null.
            return Scene.TryGetValue(name, out go) ? go : null;
        }

        private static void Register(string name, GameObject asset)
        {
            Resources.Register(name, asset);
        }

        // ---- builders ----

        // A panel's root: a prefab asset, tagged "Menu" when SelectionUtility.clearMenus closes it,
        // with DestroyIfInactive when closing (SetActive(false)) ends it.
        private static GameObject Panel(string name, bool menu, bool destroyIfInactive = true)
        {
            GameObject go = Engine.Asset(name);
            if (menu)
            {
                go.tag = "Menu";
            }
            if (destroyIfInactive)
            {
                AddGame(go, "Assets.UILogic.Base.DestroyIfInactive");
            }
            return go;
        }

        // A component of the game's own internal classes (SalesPitch, IAP, CrateGot, ...).
        private static Component AddGame(GameObject go, string typeName)
        {
            // The `true` makes a misspelt type name throw TypeLoadException while building, not
            // later. Only the assembly that holds Manager is searched.
            return go.AddComponent(typeof(Manager).Assembly.GetType(typeName, true));
        }

        // Checked here, so a misspelt method fails at start rather than at the tap.
        private static ClickCall Call(GameObject on, UnityEngine.Object target, string method, int? arg = null)
        {
            // The search uses the same flags as ClickCall (instance, public and non-public), but
            // only the name is checked here, not the parameter count.
            if (!Array.Exists(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == method))
            {
                throw new MissingMethodException(target.GetType().Name, method);
            }
            var c = on.AddComponent<ClickCall>();
            // A GameObject can't be a Component, so it goes in TargetObject. Any other
            // non-Component Object fails the cast below.
            if (target is GameObject)
            {
                c.TargetObject = (GameObject)target;
            }
            else
            {
                c.Target = (Component)target;
            }
            c.Method = method;
            c.HasArg = arg.HasValue;
            c.Arg = arg ?? 0;
            return c;
        }

        // A Button whose onClick calls target.method([arg]).
        private static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, int? arg = null, string label = null)
        {
            Button b = Ui.Button(name, parent, null, label);
            // Ui.Button makes the Button before the ClickCall is added, which ClickCall.Awake
            // needs to find it.
            Call(b.gameObject, target, method, arg);
            return b;
        }

        // A button that closes (deactivates) the panel.
        private static Button Close(GameObject parent, GameObject panel, string name)
        {
            // Arg 0 converts to SetActive(false). Panels built with DestroyIfInactive then end.
            return Btn(name, parent, panel, "SetActive", 0);
        }

        private static Sprite Art(string name)
        {
            return Resources.Load<Sprite>("UI/" + name);
        }

        private static Image Img(string name, GameObject parent, string art)
        {
            Image i = Ui.Image(name, parent);
            i.sprite = Art(art);
            return i;
        }

        // ---- the panels Resources.Load names ----

        // BuildPanel: AddBuildButtons in a child; one BuildButtonDetails row per room.
        private static GameObject BuildPanel()
        {
            GameObject root = Panel("BuildPanel", true);
            Ui.Text("TitleText", root, "Build");
            var list = Ui.Add<AddBuildButtons>("BuildList", root);
            GameObject content = Ui.Obj("Content", list.gameObject);
            list.ContentGameObject = content;
            // A row template. Only BuildButton is kept in a field; the craft button reaches the
            // row only through its ClickCall.
            list.BuildButtonGameObject = BuildRow();
            Close(root, root, "CloseBuildButton");
            return root;
        }

        private static GameObject BuildRow()
        {
            GameObject row = Engine.Asset("BuildRow");
            row.AddComponent<Image>();
            var d = row.AddComponent<BuildButtonDetails>();
            d.NameText = Ui.Text("NameText", row);
            d.DescriptionText = Ui.Text("DescriptionText", row);
            d.CostText = Ui.Text("CostText", row);
            d.DeckText = Ui.Text("DeckText", row);
            d.RoomImage = Ui.Image("RoomImage", row);
            d.LockedGameObject = Ui.Obj("Locked", row);
            Ui.Text("LockedText", d.LockedGameObject, "Locked");
            d.BuildButton = Btn("BuildRoomButton", row, d, "build");
            Btn("CraftRoomButton", row, d, "craft");
            return row;
        }

        // RemovePanel: asks before Manager.removeRoom on the selected room.
        private static GameObject RemovePanel()
        {
            GameObject root = Panel("RemovePanel", true);
            var h = root.AddComponent<Assets.UILogic.Base.RemovePanel>();
            Ui.Text("MessageText", root, "Remove this room? Half its cost comes back.");
            Button remove = Btn("ConfirmRemoveButton", root, h, "Remove");
            // A second ClickCall on the same button, added after the first, so Remove runs before
            // the panel hides.
            Call(remove.gameObject, root, "SetActive", 0);
            Close(root, root, "CancelRemoveButton");
            return root;
        }

        // LevelUp: the guild level-up popup; RoomGameObject shows the room the level unlocks.
        private static GameObject LevelUp()
        {
            // Not tagged "Menu", so SelectionUtility.clearMenus leaves it open.
            GameObject root = Panel("LevelUp", false);
            var h = root.AddComponent<LevelUpPanel>();
            h.LevelText = Ui.Text("LevelText", root);
            h.GoldText = Ui.Text("GoldText", root);
            h.GemText = Ui.Text("GemText", root);
            h.RoomGameObject = Ui.Obj("NewRoom", root);
            Ui.Text("NewRoomText", h.RoomGameObject, "New room unlocked!");
            h.RoomImage = Ui.Image("RoomImage", h.RoomGameObject);
            Close(root, root, "LevelUpOkButton");
            return root;
        }

        // DailyReward: OpenWithPop and DailyRewardMap; Manager writes RewardText (the gold is already paid).
        private static GameObject DailyReward()
        {
            GameObject root = Panel("DailyReward", false);
            root.AddComponent<OpenWithPop>();
            var h = root.AddComponent<DailyRewardMap>();
            Ui.Text("TitleText", root, "Daily reward");
            h.RewardText = Ui.Text("RewardText", root);
            Close(root, root, "CollectDailyButton");
            return root;
        }

        // SalesPitch: OpenWithPop and SalesPitch; the shop button opens the IAP panel.
        private static GameObject SalesPitch()
        {
            GameObject root = Panel("SalesPitch", false);
            root.AddComponent<OpenWithPop>();
            Component h = AddGame(root, "Assets.UILogic.Base.SalesPitch");
            Ui.Text("MessageText", root, "Chests of treasure await in the shop!");
            Button shop = Btn("OpenShopButton", root, h, "openIAP");
            // Added after the openIAP call, so the shop opens before this panel hides.
            Call(shop.gameObject, root, "SetActive", 0);
            Close(root, root, "ClosePitchButton");
            return root;
        }

        // MissionPanel: Manager sets Manager and MissionMaster, then Open().
        private static GameObject MissionPanel()
        {
            GameObject root = Panel("MissionPanel", true);
            var h = root.AddComponent<Assets.UILogic.Base.MissionPanel>();
            h.NameText = Ui.Text("NameText", root);
            h.DescriptionText = Ui.Text("DescriptionText", root);
            h.TasksText = Ui.Text("TasksText", root);
            h.RenownText = Ui.Text("RenownText", root);
            h.GoldText = Ui.Text("GoldText", root);
            h.GemText = Ui.Text("GemText", root);
            h.ButtonGameObject = Btn("CollectMissionButton", root, h, "Collect").gameObject;
            // The method name must match the handler's spelling exactly, since ClickCall finds it
            // by name.
            h.AbandonGameObject = Btn("AbandonMissionButton", root, h, "Abbandon").gameObject;
            Btn("ToObjectivesButton", root, h, "OpenObjectives");
            Close(root, root, "CloseMissionButton");
            return root;
        }

        // StatisticsPanel: the guild's stats; the name field (shown by ChangeNameButton) submits on end of edit.
        private static GameObject StatisticsPanel()
        {
            GameObject root = Panel("StatisticsPanel", true);
            var h = root.AddComponent<StatisticsHandle>();
            h.GuildNameText = Ui.Text("GuildNameText", root);
            h.GuildsRankText = Ui.Text("GuildsRankText", root);
            h.MembersText = Ui.Text("MembersText", root);
            h.RenownText = Ui.Text("RenownText", root);
            h.RenownNeededText = Ui.Text("RenownNeededText", root);
            h.RenownSlider = Ui.Slider("RenownSlider", root);
            h.HappynessText = Ui.Text("HappynessText", root);
            h.ApplesText = Ui.Text("ApplesText", root);
            h.ChickenText = Ui.Text("ChickenText", root);
            h.VegText = Ui.Text("VegText", root);
            h.RubbishText = Ui.Text("RubbishText", root);
            h.RatsText = Ui.Text("RatsText", root);
            h.SicknessText = Ui.Text("SicknessText", root);
            h.ChangeNameInputField = Ui.Add<InputField>("ChangeNameInputField", root);
            // No Arg, so submitName receives the field's text if it takes a parameter, and is
            // called bare if it takes none.
            Call(h.ChangeNameInputField.gameObject, h, "submitName");
            // Arg 1 converts to SetActive(true), showing the name field.
            Btn("ChangeNameButton", root, h.ChangeNameInputField.gameObject, "SetActive", 1);
            Close(root, root, "CloseStatisticsButton");
            return root;
        }

        // ObjectivePanel: three ObjectiveDetailsHandles, filled by openList from GameSave.objectives[0..2].
        private static GameObject ObjectivePanel()
        {
            GameObject root = Panel("ObjectivePanel", true);
            var h = root.AddComponent<ObjectiveListHandler>();
            h.GoldImage = Art("Gold");
            h.ChestImage = Art("Chest");
            // Exactly three handles, one per objective slot.
            h.ObjectiveHandles = new ObjectiveDetailsHandle[3];
            for (int i = 0; i < 3; i++)
            {
                var o = Ui.Add<ObjectiveDetailsHandle>("Objective" + (i + 1), root);
                o.NameText = Ui.Text("NameText", o.gameObject);
                o.DescriptionText = Ui.Text("DescriptionText", o.gameObject);
                o.Slider = Ui.Slider("Slider", o.gameObject);
                o.RewardText = Ui.Text("RewardText", o.gameObject);
                o.RewardImage = Ui.Image("RewardImage", o.gameObject);
                h.ObjectiveHandles[i] = o;
            }
            Btn("ToMissionsButton", root, h, "OpenMissions");
            Close(root, root, "CloseObjectivesButton");
            return root;
        }

        // SkillMenu: one SkillDetails row per skill that can be unlocked now.
        private static GameObject SkillMenu()
        {
            GameObject root = Panel("SkillMenu", true);
            var h = root.AddComponent<SkillMenuHandeler>();
            h.SkillText = Ui.Text("SkillText", root);
            h.ContentsGameObject = Ui.Obj("Contents", root);
            h.SkillDetailsGameObject = SkillRow();
            Close(root, root, "CloseSkillsButton");
            return root;
        }

        private static GameObject SkillRow()
        {
            GameObject row = Engine.Asset("SkillRow");
            var d = row.AddComponent<SkillDetails>();
            d.TitelText = Ui.Text("TitelText", row);
            d.DescriptionText = Ui.Text("DescriptionText", row);
            d.UnlockCostText = Ui.Text("UnlockCostText", row);
            d.GemText = Ui.Text("GemText", row);
            d.GoldText = Ui.Text("GoldText", row);
            d.AbillityText = Ui.Text("AbillityText", row);
            d.ImageSprite = Ui.Image("ImageSprite", row);
            Btn("UnlockSkillButton", row, d, "unlock");
            return row;
        }

        // CharacterPanel: CharacterListHandle on an inactive child (OpenPanleBase builds only when
        // inactive, and hides the list when it is active); one CharacterPanelMap row per apprentice.
        private static GameObject CharacterPanel()
        {
            // The root gets neither the tag nor DestroyIfInactive. The list child carries them, so
            // closing the list ends only the list.
            GameObject root = Panel("CharacterPanel", false, false);
            var h = Ui.Add<CharacterListHandle>("CharacterList", root, "Menu", false);
            AddGame(h.gameObject, "Assets.UILogic.Base.DestroyIfInactive");
            Ui.Text("NameHeader", h.gameObject, "Name");
            h.LevelText = Ui.Text("LevelText", h.gameObject);
            h.CountText = Ui.Text("CountText", h.gameObject);
            h.ContenTransform = Ui.Obj("Content", h.gameObject).transform;
            h.CharacterPanel = CharacterRow();
            // Deactivates the list child, not the root.
            Close(h.gameObject, h.gameObject, "CloseCharacterListButton");
            return root;
        }

        private static GameObject CharacterRow()
        {
            GameObject row = Engine.Asset("CharacterRow");
            row.AddComponent<Image>();
            // The Button is added before the ClickCall at the end, so Awake finds it and a tap on
            // the whole row calls find.
            row.AddComponent<Button>();
            var m = row.AddComponent<CharacterPanelMap>();
            m.NameText = Ui.Text("NameText", row);
            m.LevelText = Ui.Text("LevelText", row);
            m.GuildRankText = Ui.Text("GuildRankText", row);
            m.RoomText = Ui.Text("RoomText", row);
            m.ArmorAndWeaponText = Ui.Text("ArmorAndWeaponText", row);
            Call(row, m, "find");
            return row;
        }

        // Chest_And_Items: the warehouse; its loader lists the stored items, the buttons open chests
        // (or the shop when there is none of that kind) and buy potions.
        private static GameObject ChestAndItems()
        {
            GameObject root = Panel("Chest_And_Items", true);
            var h = root.AddComponent<WarehouseMenuManager>();
            h.CountText = Ui.Text("CountText", root);
            h.PotionText = Ui.Text("PotionText", root);
            h.CopperText = Ui.Text("CopperText", root);
            h.SilverText = Ui.Text("SilverText", root);
            h.GoldText = Ui.Text("GoldText", root);
            h.PlatinumText = Ui.Text("PlatinumText", root);
            Btn("OpenChestButton1", root, h, "openCopperChest", null, "Open copper chest");
            Btn("OpenChestButton2", root, h, "openSilverChest", null, "Open silver chest");
            Btn("OpenChestButton3", root, h, "openGoldChest", null, "Open gold chest");
            Btn("OpenChestButton4", root, h, "openPlatinumChest", null, "Open platinum chest");
            Btn("BuyPotionButton", root, h, "buyPotions", null, "Buy potion (100 gold)");
            // The warehouse variant of the item row, with sell and deconstruct buttons.
            h.loader = Loader("Items", root, ItemRow("ItemRow", false));
            Close(root, root, "CloseWarehouseButton");
            return root;
        }

        // An EquipmentOptionsLoader: its object holds only the rows (ClearContent destroys every child).
        private static EquipmentOptionsLoader Loader(string name, GameObject parent, GameObject row)
        {
            var l = Ui.Add<EquipmentOptionsLoader>(name, parent);
            l.ButtonGameObject = row;
            l.WeaponSprite = Art("Weapon");
            l.ArmorSprite = Art("Armor");
            l.MiscSprite = Art("Misc");
            return l;
        }

        // An EquipmentButton row: equip (a character's loader) or sell / deconstruct (the warehouse).
        private static GameObject ItemRow(string name, bool equip)
        {
            GameObject row = Engine.Asset(name);
            var b = row.AddComponent<EquipmentButton>();
            b.HeaderImage = Ui.Image("Header", row);
            b.Name = Ui.Text("Name", b.HeaderImage.gameObject);
            b.Icon = Ui.Image("Icon", row);
            b.description = Ui.Text("Description", row);
            b.stats = Ui.Text("Stats", row);
            b.RarityText = Ui.Text("RarityText", row);
            b.HeaderAmmountImage = Ui.Image("Amount", row);
            b.AmountText = Ui.Text("AmountText", b.HeaderAmmountImage.gameObject);
            if (equip)
            {
                Btn("EquipItemButton", row, b, "equip");
            }
            else
            {
                Btn("SellItemButton", row, b, "sell");
                Btn("DeconstructItemButton", row, b, "deconstruct");
            }
            return row;
        }

        // SellItemPanel: the sell / deconstruct question; made inactive by the warehouse and
        // destroyed with it, so no DestroyIfInactive.
        private static GameObject SellItemPanel()
        {
            GameObject root = Panel("SellItemPanel", false, false);
            var h = root.AddComponent<SellAndDeconstructPanel>();
            h.MessageText = Ui.Text("MessageText", root);
            Btn("ConfirmSellButton", root, h, "Sell");
            Close(root, root, "CancelSellButton");
            return root;
        }

        private static GameObject QuestPanel()
        {
            GameObject root = Panel("QuestPanel", true);
            root.AddComponent<QuestMenuHandel>();
            Ui.Text("MessageText", root, "Send an apprentice into the dungeon from the quest hub.");
            Close(root, root, "CloseQuestButton");
            return root;
        }

        private static GameObject RaidReward()
        {
            GameObject root = Panel("RaidReward", true);
            var h = root.AddComponent<RaidRewardHandel>();
            h.EnemyCountText = Ui.Text("EnemyCountText", root);
            h.RaidRewardText = Ui.Text("RaidRewardText", root);
            Close(root, root, "CloseRaidRewardButton");
            return root;
        }

        // Danger: the raid's spell bar. Each spell button sets the spell that the next tap on a
        // room casts (RoomInputHandle -> RaidSpellManager.Run); grey-outs show when energy is short.
        private static GameObject Danger()
        {
            GameObject root = Panel("Danger", false, false);
            var h = root.AddComponent<RaidSpellManager>();
            Ui.Text("DangerText", root, "Raid!");
            h.EnergySlider = Ui.Add<UIProgressBar>("EnergyBar", root);
            h.FireballGameObject = Spell("Fireball", 2, 100);
            h.IceGameObject = Spell("Ice", 3, 150);
            h.LightGameObject = Spell("Light", 4, 300);
            string[] names = { "FireballButton", "IceButton", "LightButton" };
            var buttons = new Button[3];
            var greys = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Passes 1, 2 and 3, which ClickCall converts to setState's parameter type. These
                // are the same values ButtonInUse.Action gets below, so each InUse mark belongs to
                // its own button's spell.
                buttons[i] = Btn(names[i], root, h, "setState", i + 1);
                // GreyOut and InUse are children of the button, so they show and hide with it.
                greys[i] = Img("GreyOut", buttons[i].gameObject, "GreyOut").gameObject;
                var inUse = Img("InUse", buttons[i].gameObject, "InUse").gameObject.AddComponent<ButtonInUse>();
                inUse.Action = (RaidSpellManager.RaidSpellAction)(i + 1);
                inUse.SpellManager = h;
            }
            h.Spell1Button = buttons[0];
            h.Spell2Button = buttons[1];
            h.Spell3Button = buttons[2];
            h.Spell1GreyOutGameObject = greys[0];
            h.Spell2GreyOutGameObject = greys[1];
            h.Spell3GreyOutGameObject = greys[2];
            return root;
        }

        // A raid spell: a ParticleSystem and a Fireball that hurts the enemies in range on Start.
        private static GameObject Spell(string name, int range, int damage)
        {
            GameObject go = Engine.Asset(name);
            go.AddComponent<ParticleSystem>();
            var f = go.AddComponent<Fireball>();
            f.range = range;
            f.damage = damage;
            return go;
        }

        // IAP_Panel: the shop. Each buy button is Unity IAP's codeless IAPButton for its product; a paid
        // purchase reaches IAP.Fulfill, as the editor wires it. The store stand-in answers unpaid, so
        // nothing is granted. CrateGot removes the crate offer once the crate is owned.
        private static GameObject IapPanel()
        {
            GameObject root = Panel("IAP_Panel", false);
            // Looked up by name; every buy button's purchase is bound to this one component.
            Component iap = AddGame(root, "Assets.GameLogic.Webservices.IAP");
            Ui.Text("TitleText", root, "Shop");
            string[] products = { "5c3s2g", "5s3g1p", "5g5p", "10g", "10p", "25g", "25p", "50g", "50p", "75g", "75p", "100g", "100p", "150g125p" };
            foreach (string p in products)
            {
                // Each product's button is named "Buy" plus its product suffix.
                Buy("Buy" + p, root, iap, p);
            }
            Button crate = Buy("BuyCrate", root, iap, "crate", "Unlimited storage crate");
            // CrateGot sits on the crate button itself.
            AddGame(crate.gameObject, "Assets.GameLogic.Webservices.CrateGot");
            Close(root, root, "CloseShopButton");
            return root;
        }

        private static Button Buy(string name, GameObject parent, Component iap, string product, string label = null)
        {
            Button b = Ui.Button(name, parent, null, label);
            var store = b.gameObject.AddComponent<IAPButton>();
            store.productId = "com.example.guildsofeleridan." + product;
            // Binds to iap's Fulfill at build time. If iap has no Fulfill that fits
            // UnityAction<Product>, this throws ArgumentException while building.
            store.onPurchaseComplete.AddListener((UnityAction<Product>)Delegate.CreateDelegate(typeof(UnityAction<Product>), iap, "Fulfill"));
            return b;
        }

        // ---- scene-level prefabs (Get) ----

        // An apprentice: Character, CharacterInputHandle and an Animator ("walkDir"). "Body" is what
        // a drag drops onto (CharacterInputHandle reads its parent's Character); "LevelUpIcon" shows
        // when a level is ready; "Health" holds the combat HealthSlider.
        private static GameObject Apprentice(int i, GameObject armor, GameObject weapon)
        {
            GameObject root = Engine.Asset("Apprentice" + i);
            var c = root.AddComponent<Character>();
            AddGame(root, "Assets.UILogic.InputHandler.CharacterInputHandle");
            root.AddComponent<Animator>();
            c.baseCharcter = i;
            c.ImagePath = "Characters\\Apprentice" + i;
            // Empty Equipment in every slot rather than null.
            c.Weapons = new Equipment();
            c.Armor = new Equipment();
            c.MiscItem = new Equipment();
            c.BaseArmorGameObject = armor;
            c.BaseWeaponGameObject = weapon;
            GameObject body = Img("Body", root, "Apprentice" + i).gameObject;
            body.AddComponent<SpriteRenderer>();
            c.LevelupGameObject = Img("LevelUpIcon", root, "LevelUp").gameObject;
            // Hidden until a level is ready.
            c.LevelupGameObject.SetActive(false);
            c.Health = Ui.Obj("Health", root, null, false);
            c.HealthSlider = Ui.Slider("HealthSlider", c.Health);
            // "SpeechBubble": what the apprentice says while the camera is zoomed in; hidden until it speaks.
            var bubble = Ui.Add<SpeechBubble>("SpeechBubble", root);
            bubble.image = bubble.gameObject.AddComponent<Image>();
            bubble.image.enabled = false;
            bubble.Text = Ui.Text("SpeechText", bubble.gameObject);
            bubble.Text.gameObject.SetActive(false);
            return root;
        }

        // The armour / weapon template that Character.SwapEquipment instantiates and skins.
        private static GameObject SpriteSkin(string name)
        {
            GameObject go = Engine.Asset(name);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<SpriteSkinRPC>();
            return go;
        }

        // A marker or effect: an image the code instantiates (and names / tags) where it is needed.
        private static GameObject Marker(string name)
        {
            GameObject go = Engine.Asset(name);
            // The sprite under "UI/" with the marker's own name. It is null if no such sprite is
            // loaded.
            go.AddComponent<Image>().sprite = Art(name);
            return go;
        }

        // A dungeon foe for MapCreation.QuestEnemyGameObject; CombatLogic reads its numbers.
        private static GameObject QuestEnemy()
        {
            GameObject go = Marker("QuestEnemy");
            var e = go.AddComponent<Assets.GameLogic.Enemy.QuestEnemy>();
            e.name = "Goblin";
            e.health = 100;
            e.maxHealth = 100;
            e.strength = 10;
            return go;
        }

        // A raider for Raid.EnemyGameObjects: Enemy, Animator, its health bar and FX.
        private static GameObject RaidEnemy()
        {
            GameObject root = Marker("RaidEnemy");
            root.AddComponent<Animator>();
            var e = root.AddComponent<Enemy>();
            e._health = 100;
            e._startHealth = 100;
            e._attack = 5;
            e._expForKill = 20;
            e._isMoveing = true;
            e.Health = Ui.Obj("Health", root);
            e.HealthSlider = Ui.Slider("HealthSlider", e.Health, 1f);
            e._deathFx = Marker("DeathFx");
            e._attackFx = Marker("AttackFx");
            // Kept inactive until used.
            e._attackFx.SetActive(false);
            return root;
        }
    }
}
