/*
 * Holds the village's running state: gold, mana stones, renown, three kinds of food, rubbish,
 * rats, sickness and happiness. Its public setters clamp each value and copy it into
 * SaveManager.GameSave. LoadGameStart seeds the backing fields from the save and starts repeating
 * timers for saving, eating, hygiene growth and happiness. After that, Update checks for the daily
 * reward whenever no raid is running and the map has finished loading. Build mode highlights dirt
 * cells until compleatBuild swaps the room component, adjusts capacity, charges gold and records
 * the room. Characters move between live Character components and charecterData save records, and
 * the remaining methods open UI panels under uiCanves.
 */
using Assets.GameLogic.Character;
using Assets.GameLogic.Rooms;
using Assets.GameLogic.Rooms.Dungeon;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Base;
using Assets.UILogic.Reward;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using Assets.UILogic.Combat;
using Assets.GameLogic.Events;
using Assets.UILogic.Skill;
using Assets.UILogic.InputHandler;
using UnityEngine.SceneManagement;

namespace Assets.GameLogic.Base
{
    /// <summary>
    /// The manager is basicly the game it's self it handles data maintence and management of the two main game states map and combat
    /// As well as ui management
    /// </summary>
    public class Manager:MonoBehaviour
    {
        public GameObject uiCanves;       //<summary> 
        /// The core gameobject for the villige!  
        /// </summary>
        public IRooms[,] mapRooms;      //<summary> 
        /// A cashed array of the rooms in the game when mouse overing ect this needs to exist 
        // as the game object once returned is not the object that needs to be referenced to get the data 
        // on the room so this is cashed with all the cell objects and room data.
        /// </summary>
        public GameObject SelectBuildGameObject;    //<summary> 
        /// The game object used for highlighting a satble build spot 
        /// </summary>
        #region Icon Highlights
        public GameObject SelectCollectionPubGameObject;
        public GameObject SelectCollectionRecruitmentGameObject;
        public GameObject SelectCollectionFood;
        public GameObject SelectCollectionWorkshopGameObject;
        public GameObject SelectCollectionPotionGameObject;
        public GameObject SelectCollectionRenownGameObject;
        #endregion
        public GameObject SelectObject;
        public GameObject SelectCharObject;
        public GameObject[] CharacterGameObject;
        public GameObject Canv;
        public GameObject CancelBuildButton;
        public GameObject CharacterSiloet;
        public GameObject LevelUpFxGameObject;
        /// <summary>
        /// Set to buildMode by enterBuildMode and back to none by endBuildMode; endBuildMode only
        /// tears down highlights while it still reads buildMode.
        /// </summary>
        public state State;
        /// <summary>
        /// Room ID that compleatBuild installs on the chosen cell; removeRoom sets it to 0 before
        /// calling compleatBuild, so demolition reuses the build path.
        /// </summary>
        public int BuildId;
        public Text LoadText;
        public RoomDataHandle RoomData;         //<summary> 
        /// used to views and manages the data for a room when it's selected 
        /// </summary>
        public GoldUpdate goldUpdate;
        public CharacterDetailsHandle CharacterDetailsHandle;
        public RewardsHandle RewardsHandle;
        public GameObject ObjectivesGameObject;
        /// <summary>
        /// Backing fields for the properties below; LoadGameStart writes several of them directly,
        /// bypassing the setters' clamps, events and save writes.
        /// </summary>
        private int manaStones;
        private int gold;
        private int veg;
        private int chicken;
        private int apples;
        private int rats;
        private int _rubbish;
        private int sickness;
        /// <summary>
        /// Synced from the save in LoadGameStart and used by foodEaten for the low-food warning,
        /// while the food setters cap against SaveManager.GameSave.maxFood instead.
        /// </summary>
        public int maxFood = 300;
        public int maxItems = 30;
        public int maxPeople = 5;
        private int numberOfCharecters;
        private int renown;
        /// <summary>
        /// Kept between 0 and the cap computed in updateHappyness (0.5 to 1.0 depending on food and
        /// hygiene); CheckForDaily scales the daily gold bonus by it.
        /// </summary>
        public float happyness = 0.5f;
        public Camera camera;
        public SaveManager saveManager;
        /// <summary>
        /// Reference time for play-time accumulation; saveGameRoom and saveCharecter add the span
        /// since this moment to PlayTimeSpan and then reset it to now.
        /// </summary>
        public DateTime LastupdateDateTime;
        public AudioSource AudioSource;
        public AudioClip CoinCollection;
        public AudioClip FoodCollection;
        public AudioClip TresureCollectionAudioClip;
        public AudioClip CharcterLevelUpAudioClip;
        public SellAndDeconstructPanel SellAndDeconstructPanel;
        public CraftPannel craftPannel;
        public SkillMenuHandeler SkillMenuHandeler;
        public CamControl CamControl;
        public Assets.UILogic.Misc.HelpMenu HelpMenu;
        public Assets.UILogic.Misc.PopUpNotification PopUpNotification;
        public Raid.Raid Raid;
        public CombatLogicOld CombatLogic;
        public SceenType SceenType;
        public MissionMaster MissionMaster;
        public bool mapIsLoading = true;
        /// <summary>
        ///  Indecates if the game is loading if it is this script will not be removed on scene loads as it is attempting to load the game
        ///  the funciton of this boolean is `false` when the data is known to be correct
        /// </summary>
        public UILogic.RaidSpells.RaidSpellManager SpellManager;
        public UILogic.Base.ObjectiveOverlay ObjectiveOverlay;
        public EquipmentOptionsLoader EquipmentOptionsLoader;
        public DungeonEventPannle EventPannel;
        #region Tutorial Bools
        /// <summary>
        /// Warning latches for the hygiene checks; each is set when its popup fires and cleared
        /// once the value falls below 10, and none of them are saved, so warnings can repeat after
        /// a reload.
        /// </summary>
        private bool ToldAboutRubish;
        private bool ToldAboutRats;
        private bool ToldAboutSickness;
        /// <summary>
        /// Set inside the Gold setter to whether a gold achievement was still locked before this
        /// call's increment; hasHadSalesPitch limits the daily-check pitch to one per session.
        /// </summary>
        private bool CanShowChestOfGoldSalesPich;
        private bool hasHadSalesPitch;
        #endregion
        /// <summary>
        /// Applies a fixed quality level index and the saved sound volume as the global listener
        /// volume when the component starts.
        /// </summary>
        public void Start()
        {
            QualitySettings.SetQualityLevel(5);
            AudioListener.volume = Settings.Sounds;
        }

        public void Update()
        {
            // Runs every frame outside raids once loading is done; CheckForDaily compares calendar
            // dates, so most calls only refresh LastDayTime.
            if (Raid != null && !Raid.isInRaid && !mapIsLoading)
            {
                CheckForDaily();
            }
        }
        /// <summary>
        /// Assigning a negative value stores 0, and i records only the increase: from 100, setting
        /// 150 gives i = 50, setting 80 gives i = 0, and setting -20 stores 0.
        /// </summary>
        public int Gold
        {
            get
            {
                return gold;
            }
            set {
                int i = 0;
                if (value > gold)
                    i = value - gold;

                if (value < 0)
                {
                    gold = 0;
                }
                else

                {
                    gold = value;
                }
                // Achievement reporting runs only when not using a local save, and any exception
                // is swallowed so the save write and objective event below still happen.
                try
                {
                    if (!Settings.UseLocalSave)
                    {
                        PlayGamesPlatform.Instance.IncrementAchievement(
                            "YOUR_GPG_ACHIEVEMENT_ID_1", i, (bool success) =>
                            {
                            });
                        PlayGamesPlatform.Instance.IncrementAchievement(
                            "YOUR_GPG_ACHIEVEMENT_ID_2", i, (bool success) =>
                            {
                            });
                        // Reads whether this achievement was locked before the increment, so the
                        // check below can tell the call on which it became unlocked.
                        CanShowChestOfGoldSalesPich = !PlayGamesPlatform.Instance.GetAchievement("YOUR_GPG_ACHIEVEMENT_ID_3").IsUnlocked;
                        PlayGamesPlatform.Instance.IncrementAchievement(
                            "YOUR_GPG_ACHIEVEMENT_ID_3", i, (bool success) =>
                            {
                            });
                        // The pitch opens only when the achievement reads as unlocked now but read
                        // as locked before this call's increment.
                        if (PlayGamesPlatform.Instance.GetAchievement("YOUR_GPG_ACHIEVEMENT_ID_3").IsUnlocked &&CanShowChestOfGoldSalesPich)
                        {
                            try
                            {
                                // The panel is parented to the UI canvas, inset 100 units on every
                                // side and rescaled to one before it animates open.
                                var go = Instantiate(Resources.Load("SalesPitch"), uiCanves.transform) as GameObject;

                                go.GetComponent<RectTransform>().offsetMax = new Vector2(-100, -100);
                                go.GetComponent<RectTransform>().offsetMin = new Vector2(100, 100);
                                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                                go.GetComponent<OpenWithPop>().open();
                            }
                            catch { }
                        }
                        PlayGamesPlatform.Instance.IncrementAchievement(
                            "YOUR_GPG_ACHIEVEMENT_ID_4", i, (bool success) =>
                            {
                            });
                        PlayGamesPlatform.Instance.IncrementAchievement(
                            "YOUR_GPG_ACHIEVEMENT_ID_5", i, (bool success) =>
                            {
                            });
                    }
                }
                catch (Exception)
                {
                }
                // The clamped value goes to the save, and the objective system receives only the
                // gain i, so spending never counts toward gold objectives.
                SaveManager.GameSave.Gold = gold;
                GameEvents.eventTrigered(Objective.objectiveType.Gold,i,this);           }
        }
        /// <summary>
        /// Unlike Gold there is no lower clamp; i again carries only the gain, and the objective
        /// event fires before the level-up check, so the amount that triggers a level-up still
        /// counts.
        /// </summary>
        public int Renown
        {
            get
            {
                return renown;
            }
            set
            {
                int i = 0;
                if (value > renown)
                    i = value - renown;
                renown = value;
                SaveManager.GameSave.Renown = renown;
                GameEvents.eventTrigered(Objective.objectiveType.Renown, i, this);
                // Any overflow past RenownNeeded is discarded because renown resets to 0 rather
                // than carrying the excess into the next level.
                if (renown >= RenownNeeded)
                {
                    SaveManager.GameSave.GuildLevel++;
                    renown = 0;
                    SaveManager.GameSave.Renown = renown;
                    SaveManager.GameSave.skillpoints++;
                    // Rewards use the new level after the increment: going from level 2 to 3
                    // grants 45 mana stones and 150 gold, and the Gold setter also reports
                    // achievements and a gold objective gain.
                    ManaStones += SaveManager.GameSave.GuildLevel * 15;
                    Gold += SaveManager.GameSave.GuildLevel * 50;
                    GameObject go = Instantiate(Resources.Load("LevelUp"), uiCanves.transform) as GameObject;
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    go.GetComponent<LevelUpPanel>().open(SaveManager.GameSave.GuildLevel * 50, SaveManager.GameSave.GuildLevel * 15, SaveManager.GameSave.GuildLevel);
                    // Tutorial flag 8 makes the level-up help text appear only on the first guild
                    // level-up of a save.
                    if (!SaveManager.GameSave.TutorialBools[8])
                    {
                        SaveManager.GameSave.TutorialBools[8] = true;
                        HelpMenu.openHelp("Your guild has just leveled up, this grants you more skill points that you can use to unlock new skills.");
                    }
                    // Flags 97, 98 and 99 each grant two extra skill points once, at levels 2, 7
                    // and 11, matching the levels at which addRubish, addSickness and addRats
                    // start.
                    if (SaveManager.GameSave.GuildLevel >= 2 && !SaveManager.GameSave.TutorialBools[97])
                    {
                        SaveManager.GameSave.TutorialBools[97] = true;
                        SaveManager.GameSave.skillpoints += 2;
                        HelpMenu.openHelp("You have reached level 2, rubbish will now be an issue you must manage.");
                    }
                    if (SaveManager.GameSave.GuildLevel >= 7 && !SaveManager.GameSave.TutorialBools[98])
                    {
                        SaveManager.GameSave.TutorialBools[98] = true;
                        SaveManager.GameSave.skillpoints += 2;
                        HelpMenu.openHelp("You have reached level 7, sickness will now be an issue you must manage.");
                    }
                    if (SaveManager.GameSave.GuildLevel >= 11 && !SaveManager.GameSave.TutorialBools[99])
                    {
                        SaveManager.GameSave.TutorialBools[99] = true;
                        SaveManager.GameSave.skillpoints += 2;
                        HelpMenu.openHelp("You have reached level 11, rats will now be an issue you must manage.");
                    }
                    // Persists the level-up immediately instead of waiting for the 15 second
                    // DoSave timer.
                    saveManager.initSave();
                }
            }
        }
        /// <summary>
        /// Threshold is 1000 per guild level, capped at 9000: level 3 needs 3000, while levels 9
        /// and 12 both need 9000; at level 0 the threshold is 0, so any assignment levels up.
        /// </summary>
        public int RenownNeeded { get { return Mathf.Min(SaveManager.GameSave.GuildLevel, 9) * 1000; } }

        /// <summary>
        /// No clamp or event; the value goes straight to the save.
        /// </summary>
        public int ManaStones
        {
            get
            {
                return manaStones;
            }
            set
            {
                manaStones = value;
                SaveManager.GameSave.ManaStones = value;
            }
        }


        /// <summary>
        /// Only the requested increase fires a Food objective event, and it is computed before
        /// clamping, so it can exceed what is actually stored.
        /// </summary>
        public int Veg
        {
            get
            {
                return veg;
            }
            set
            {

                if (value > 0)
                {
                    int i = 0;
                    if (value > Veg)
                    {
                        i = value - Veg;
                        GameEvents.eventTrigered(Objective.objectiveType.Food, i, this);
                    }
                    // Caps veg so all three foods fit the saved capacity: with maxFood 300,
                    // chicken 100 and apples 50, setting veg to 200 stores 150.
                    veg = Mathf.Max(0, Mathf.Min(value, SaveManager.GameSave.maxFood - chicken - apples));
                }
                else
                {
                    veg = 0;
                }
                // Zero and negative requests store 0 and are still written to the save.
                SaveManager.GameSave.Food.veg = veg;
            }
        }
        /// <summary>
        /// Same rules as Veg, capped by the saved maxFood minus veg and apples.
        /// </summary>
        public int Chicken
        {
            get
            {
                return chicken;
            }
            set
            {
                if (value > 0)
                {
                    int i = 0;
                    if (value > Chicken)
                    {
                        i = value - Chicken;
                        GameEvents.eventTrigered(Objective.objectiveType.Food, i, this);
                    }
                    chicken = Mathf.Max(0, Mathf.Min(value, SaveManager.GameSave.maxFood - veg - apples));
                }
                else
                {
                    chicken = 0;
                }
                SaveManager.GameSave.Food.chickin = chicken;
            }
        }
        /// <summary>
        /// Same rules as Veg, capped by the saved maxFood minus chicken and veg.
        /// </summary>
        public int Apples
        {
            get
            {
                return apples;
            }
            set
            {
                if (value > 0)
                {
                    int i = 0;
                    if (value > Apples)
                    {
                        i = value - Apples;
                        GameEvents.eventTrigered(Objective.objectiveType.Food, i, this);
                    }
                    apples = Mathf.Max(0, Mathf.Min(value, SaveManager.GameSave.maxFood - chicken - veg));
                }
                else
                {
                    apples = 0;
                }
                SaveManager.GameSave.Food.apples = apples;
            }
        }
        /// <summary>
        /// Rats, Rubbish and Sickness all hold values from 0 to 100: a request of 130 stores 100,
        /// and -5 stores 0.
        /// </summary>
        public int Rats
        {
            get
            {
                return rats;
            }
            set
            {
                if (value > 0)
                {

                    rats = Mathf.Min(value, 100);
                }
                else
                {
                    rats = 0;
                }

                SaveManager.GameSave.Hygiene.rats = rats;
            }
        }
        public int Rubbish
        {
            get
            {
                return _rubbish;
            }
            set
            {
                if (value > 0)
                {
                    _rubbish = Mathf.Min(value, 100);
                }
                else
                {
                    _rubbish = 0;
                }
                SaveManager.GameSave.Hygiene.rubbish = _rubbish;
            }
        }

        public int Sickness
        {
            get
            {
                return sickness;
            }
            set
            {
                if (value > 0)
                {
                    sickness = Mathf.Min(value, 100);
                }
                else
                {
                    sickness = 0;
                }

                SaveManager.GameSave.Hygiene.sickness = sickness;
            }
        }
        /// <summary>
        /// The getter counts characters in the save's home, exploring and questing lists and
        /// ignores the backing field; foodEaten and the hygiene timers read the backing field
        /// instead.
        /// </summary>
        public int NumberOfCharecters {
            get
            {
                return SaveManager.GameSave.Charecters.Count + SaveManager.GameSave.CharectersExploring.Count + SaveManager.GameSave.CharectersOnQuests.Count;
            }
            // Writes the same value to the backing field and to the save's stored count.
            set {
                numberOfCharecters = value;
                SaveManager.GameSave.numberOfCharecters = value;
            }
        }

        /// <summary>
        /// Every Dirt-tagged cell gets a highlight child named "select"; endBuildMode relies on
        /// that exact name to find and destroy them.
        /// </summary>
        public void enterBuildMode(int id)
        {
            BuildId = id;
            State = state.buildMode;
            SelectionUtility.clearMenus();
            GameObject[] roomsAvilible = GameObject.FindGameObjectsWithTag("Dirt");
            CancelBuildButton.SetActive(true);
            foreach (GameObject item in roomsAvilible)
            {
                GameObject select = Instantiate(SelectBuildGameObject, item.transform, false);
                select.name = "select";
            }
        }


        /// <summary>
        /// The cancel button is hidden on every call, but highlights are only removed while State
        /// is still buildMode, so a second call does no further work.
        /// </summary>
        public void endBuildMode()
        {
            CancelBuildButton.SetActive(false);
            if (State == state.buildMode)
            {
                State = state.none;
                GameObject[] roomsAvilible = GameObject.FindGameObjectsWithTag("Dirt");
                foreach (GameObject item in roomsAvilible)
                {
                    // Find returns one child, so each call removes a single "select" highlight per
                    // dirt cell.
                    Destroy(item.transform.Find("select").gameObject);
                }
            }
        }


        /// <summary>
        /// Handles both building and demolition by swapping the cell's IRooms component for the
        /// type mapped to BuildId, then updating capacity, gold, tag, deck, tutorial, achievements
        /// and the saved room grid.
        /// </summary>
        public void compleatBuild(GameObject roomGameObject)
        {
            CancelBuildButton.SetActive(false);
            // A target without an IRooms component just leaves build mode and changes nothing
            // else.
            if (roomGameObject.GetComponent<IRooms>() != null)
            {
                var oldRoom = roomGameObject.GetComponent<IRooms>();
                Type oldRoomType;
                // The unlock map is checked first, and the base map is used only when the ID is
                // absent from it; the same lookup order applies to the new type below.
                if (!IDMap.getUnlockRoomType().ContainsKey(roomGameObject.GetComponent<IRooms>().ID))
                    oldRoomType = IDMap.getRoomType(roomGameObject.GetComponent<IRooms>().ID);
                else
                    oldRoomType = IDMap.getUnlockRoomType()[roomGameObject.GetComponent<IRooms>().ID];
                // Rooms without capacity pass Beer with 0, and Beer has no case in
                // updateMaxCapacity, so that call does nothing for them.
                var oldCap = oldRoom is ICapacityRoom ? (oldRoom as ICapacityRoom).CapacityType : CapacityTypes.Beer;
                var oldCapVal = oldRoom is ICapacityRoom ? -(oldRoom as ICapacityRoom).Capacity : 0;
                // The old room's capacity is read and subtracted before its component is
                // destroyed, because it cannot be read afterwards.
                updateMaxCapacity(oldCap, oldCapVal);
                Destroy(roomGameObject.GetComponent(oldRoomType));
                Type newRoomType;
                if (!IDMap.getUnlockRoomType().ContainsKey(BuildId))
                    newRoomType = IDMap.getRoomType(BuildId);
                else
                    newRoomType = IDMap.getUnlockRoomType()[BuildId];
                // The component is added at runtime, so it gets this manager reference here
                // directly.
                Component room = roomGameObject.AddComponent(newRoomType);
                (room as IRooms).manager = this;
                // A throwaway instance of the new type supplies imageFolder; the first asset
                // loaded from that folder is cast to a texture and a 500 by 500 region from its
                // origin becomes the cell sprite.
                roomGameObject.GetComponent<Image>().sprite = Sprite.Create((Texture2D)Resources.LoadAll((Activator.CreateInstance(newRoomType) as IRooms).imageFolder)[0], new Rect(0, 0, 500, 500), new Vector2());
                // Charged through the Gold setter, so a cost above the balance leaves 0 rather
                // than a debt.
                Gold -= (room as IRooms).BaseCost;
                endBuildMode();

                // Only IDs above 0 become Room-tagged; on demolition the Dirt tag set by
                // removeRoom stays, so the cell can be built on again.
                if ((room as IRooms).ID > 0)
                {
                    roomGameObject.tag = "Room";
                }
                (room as IRooms).UpdatedDateTime = DateTime.Now;
                // The new capacity is added only after the old one was removed above, so replacing
                // a storage room does not double-count.
                var newCapType = (room is ICapacityRoom) ? (room as ICapacityRoom).CapacityType : CapacityTypes.Beer;
                var newCapVal = (room is ICapacityRoom) ? (room as ICapacityRoom).Capacity : 0;
                updateMaxCapacity(newCapType, newCapVal);
                // The built room's ID leaves the deck; removeRoom adds the old ID back before
                // demolishing.
                SaveManager.GameSave.RoomsInDeck.Remove((room as IRooms).ID);
                (room as IRooms).AssignedCharacter = new List<Character.Character>();
                // Tutorial step 3 only follows once step 2 has been seen, and runs at most once
                // because its flag is then set.
                if (!SaveManager.GameSave.TutorialBools[3] && SaveManager.GameSave.TutorialBools[2])
                {
                    FindObjectOfType<Manager>().HelpMenu.openHelp(TextData.Tutorial.english[3]);
                    SaveManager.GameSave.TutorialBools[3] = true;
                    FindObjectOfType<TabTutorial>().MenuGameObject.SetActive(false);
                }
                // Achievement calls are wrapped so a Play Games failure cannot stop the room save
                // below.
                try
                {
                    Social.ReportProgress("YOUR_GPG_ACHIEVEMENT_ID_6", 100f, (bool b) => { });
                    PlayGamesPlatform.Instance.IncrementAchievement("YOUR_GPG_ACHIEVEMENT_ID_7", 1, (bool success) => { });
                    PlayGamesPlatform.Instance.IncrementAchievement("YOUR_GPG_ACHIEVEMENT_ID_8", 1, (bool success) => { });
                    PlayGamesPlatform.Instance.IncrementAchievement("YOUR_GPG_ACHIEVEMENT_ID_9", 1, (bool success) => { });
                    PlayGamesPlatform.Instance.IncrementAchievement("YOUR_GPG_ACHIEVEMENT_ID_10", 1, (bool success) => { });
                }
                catch { }
                // The cell's name must be "x,y" for saveGameRoom to parse its grid position.
                saveGameRoom(roomGameObject, room as IRooms);
                DoSave();

            }
            else
            {
                endBuildMode();
            }
        }

        /// <summary>
        /// Refunds half the room's BaseCost by integer division (75 gives 37), then demolishes by
        /// building ID 0 on the same cell.
        /// </summary>
        public void removeRoom()
        {
            RoomData.gameObject.SetActive(false);
            // Writes the backing field, so no achievement or objective event fires; the Gold
            // assignment inside compleatBuild later copies the total to the save.
            gold += RoomData.room.BaseCost / 2;
            BuildId = 0;
            // The Dirt tag must be set before compleatBuild, which only retags cells whose new ID
            // is above 0.
            RoomData.RoomGameObject.tag = "Dirt";
            SaveManager.GameSave.RoomsInDeck.Add(RoomData.room.ID);
            compleatBuild(RoomData.RoomGameObject);
        }

        /// <summary>
        /// Spawns the prefab at index baseCharcter under the given cell, rolls random name and
        /// abilities, and records the recruit in the save list, the count and the objectives.
        /// </summary>
        public void AddCharecter(GameObject startGameObject, int baseCharcter)
        {
            var go = Instantiate(CharacterGameObject[baseCharcter], startGameObject.transform);
            // The input handle gets the manager found by the "Manager" tag, while the Character
            // below receives this instance.
            go.GetComponent<CharacterInputHandle>().manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
            go.transform.position = new Vector3(startGameObject.transform.position.x, startGameObject.transform.position.y, 0);
            var character = go.GetComponent<Character.Character>();
            character.Wandering = true;
            // The ID joins the current time as text with the running counter, so two recruits in
            // the same second still get different IDs.
            character.ID = DateTime.Now.ToString() + numberOfCharecters;
            character.baseCharcter = baseCharcter;
            character.Manager = this;
            character.Name = StaticData.NameStrings[UnityEngine.Random.Range(0, StaticData.NameStrings.Length)];
            // Integer Random.Range excludes its upper bound, so each ability falls between 1 and 2
            // plus the boost; with a boost of 0 every ability is 1 or 2.
            character.abillityAgility = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillitySpeech = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillityEndurance = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillityIntelligence = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillityPerception = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillitySpeed = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillityStrength = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.abillityWillpower = UnityEngine.Random.Range(1, (3 + StaticData.RecruitLevelBoost()));
            character.level = StaticData.RecruitLevelBoost();
            character.Rank = 0;
            // Increments the backing field, and the setter then writes that same new count to the
            // save.
            NumberOfCharecters = numberOfCharecters += 1;
            saveCharecter(go.GetComponent<Character.Character>());
            GameEvents.eventTrigered(Objective.objectiveType.Recruit, 1, this);
            DoSave();
        }

        /// <summary>
        /// Rebuilds a saved character on the map, places it, restores stats and equipment, and
        /// credits rooms with the progress made since they were last updated.
        /// </summary>
        public void LoadCharecter(charecterData data)
        {

            try
            {
                // An empty assignedRoom picks a random cell named "x,y" with x from 5 to 9 and y
                // from 15 to 24; a name with no matching object throws and falls into the catch
                // below.
                var startGameObject = GameObject.Find(data.assignedRoom == string.Empty ? UnityEngine.Random.Range(5, 10) + "," + UnityEngine.Random.Range(15, 25) : data.assignedRoom);
                // In the quest scene every character spawns at the quest map's start cell,
                // whatever room it was assigned to.
                if (SceenType == SceenType.Quest) startGameObject = GameObject.Find(StaticData.QuestMapStartX + "," + StaticData.QuestMapStartY);
                GameObject go;
                // An out-of-range baseCharcter falls back to prefab 0 instead of throwing.
                if (data.baseCharcter >= 0 && data.baseCharcter < CharacterGameObject.Length)
                    go = Instantiate(CharacterGameObject[data.baseCharcter], startGameObject.transform);
                else
                    go = Instantiate(CharacterGameObject[0], startGameObject.transform);
                go.GetComponent<CharacterInputHandle>().manager = this;
                // Centres the character on its parent cell.
                go.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                var character = go.GetComponent<Character.Character>();
                character.Wandering = data.isWandering;
                character.isMoveing= true;
                character.AssignedTo = SceenType == SceenType.Quest ? startGameObject : GameObject.Find(data.assignedRoom);
                character.Manager = this;
                character.Armor = new Equipment();
                character.MiscItem = new Equipment();
                character.Weapons = new Equipment();
                character.Spells = data.Spells;
                character.SpellExp = data.SpellExp;
                character.RankExp = data.RankExp;
                character.Rank = data.Rank;
                // Records without an ID get a new GUID so later saves can still tell characters
                // apart.
                if (string.IsNullOrEmpty(data.ID))
                {
                    character.ID = Guid.NewGuid().ToString();
                }
                else
                {
                    character.ID = data.ID;
                }
                character.Name = data.Name;
                character.isDead = data.isDead;
                character.health = data.health;
                character.currentEXP = data.currentEXP;
                character.level = data.level;
                character.abillityStrength = data.abillityStrength;
                character.abillityPerception = data.abillityPerception;
                character.abillityEndurance = data.abillityEndurance;
                character.abillitySpeech = data.abillitySpeech;
                character.abillityIntelligence = data.abillityIntelligence;
                character.abillitySpeed = data.abillitySpeed;
                character.abillityWillpower = data.abillityWillpower;
                character.abillityAgility = data.abillityAgility;
                character.abillityStrengthExp = data.abillityStrengthExp;
                character.abillityPerceptionExp = data.abillityPerceptionExp;
                character.abillitySpeechExp = data.abillitySpeechExp;
                character.abillityIntelligenceExp = data.abillityIntelligenceExp;
                character.abillityAgilityExp = data.abillityAgilityExp;
                // Only non-wandering characters with a room join that room's list; any other
                // combination forces wandering.
                if (!character.Wandering && data.assignedRoom != string.Empty)
                {
                    var room = GameObject.Find(data.assignedRoom);
                    room.GetComponent<IRooms>().AssignedCharacter.Add(character);
                    if (room.GetComponent<IProductionRoom>() != null)
                    {
                        var roomData = room.GetComponent<IProductionRoom>();
                        // Offline production is elapsed seconds times the character's skill,
                        // capped at NeededPoints: 120 s at skill 3 gives 360, which becomes 300 if
                        // NeededPoints is 300.
                        roomData.pointsGained = ((DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds * character.getSkill(roomData.Ability)) >= roomData.NeededPoints) ? roomData.NeededPoints : (int)(DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds * character.getSkill(roomData.Ability));
                    }
                    if (room.GetComponent<ITrainingRoom>() != null)
                    {
                        var roomData = room.GetComponent<ITrainingRoom>();
                        // Training rooms give one ability exp per second elapsed since the room's
                        // last update, truncated to int; spell schools below do the same for spell
                        // exp.
                        character.addSkillExp(roomData.Ability, (int)DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds);
                    }
                    if (room.GetComponent<ISpellSchool>() != null)
                    {
                        var roomData = room.GetComponent<ISpellSchool>();
                        character.addSpellExp(roomData.School, (int)DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds);
                    }
                }
                else
                {
                    character.Wandering = true;
                }
                // Each slot starts as an empty Equipment, takes the saved ID, and then swaps in
                // the matching StaticData entry; FirstOrDefault yields null when no entry has that
                // ID.
                if (data.ArmmorID != 0)
                    try
                    {
                        character.Armor.ID = data.ArmmorID;
                        Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.ArmmorID select e).FirstOrDefault();
                        character.SwapEquipment(ei, true);
                    }
                    catch
                    {
                        // If restoring the item throws, its ID goes to the warehouse so the item
                        // stays in the save.
                        SaveManager.GameSave.Warehouse.Add(data.ArmmorID);
                    }


                if (data.WeaponID != 0)
                {
                    try
                    {
                        character.Weapons.ID = data.WeaponID;
                        Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.WeaponID select e).FirstOrDefault();
                        character.SwapEquipment(ei, true);
                    }
                    catch
                    {
                        SaveManager.GameSave.Warehouse.Add(data.WeaponID);
                    }
                }

                if (data.EquipmentID != 0)
                {
                    try
                    {
                        character.MiscItem.ID = data.EquipmentID;
                        Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.EquipmentID select e).FirstOrDefault();
                        character.SwapEquipment(ei, true);
                    }
                    catch
                    {
                        SaveManager.GameSave.Warehouse.Add(data.EquipmentID);
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure shows the exception message and recruits a fresh random character
                // (prefab 0 to 3) in its place, which is added to the save and the count.
                LoadText.text = e.Message;
                AddCharecter(GameObject.Find(UnityEngine.Random.Range(5, 10) + "," + UnityEngine.Random.Range(15, 25)), UnityEngine.Random.Range(0, 4));
            }
        }

        /// <summary>
        /// Records the cell's room ID, level and update time in the save grids and brings play time
        /// and mana stones up to date.
        /// </summary>
        public void saveGameRoom(GameObject gameRoom, IRooms roomData)
        {
            // Adds play time since the last save call and restarts that interval, so no span is
            // counted twice.
            saveManager.PlayTimeSpan = saveManager.PlayTimeSpan.Add(DateTime.Now.Subtract(LastupdateDateTime));
            LastupdateDateTime = DateTime.Now;
            // Cell names must be "x,y": "7,18" writes grid slot [7,18], and a name in any other
            // form makes int.Parse throw.
            int x = int.Parse(gameRoom.name.Split(',')[0]);
            int y = int.Parse(gameRoom.name.Split(',')[1]);
            SaveManager.GameSave.Rooms[x, y] = roomData.ID;
            SaveManager.GameSave.RoomsLastUpDateTimes[x, y] = DateTime.Now;
            SaveManager.GameSave.roomLevel[x, y] = roomData.CurrentLevel;
            SaveManager.GameSave.LastDateTime = DateTime.Now;
            SaveManager.GameSave.ManaStones = manaStones;
        }
        /// <summary>
        /// Converts the character to a record and puts it in the save's home list, creating the
        /// list if it is null.
        /// </summary>
        public void saveCharecter(Character.Character character)
        {
            saveManager.PlayTimeSpan = saveManager.PlayTimeSpan.Add(DateTime.Now.Subtract(LastupdateDateTime));
            LastupdateDateTime = DateTime.Now;
            var chars = SaveManager.GameSave.Charecters == null ? new List<charecterData>() : SaveManager.GameSave.Charecters;
            var cd = characterToData(character);
            // The record is removed and then appended; whether an older entry for the same
            // character is replaced depends on how charecterData defines equality.
            chars.Remove(cd);
            chars.Add(cd);
            SaveManager.GameSave.Charecters = chars;
        }

        /// <summary>
        /// Flattens a Character into its save record: empty equipment slots become ID 0 and a
        /// missing room becomes an empty string.
        /// </summary>
        public static charecterData characterToData(Assets.GameLogic.Character.Character character)
        {
            // startRoom uses the move target while moving, otherwise the current space, and falls
            // back to "PathPointCenter 10,20" when there is no current space.
            return new charecterData()
            {
                ID = character.ID,
                Name = character.Name,
                ImagePath = character.ImagePath,
                baseCharcter = character.baseCharcter,
                WeaponID = (character.Weapons == null) ? 0 : character.Weapons.ID,
                ArmmorID = (character.Armor == null) ? 0 : character.Armor.ID,
                EquipmentID = (character.MiscItem == null) ? 0 : character.MiscItem.ID,
                level = character.level,
                Spells = character.Spells,
                currentEXP = character.currentEXP,
                maxHealth = character.maxHealth,
                health = character.health,
                isDead = character.isDead,
                ExploringStartTime = character.ExploreStartDateTime,
                ExploringReturnStartTime = character.ExploreReturnDateTime,
                isReturning = character.isReturning,
                isExploring = character.isExploring,
                isQuesting = character.isQuesting,
                GoldEarnedExploring = character.GoldEarnedExploring,
                Events = character.Events,
                RewardEarnedExploring = character.RewardEarnedExploring,
                SpellExp = character.SpellExp,
                RankExp = character.RankExp,
                Rank = character.Rank,
                abillityStrength = character.abillityStrength,
                abillityPerception = character.abillityPerception,
                abillityEndurance = character.abillityEndurance,
                abillitySpeech = character.abillitySpeech,
                abillityIntelligence = character.abillityIntelligence,
                abillitySpeed = character.abillitySpeed,
                abillityWillpower = character.abillityWillpower,
                abillityAgility = character.abillityAgility,
                abillityAgilityExp = character.abillityAgilityExp,
                abillityIntelligenceExp = character.abillityIntelligenceExp,
                abillityPerceptionExp = character.abillityPerceptionExp,
                abillitySpeechExp = character.abillitySpeechExp,
                abillityStrengthExp = character.abillityStrengthExp,
                isWandering = character.Wandering,
                assignedRoom = character.AssignedTo == null ? string.Empty : character.AssignedTo.name,
                startRoom = character.CurrentSpace == null ? "PathPointCenter 10,20" : character.MoveTo == null ? character.CurrentSpace.name : character.MoveTo.name
            };
        }

        /// <summary>
        /// Builds a Character with new rather than on a spawned GameObject, and resolves rooms and
        /// positions by GameObject.Find on the saved names.
        /// </summary>
        public Character.Character DataToCharacter(charecterData data)
        {
            var character = new Character.Character();
            character.Wandering = data.isWandering;
            character.isMoveing = true;
            character.AssignedTo = GameObject.Find(data.assignedRoom);
            character.MoveTo = GameObject.Find(data.startRoom);
            character.CurrentSpace = GameObject.Find(data.startRoom);
            character.Manager = this;
            character.Spells = data.Spells;
            character.Armor = new Equipment();
            character.MiscItem = new Equipment();
            character.Weapons = new Equipment();
            character.SpellExp = data.SpellExp;
            character.RankExp = data.RankExp;
            character.Rank = data.Rank;
            character.ID = data.ID;
            character.Name = data.Name;
            character.isDead = data.isDead;
            character.health = data.health;
            character.isExploring = data.isExploring;
            character.isReturning = data.isReturning;
            character.isQuesting = data.isQuesting;
            character.ExploreStartDateTime = data.ExploringStartTime;
            character.ExploreReturnDateTime = data.ExploringReturnStartTime;
            character.RewardEarnedExploring = data.RewardEarnedExploring;
            character.Events = data.Events;
            character.GoldEarnedExploring = data.GoldEarnedExploring;
            character.currentEXP = data.currentEXP;
            character.level = data.level;
            character.abillityStrength = data.abillityStrength;
            character.abillityPerception = data.abillityPerception;
            character.abillityEndurance = data.abillityEndurance;
            character.abillitySpeech = data.abillitySpeech;
            character.abillityIntelligence = data.abillityIntelligence;
            character.abillitySpeed = data.abillitySpeed;
            character.abillityWillpower = data.abillityWillpower;
            character.abillityAgility = data.abillityAgility;
            character.abillityAgilityExp = data.abillityAgilityExp;
            character.abillityIntelligenceExp = data.abillityIntelligenceExp;
            character.abillityPerceptionExp = data.abillityPerceptionExp;
            character.abillitySpeechExp = data.abillitySpeechExp;
            character.abillityStrengthExp = data.abillityStrengthExp;
            // Only production rooms are recalculated here, using the same capped formula as
            // LoadCharecter; the character is not added to the room's list and no training or
            // spell exp is granted.
            if (GameObject.Find(data.assignedRoom) != null)
                if (!character.Wandering || data.assignedRoom != string.Empty)
                {
                    var room = GameObject.Find(data.assignedRoom);
                    if (room.GetComponent<IProductionRoom>() != null)
                    {
                        var roomData = room.GetComponent<IProductionRoom>();
                        roomData.pointsGained = ((DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds * character.getSkill(roomData.Ability)) >= roomData.NeededPoints) ? roomData.NeededPoints : (int)(DateTime.Now.Subtract(roomData.UpdatedDateTime).TotalSeconds * character.getSkill(roomData.Ability));
                    }
                }
            // Unlike LoadCharecter, the equipment restores here have no try/catch, so a failure
            // propagates to the caller.
            if (data.ArmmorID != 0)
            {
                character.Armor.ID = data.ArmmorID;
                Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.ArmmorID select e).FirstOrDefault();
                character.SwapEquipment(ei, true);
            }
            if (data.WeaponID != 0)
            {
                character.Weapons.ID = data.WeaponID;
                Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.WeaponID select e).FirstOrDefault();
                character.SwapEquipment(ei, true);
            }

            if (data.EquipmentID != 0)
            {
                character.MiscItem.ID = data.EquipmentID;
                Equipment ei = (from e in StaticData.ListOfEquipment where e.ID == data.EquipmentID select e).FirstOrDefault();
                character.SwapEquipment(ei, true);
            }
            return character;
        }
        /// <summary>
        /// Named wrapper so InvokeRepeating can schedule saving by method name.
        /// </summary>
        public void DoSave()
        {
            saveManager.initSave();
        }

        /// <summary>
        /// Seeds state from the save, starts the timers and starts the raid; it is meant to run
        /// once per map load, since each call adds another set of repeating timers.
        /// </summary>
        public void LoadGameStart()
        {
            LastupdateDateTime = DateTime.Now;
            gold = SaveManager.GameSave.Gold;
            numberOfCharecters = SaveManager.GameSave.numberOfCharecters;
            goldUpdate.Gold = Gold;
            ManaStones = SaveManager.GameSave.ManaStones;
            goldUpdate.Gem = SaveManager.GameSave.ManaStones;
            // Food loses 10% plus 10 once at load, floored at 0: 200 veg becomes 170, and 5
            // becomes 0. The backing fields are set directly, so the save keeps the old amounts
            // until the next setter call.
            veg = Mathf.Max(0, (int)(SaveManager.GameSave.Food.veg * 0.9f) - 10);//Reduce the amount of veg by a small amount so that and the charecters dont suffer death so quickly its a one time thing
            chicken = Mathf.Max(0, (int)(SaveManager.GameSave.Food.chickin * 0.9) - 10);
            apples = Mathf.Max(0, (int)(SaveManager.GameSave.Food.apples * 0.9) - 10);

            // Hygiene goes through the setters so stored values outside 0 to 100 are clamped.
            Rats = SaveManager.GameSave.Hygiene.rats;
            Rubbish = SaveManager.GameSave.Hygiene.rubbish;
            Sickness = SaveManager.GameSave.Hygiene.sickness;
            happyness = SaveManager.GameSave.Happyness;
            renown = SaveManager.GameSave.Renown;
            maxFood = SaveManager.GameSave.maxFood;
            // Timers call methods by name, so renaming DoSave, foodEaten, addRubish, addSickness,
            // addRats or updateHappyness breaks them silently; saving runs every 15 s, food every
            // 10 s, hygiene every 20 s and happiness every 5 s.
            InvokeRepeating("DoSave", 15, 15);
            InvokeRepeating("foodEaten", 1, 10);
            InvokeRepeating("addRubish", 1, 20f);
            InvokeRepeating("addSickness", 1, 20f);
            InvokeRepeating("addRats", 1, 20f);
            InvokeRepeating("updateHappyness", 1, 5f);
            // The raid is started from the Raid component on this same GameObject.
            gameObject.GetComponent<Raid.Raid>().RaidStart();
        }
        /// <summary>
        /// Sets up the quest scene: currencies, the chosen questing character, camera follow, and
        /// marking the farthest room as the dungeon exit.
        /// </summary>
        public void LoadQuestStart()
        {
            gold = SaveManager.GameSave.Gold;
            goldUpdate.Gold = Gold;
            ManaStones = SaveManager.GameSave.ManaStones;
            goldUpdate.Gem = SaveManager.GameSave.ManaStones;
            // StaticData.CharToUseInQuest indexes the save's questing list.
            LoadCharecter(SaveManager.GameSave.CharectersOnQuests[StaticData.CharToUseInQuest]);
            CamControl.follow(FindObjectOfType<Character.Character>().gameObject);
            // At least one Room-tagged object carrying iDungeonRoom is needed; among them, the one
            // farthest from the spawn point becomes the end room.
            var gos = GameObject.FindGameObjectsWithTag("Room");
            var startPosition = FindObjectOfType<Character.Character>().transform.position;
            var maxDist = 0f;
            GameObject endGameOBject = null;
            foreach (var g in gos)
            {
                if (Vector3.Distance(g.transform.position, startPosition) > maxDist)
                {
                    maxDist = Vector3.Distance(g.transform.position, startPosition);
                    endGameOBject = g;
                }
            }
            endGameOBject.GetComponent<iDungeonRoom>().EventType = DungeonRoom.DEventType.EndRoom;
        }

        /// <summary>
        /// Opens the character list in quest mode, inset 130 units from the top and 85 from the
        /// bottom.
        /// </summary>
        public void OpenQuestCharcterSelection()
        {
            var go = Instantiate(Resources.Load("CharacterPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, -130);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 85);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponentInChildren<CharacterListHandle>().OpenPanleQuest();
        }

        /// <summary>
        /// Applies a capacity change with fixed floors of 15 people, 30 items and 300 food:
        /// removing a 100-food store from a total of 300 still leaves 300.
        /// </summary>
        private void updateMaxCapacity(CapacityTypes ct, int amount)
        {
            switch (ct)
            {
                case CapacityTypes.People:
                    SaveManager.GameSave.MaxPeoples = Mathf.Max(15, amount + SaveManager.GameSave.MaxPeoples);
                    break;
                case CapacityTypes.Items:
                    SaveManager.GameSave.maxItems = Mathf.Max(30, amount + SaveManager.GameSave.maxItems);
                    break;
                case CapacityTypes.Food:
                    SaveManager.GameSave.maxFood = Mathf.Max(300, amount + SaveManager.GameSave.maxFood);
                    break;
            }
        }
        /// <summary>
        /// Every 10 s outside raids, each food kind loses its share of the characters' needs plus
        /// 2. Float division applies because total is a float.
        /// </summary>
        private void foodEaten()
        {
            if (!Raid.isInRaid && numberOfCharecters > 0)
            {
                float total = Apples + chicken + veg;
                // prev records whether food was already under 10% before eating, so the popup
                // below only fires when this tick crosses the line.
                var prev = total / maxFood < 0.1f;
                if (total != 0)
                {
                    // With 5 characters and 50 apples, 30 chicken and 20 veg, apples drop by 4,
                    // chicken by 3 and veg by 3; the setters already clamp at 0, and the Max lines
                    // only reassign.
                    Apples -= (int)((numberOfCharecters * apples / total) + 2);
                    Apples = Mathf.Max(0, apples);
                    Chicken -= (int)((numberOfCharecters * chicken / total) + 2);
                    Chicken = Mathf.Max(0, chicken);
                    Veg -= (int)((numberOfCharecters * veg / total) + 2);
                    Veg = Mathf.Max(0, veg);
                }
                else
                {
                    Apples = 0;
                    Chicken = 0;
                    Veg = 0;
                }
                total = Apples + chicken + veg;
                // With maxFood 300, the warning appears when the total falls from at least 30 to
                // below 30.
                if (total / maxFood < 0.1f && !prev) PopUpNotification.open("Low on Food!", "");
            }
        }

        /// <summary>
        /// Rubbish grows every 20 s from guild level 2, by the character count divided by 5 with
        /// integer division: 4 characters add 0, and 12 add 2.
        /// </summary>
        public void addRubish()
        {
            if (SaveManager.GameSave.GuildLevel >= 2) //Rubbish unlocked at 2
            {
                Rubbish += numberOfCharecters / 5;
                // The popup latches at 20 and rearms below 10, so the warning does not repeat
                // while rubbish hovers around the threshold.
                if (Rubbish >= 20 && !ToldAboutRubish)
                {
                    ToldAboutRubish = true;
                    PopUpNotification.open("Rubbish is an issue!", "");
                    // The longer help text shows once per save, through tutorial flag 95.
                    if (!SaveManager.GameSave.TutorialBools[95])
                    {
                        HelpMenu.openHelp("Looks like you are having some issues with rubbish, make sure you have enough rubbish dumps and people working them.");
                        SaveManager.GameSave.TutorialBools[95] = true;
                    }
                }
                else if (Rubbish < 10)
                {
                    ToldAboutRubish = false;
                }
            }
        }

        /// <summary>
        /// From guild level 7, sickness grows by the character count divided by 10, truncated, with
        /// the same 20 and 10 latch and tutorial flag 94.
        /// </summary>
        public void addSickness()
        {
            if (SaveManager.GameSave.GuildLevel >= 7) //Sickness unlocked at 7
            {
                Sickness += numberOfCharecters / 10;
                if (sickness >= 20 && !ToldAboutSickness)
                {
                    ToldAboutSickness = true;
                    PopUpNotification.open("Sickness is an issue!", "");
                    if (!SaveManager.GameSave.TutorialBools[94])
                    {
                        HelpMenu.openHelp("Looks like you are having some issues with sickness, make sure you have enough herbalist rooms and people working them.");
                        SaveManager.GameSave.TutorialBools[94] = true;
                    }
                }
                else if (sickness < 10)
                {
                    ToldAboutSickness = false;
                }
            }
        }

        /// <summary>
        /// From guild level 11, rats grow by the character count divided by 10, truncated, with the
        /// same 20 and 10 latch and tutorial flag 93.
        /// </summary>
        public void addRats()
        {
            if (SaveManager.GameSave.GuildLevel >= 11) //Rats unlocked at 11
            {
                Rats += numberOfCharecters / 10;
                if (rats >= 20 && !ToldAboutRats)
                {
                    ToldAboutRats = true;
                    PopUpNotification.open("Rats are an issue!", "");
                    if (!SaveManager.GameSave.TutorialBools[93])
                    {
                        HelpMenu.openHelp("Looks like you are having some issues with rats, make sure you have enough pest control rooms and people working them.");
                        SaveManager.GameSave.TutorialBools[93] = true;
                    }
                }
                else if (rats < 10)
                {
                    ToldAboutRats = false;
                }
            }
        }

        /// <summary>
        /// Every 5 s outside raids, and only with characters in the home list, happiness moves by a
        /// food gain minus a hygiene loss and is clamped to a cap that food raises and hygiene
        /// lowers.
        /// </summary>
        public void updateHappyness()
        {
            if (SaveManager.GameSave.Charecters.Count > 0 && !Raid.isInRaid)
            {
                // The cap starts at 70 (0.7) and gains 10 per food kind in stock, up to 100 when
                // all three are present.
                int maxHap = 70;
                float hapFromFood = .01f;
                int foodTypeHappy = 0;
                // 70% is normal
                if (apples > 0)
                {
                    foodTypeHappy++;
                    hapFromFood += .02f;
                    maxHap += 10;
                }

                if (chicken > 0)
                {
                    foodTypeHappy++;
                    hapFromFood += .02f;
                    maxHap += 10;
                }

                if (veg > 0)
                {
                    foodTypeHappy++;
                    hapFromFood += .02f;
                    maxHap += 10;
                }

                float hapFromStatus = 0f;
                int unhappyFactors = 0;
                if (Rubbish > 0)
                {
                    unhappyFactors++;
                    hapFromStatus += .005f;
                }
                if (Rubbish > 10)
                {
                    unhappyFactors++;
                    hapFromStatus += .01f;
                    maxHap -= 10;
                }

                if (rats > 0)
                {
                    unhappyFactors++;
                    hapFromStatus += .005f;
                }
                if (rats > 10)
                {
                    unhappyFactors += 2;
                    hapFromStatus += .0015f;
                    maxHap -= 10;
                }

                // Any sickness at all lowers the cap by 10, while rubbish and rats only lower it
                // once they pass 10.
                if (sickness > 0)
                {
                    unhappyFactors++;
                    hapFromStatus += .001f;
                    maxHap -= 10;
                }
                if (sickness > 10)
                {
                    unhappyFactors += 2;
                    hapFromStatus += .02f;
                }


                // The food gain is squared in effect by the kind count: all three kinds give (0.01
                // + 0.06) × 3 = 0.21 per tick, one kind gives 0.03, and none gives 0.
                hapFromFood = hapFromFood * foodTypeHappy;
                // The hygiene loss multiplies the summed rates by the number of factors: rubbish
                // of 15 alone gives 2 factors × 0.015 = 0.03 per tick and lowers the cap by 10.
                hapFromStatus = hapFromStatus * unhappyFactors;

                happyness += hapFromFood - hapFromStatus;
                // With all food and rubbish at 15, happiness rises 0.18 per tick up to 0.9; the
                // same clamped value is written to the save.
                happyness = Mathf.Min(maxHap / 100f, Mathf.Max(0f, happyness));
                SaveManager.GameSave.Happyness = Mathf.Min(maxHap / 100f, Mathf.Max(0f, happyness));
            }
        }
        /// <summary>
        /// On the first call of a save it shows the opening tutorial instead of a reward. Later, a
        /// change of calendar date since the last call pays the daily gold, resets boosts and
        /// schedules reminders.
        /// </summary>
        public void CheckForDaily()
        {
            if (SaveManager.GameSave.TutorialBools[0])
            {
                // LastDayTime is refreshed at the end of every call, so the reward fires on the
                // first call on a new date.
                if (SaveManager.GameSave.LastDayTime.Date != DateTime.Now.Date)
                {
                    SaveManager.GameSave.TutorialBools[0] = true;

                    // Pays 250 plus 250 × happiness, truncated: at happiness 0.7 that is 250 + 175
                    // = 425, routed through the Gold setter.
                    Gold += 250 + (int)(250 * happyness);
                    var go = Instantiate(Resources.Load("DailyReward"), uiCanves.transform) as GameObject;
                    go.GetComponent<RectTransform>().offsetMax = new Vector2(-100, -100);
                    go.GetComponent<RectTransform>().offsetMin = new Vector2(100, 100);
                    go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    go.GetComponent<OpenWithPop>().open();
                    go.GetComponent<DailyRewardMap>().RewardText.text = "250 + " + (int)(250 * happyness) + " happiness bonuse!";
                    go.GetComponent<DailyRewardMap>().gold = 250 + (int)(250 * happyness);
                    // Daily boosts are reset to 5, not added to what remains.
                    SaveManager.GameSave.Boosts = 5;
                    // Schedules a reminder 24 hours ahead and another 7 days ahead through the
                    // Android notification helper.
                    NotificationManager.Send(new TimeSpan(24, 0, 0), "Daily", "Your daily reward is waiting", new Color(1, 1, 1), 1, NotificationIcon.Event);
                    NotificationManager.Send(new TimeSpan(24 * 7, 0, 0), "Your Guild", "Your guild need you!", new Color(1, 1, 1), 4, NotificationIcon.Event);
                }
                // hasHadSalesPitch is not saved, so the pitch opens once per session after the
                // tutorial has been seen.
                if (!hasHadSalesPitch)
                {
                    var go = Instantiate(Resources.Load("SalesPitch"), uiCanves.transform) as GameObject;

                    go.GetComponent<RectTransform>().offsetMax = new Vector2(-100, -100);
                    go.GetComponent<RectTransform>().offsetMin = new Vector2(100, 100);
                    go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    go.GetComponent<OpenWithPop>().open();
                    hasHadSalesPitch = true;
                }
            }
            else
            {
                // The first-run path opens the tutorial text and reveals the mission book; the
                // flag set afterward routes later calls to the reward branch.
                HelpMenu.openHelp(TextData.Tutorial.english[0]);
                SaveManager.GameSave.TutorialBools[0] = true;
                FindObjectOfType<TabTutorial>().MissionBookGameObject.SetActive(true);
            }
            SaveManager.GameSave.TutorialBools[0] = true;
            SaveManager.GameSave.LastDayTime = DateTime.Now;
        }
        /// <summary>
        /// Turns an objective reward into a gold grant or a chest of the matching tier; reward
        /// types with no case are ignored.
        /// </summary>
        public void rewardAchived(Objective.rewardType rt, int quantaty)
        {
            switch (rt)
            {
                case Objective.rewardType.Gold:
                    RewardsHandle.GoldReward(quantaty, this);
                    break;
                case Objective.rewardType.BronzeTresureChest:
                    RewardsHandle.ChestGained(UILogic.Reward.Chest.chestType.copper);
                    break;
                case Objective.rewardType.SilverTresureChest:
                    RewardsHandle.ChestGained(UILogic.Reward.Chest.chestType.silver);
                    break;
                case Objective.rewardType.GoldTresureChest:
                    RewardsHandle.ChestGained(UILogic.Reward.Chest.chestType.gold);
                    break;
                case Objective.rewardType.PlatinumTresureChest:
                    RewardsHandle.ChestGained(UILogic.Reward.Chest.chestType.platinum);
                    break;
            }
        }
        /// <summary>
        /// Each Open method instantiates a fresh copy of a Resources prefab under uiCanves, so
        /// repeated calls stack panels; zero offsets stretch the panel over the whole canvas.
        /// </summary>
        public void OpenIAP()
        {
            var go = Instantiate(Resources.Load("IAP_Panel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.SetActive(true); 
        }
        /// <summary>
        /// Content must load before UpdateState so the build buttons exist when their state is
        /// refreshed.
        /// </summary>
        public void OpenBuildGame()
        {
            var go = Instantiate(Resources.Load("BuildPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponentInChildren<AddBuildButtons>().loadContent();
            go.GetComponentInChildren<AddBuildButtons>().UpdateState();

        }
        /// <summary>
        /// Routed through the Gold setter so rewarded gold also reaches achievements, objectives
        /// and the save.
        /// </summary>
        public void rewardedGold(int gold)
        {
            Gold += gold;
        }
        public void OpenChars()
        {
            var go = Instantiate(Resources.Load("CharacterPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponentInChildren<CharacterListHandle>().OpenPanle();
        }

        /// <summary>
        /// Inset 130 units from the top and 85 from the bottom, like the quest character selection.
        /// </summary>
        public void OpenRemovePanel()
        {
            var go = Instantiate(Resources.Load("RemovePanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, -130);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 85);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// The warehouse panel is inset 100 units at the top and bottom and filled by its open
        /// call.
        /// </summary>
        public void OpenWarehouse()
        {
            var go = Instantiate(Resources.Load("Chest_And_Items"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, -100);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 100);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponent<WarehouseMenuManager>().open();
        }
        public void OpenQuest()
        {
            var go = Instantiate(Resources.Load("QuestPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        public void OpenMissions()
        {
            var go = Instantiate(Resources.Load("MissionPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // The panel and MissionMaster are linked both ways before Open, so each can reach the
            // other.
            go.GetComponent<MissionPanel>().MissionMaster = this.MissionMaster;
            this.MissionMaster.MissionPanel = go.GetComponent<MissionPanel>();
            go.GetComponent<MissionPanel>().Open();
        }
        public void OpenRaidReward()
        {
            var go = Instantiate(Resources.Load("RaidReward"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
        public void OpenStatisticsPanel()
        {
            var go = Instantiate(Resources.Load("StatisticsPanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // The statistics, objectives and skill panels receive this manager before their open
            // calls, which read from it.
            go.GetComponent<StatisticsHandle>().Manager = this;
            go.GetComponent<StatisticsHandle>().open();
        }
        public void OpenObjectives()
        {
            var go = Instantiate(Resources.Load("ObjectivePanel"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponent<ObjectiveListHandler>().Manager = this;
            go.GetComponent<ObjectiveListHandler>().openList();
        }
        public void OpenSkillMenu()
        {
            var go = Instantiate(Resources.Load("SkillMenu"), uiCanves.transform) as GameObject;
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponent<SkillMenuHandeler>().Manager = this;
            go.GetComponent<SkillMenuHandeler>().open();
        }
    }
}
