// Scenes 1 (the village, SceenType.MainGame) and 2 (the quest dungeon, SceenType.Quest), wired as the
// Unity editor would: the Manager object, the camera, the HUD and the
// panels that live in the scene. The panels are in GameScenePanels.cs.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.UILogic.PromoCode;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// Scene 1 builds the village. Any other number builds the quest dungeon, so only 1 and 2
        /// are meaningful here.
        /// </summary>
        public static void Build(int scene)
        {
            bool village = scene == 1;

            // The camera: Manager.camera, with CamControl (follow) and Zoom (pinch).
            GameObject eye = Ui.Obj("Main Camera", tag: "MainCamera");
            // The camera sits at z -10, in front of sprites drawn at z 0. Orthographic size 7 is
            // half the view height, so the view shows 14 world units top to bottom.
            eye.transform.position = new Vector3(-37f, -24f, -10f);
            Camera camera = eye.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 7f;
            CamControl camControl = eye.AddComponent<CamControl>();
            AddInternal(eye, "Assets.UILogic.Base.Zoom");

            // MapCreation puts the tiles "x,y" under this.
            GameObject map = Ui.Obj("Map");
            map.AddComponent<Canvas>();

            // The UI root: Manager.uiCanves, where the Resources panels are opened.
            GameObject canvas = Ui.Obj("Canvas");
            canvas.AddComponent<Canvas>();

            GameObject managerObject = Ui.Obj("Manager", tag: "Manager");
            var manager = managerObject.AddComponent<Manager>();
            var mapCreation = managerObject.AddComponent<MapCreation>();
            var save = managerObject.AddComponent<SaveManager>();
            // Manager switches its village or dungeon behaviour on this, so it must agree with the
            // village flag used for the rest of the build.
            manager.SceenType = village ? SceenType.MainGame : SceenType.Quest;
            manager.uiCanves = canvas;
            manager.camera = camera;
            manager.CamControl = camControl;
            manager.saveManager = save;
            mapCreation.SaveManager = save;
            mapCreation.canvas = map;

            // The sounds the rooms and the level-up tap play.
            manager.AudioSource = managerObject.AddComponent<AudioSource>();
            manager.CoinCollection = Clip("CoinCollection");
            manager.FoodCollection = Clip("FoodCollection");
            manager.TresureCollectionAudioClip = Clip("TresureCollection");
            manager.CharcterLevelUpAudioClip = Clip("CharcterLevelUp");

            // Prefab assets: the highlights, the apprentices and the level-up effect.
            manager.SelectBuildGameObject = Prefabs.Get("SelectBuild");
            manager.SelectCollectionPubGameObject = Prefabs.Get("SelectPub");
            manager.SelectCollectionRecruitmentGameObject = Prefabs.Get("SelectRecruitment");
            manager.SelectCollectionFood = Prefabs.Get("SelectFood");
            manager.SelectCollectionWorkshopGameObject = Prefabs.Get("SelectWorkshop");
            manager.SelectCollectionPotionGameObject = Prefabs.Get("SelectPotion");
            manager.SelectCollectionRenownGameObject = Prefabs.Get("SelectRenown");
            manager.SelectObject = Prefabs.Get("SelectObject");
            manager.SelectCharObject = Prefabs.Get("SelectChar");
            // The drag silhouette is shown, moved and hidden in place, so it is a scene object (hidden).
            manager.CharacterSiloet = UnityEngine.Object.Instantiate(Prefabs.Get("CharacterSiloet"), map.transform);
            manager.CharacterSiloet.name = "CharacterSiloet";
            manager.LevelUpFxGameObject = Prefabs.Get("LevelUpFx");
            // Five apprentice prefabs, "Apprentice0" to "Apprentice4", at indexes 0 to 4.
            manager.CharacterGameObject = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                manager.CharacterGameObject[i] = Prefabs.Get("Apprentice" + i);
            }
            if (!village)
            {
                mapCreation.QuestEnemyGameObject = new[] { Prefabs.Get("QuestEnemy") };
            }

            // The HUD. The village's buttons sit in "HudButtons", which a raid hides.
            GameObject hud = Ui.Obj("Hud", canvas);
            manager.goldUpdate = Gold(hud, manager);
            // Both stay null in the dungeon and are only used inside the village branches below.
            GameObject hudButtons = null;
            GameObject raidTimer = null;
            if (village)
            {
                StateBars(hud, manager);
                LevelBar(hud, manager);
                hudButtons = Ui.Obj("HudButtons", hud);
                raidTimer = Ui.Obj("RaidTimer", hud, active: false);
            }
            // Shown by enterBuildMode; endBuildMode (also on a character drag in the dungeon) hides it.
            manager.CancelBuildButton = Ui.Button("CancelBuildButton", hud, manager.endBuildMode).gameObject;
            manager.CancelBuildButton.SetActive(false);

            // The panels (GameScenePanels.cs). Later siblings cover earlier ones.
            manager.RoomData = RoomData(canvas, manager, Boost(canvas));
            if (village)
            {
                manager.craftPannel = Craft(canvas, manager);
            }
            manager.EquipmentOptionsLoader = EquipmentPanel(canvas);
            manager.RewardsHandle = Rewards(canvas);
            // Reads manager.RewardsHandle and manager.EquipmentOptionsLoader, so it must come
            // after the two lines above.
            manager.CharacterDetailsHandle = CharacterDetails(canvas, manager);
            if (!village)
            {
                manager.EventPannel = DungeonEvent(canvas, manager);
            }
            manager.ObjectiveOverlay = Objective(canvas);
            manager.PopUpNotification = PopUp(canvas);
            manager.HelpMenu = Help(canvas);
            if (!village)
            {
                // Combat reads manager.PopUpNotification, so it must come after PopUp.
                manager.CombatLogic = Combat(canvas, manager);
            }

            if (village)
            {
                // The raid: its enemies, the timer it writes, and what it hides while enemies are about.
                var raid = managerObject.AddComponent<Assets.GameLogic.Raid.Raid>();
                raid.Manager = manager;
                raid.EnemyGameObjects = new[] { Prefabs.Get("RaidEnemy") };
                raid.UiBaseGameObject = canvas;
                raid.RaidTimerText = Ui.Text("RaidTimerText", raidTimer);
                // Both are non-null here only because this is the village branch.
                raid.ItemsToHide = new[] { hudButtons, raidTimer };
                manager.Raid = raid;

                var missions = managerObject.AddComponent<MissionMaster>();
                missions.Manager = manager;
                manager.MissionMaster = missions;

                // Menu must exist before HudButtons and MenuButtons, which look up its MainMenu
                // component.
                GameObject menu = Menu(canvas);
                HudButtons(hudButtons, manager, missions, menu);
                MenuButtons(menu, manager);
                Tutorial(canvas);
            }

            // The loading screen: MapCreation shows it, writes LoadText and destroys it when loaded.
            GameObject load = Ui.Obj("LoadPanel", canvas);
            mapCreation.LoadPanel = load;
            mapCreation.LoadText = Ui.Text("LoadText", load, "Loading");
            manager.LoadText = mapCreation.LoadText;
        }

        // The village HUD's buttons: the menu, and the mission book, whose dot MissionMaster shows when a
        // mission is done (the tap hides it again).
        private static void HudButtons(GameObject parent, Manager manager, MissionMaster missions, GameObject menu)
        {
            Component mainMenu = menu.GetComponent(GameType("Assets.UILogic.Base.MainMenu"));
            Button menuButton = Ui.Button("MenuButton", parent, Call(mainMenu, "open"));
            Set(mainMenu, "MainAlarm", Ui.Obj("MainAlarm", menuButton.gameObject, active: false));
            // The lambda captures the variable, not its value. It reads dot at tap time, after the
            // assignment below has set it.
            GameObject dot = null;
            Button missionsButton = Ui.Button("MissionsButton", parent, () =>
            {
                dot.SetActive(false);
                manager.OpenMissions();
            });
            dot = Ui.Obj("MissionNotification", missionsButton.gameObject, active: false);
            missions.notificatImage = dot;
        }

        // The menu (UILogic.Base.MainMenu): a "Menu" panel, so any other menu closes it. It starts open,
        // so that its Start runs the alarm check (an apprentice back from exploring) from the first frame.
        private static GameObject Menu(GameObject canvas)
        {
            GameObject menu = Ui.Obj("MainMenu", canvas, "Menu");
            AddInternal(menu, "Assets.UILogic.Base.MainMenu");
            return menu;
        }

        private static void MenuButtons(GameObject menu, Manager manager)
        {
            Component mainMenu = menu.GetComponent(GameType("Assets.UILogic.Base.MainMenu"));
            Ui.Button("BuildButton", menu, manager.OpenBuildGame);
            Button chars = Ui.Button("CharactersButton", menu, manager.OpenChars);
            Set(mainMenu, "PeopleAlarm", Ui.Obj("PeopleAlarm", chars.gameObject, active: false));
            Ui.Button("WarehouseButton", menu, manager.OpenWarehouse);
            Ui.Button("ObjectivesButton", menu, manager.OpenObjectives);
            Ui.Button("SkillsButton", menu, manager.OpenSkillMenu);
            Ui.Button("StatisticsButton", menu, manager.OpenStatisticsPanel);
            Ui.Button("RemoveButton", menu, manager.OpenRemovePanel);
            Ui.Button("ShopButton", menu, manager.OpenIAP);
            Ui.Button("QuestButton", menu, manager.OpenQuest);
            Ui.Button("CloseMenuButton", menu, Hide(menu));

            // The promo code: a successful code hides the DestroyIfInactive parent for good.
            GameObject promo = Ui.Obj("PromoCode", menu);
            AddInternal(promo, "Assets.UILogic.Base.DestroyIfInactive");
            var handel = Ui.Add<PromoCodeHandel>("PromoCodePanel", promo);
            handel.CodeField = Ui.Add<InputField>("CodeField", handel.gameObject);
            Ui.Button("SubmitCodeButton", handel.gameObject, handel.submit);
        }

        // Game types that are internal to the game's assembly, added and wired by reflection
        // (as Unity's serializer does).
        private static Type GameType(string name)
        {
            // With throwOnError true, a misspelt type name throws instead of returning null.
            return typeof(Manager).Assembly.GetType(name, true);
        }

        private static Component AddInternal(GameObject go, string type)
        {
            return go.AddComponent(GameType(type));
        }

        private static void Set(Component c, string field, object value)
        {
            // GetField without binding flags finds only public fields. A wrong or non-public name
            // returns null, and SetValue then throws a NullReferenceException.
            c.GetType().GetField(field).SetValue(c, value);
        }

        private static UnityAction Call(Component c, string method)
        {
            // The method must be a parameterless void instance method on c. Otherwise
            // CreateDelegate throws an ArgumentException.
            return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c, method);
        }

        private static UnityAction Hide(GameObject go)
        {
            return () => go.SetActive(false);
        }

        private static AudioClip Clip(string name)
        {
            // One channel, one sample at 44100 Hz, not streamed: about 23 microseconds long. Only
            // the name tells the clips apart.
            return AudioClip.Create(name, 1, 1, 44100, false);
        }

        // Blank placeholder art.
        private static Sprite Art(string path)
        {
            // Resources.Load returns null when no sprite is at the path.
            return Resources.Load<Sprite>(path);
        }
    }
}
