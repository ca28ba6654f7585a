/*
 * Builds the on-screen tile map once save data is ready. Start begins the load through
 * SaveManager, and Update polls until SaveManager reports hasLoaded. It then runs a coroutine that
 * fills Map either from the save or from a generated quest map. For each inner grid cell, the
 * coroutine creates a UI Image with a sprite, a room component chosen by the cell's ID, a centre
 * path point and, in dungeon rooms, a random event or enemies. Finally it loads saved characters,
 * starts the game or quest through Manager, and removes the load panel and itself.
 */
using Assets.GameLogic.Rooms;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Base;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.RoomInterfaces;
using System.Linq;
using UnityEngine.SceneManagement;
using Assets.TextData;
using Assets.GameLogic.Character;
using Assets.GameLogic.QuestsAndExploring;
using Assets.GameLogic.Rooms.Dungeon;
using Assets.GameLogic.Enemy;
using UnityEngine.UI;
using System;

namespace Assets.GameLogic.Base
{
    public class MapCreation : MonoBehaviour
    {
        /// <summary>
        /// Grid indexed as [x, y]. It is handed to Manager.mapRooms before the tiles are built, so
        /// both components work on the same array.
        /// </summary>
        public IRooms[,] Map;
        public GameObject canvas;
        public GameObject LoadPanel;
        public Text LoadText;
        public SaveManager SaveManager;
        public GameSave GameSave;
        /// <summary>
        /// Set by startLoad so that Update, which keeps polling every frame, starts the loading
        /// coroutine only once.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Enemy prefabs; each dungeon enemy is cloned from one of these, picked at random.
        /// </summary>
        public GameObject[] QuestEnemyGameObject;
        /// <summary>
        /// Sprites loaded from Resources, keyed by folder path, so each folder is loaded once even
        /// though many cells share it.
        /// </summary>
        public Dictionary<string, object[]> MapImages;
        public void Start()
        {
            // Because the flag is cleared just before the test, the setup block below runs on
            // every Start.
            SaveManager.hasLoaded = false;
            if (!SaveManager.hasLoaded)
            {
                SaveManager.setEquipmentList();
                SaveManager.setObjectiveList();
                SaveManager.setSpellList();
                SaveManager.setExploreList();
                LoadPanel.SetActive(true);
                // Loading continues asynchronously; Update watches hasLoaded to know when GameSave
                // can be read.
                SaveManager.initLoad();
            }
        }
        public void Update()
        {
            if (SaveManager.hasLoaded && !loaded)
            {
                startLoad();
            }

        }
        public void startLoad()
        {
         
            loaded = true;
            
            LoadText.text = "Started Loading";
            // Taken only after hasLoaded is true, so the coroutine reads the loaded save.
            GameSave = SaveManager.GameSave;
           
            // The coroutine is started by name, so the string must match the method name
            // LoadEnumerator exactly.
            StartCoroutine("LoadEnumerator");
        }
        public IEnumerator LoadEnumerator()
        {
            LoadText.text = "Loading Tiles";

            var manager = this.gameObject.GetComponent<Manager>();
            if (manager.SceenType == SceenType.MainGame)
            {
                Map = GameSave.toRooms();
            }
            else if (manager.SceenType == SceenType.Quest)
            {
                bool created = false;
                int retry = 0;
                // Quest generation is tried up to five times, and any exception from CreateMap is
                // swallowed and counted as one failed attempt.
                while (!created && retry < 5)
                {
                    try
                    {
                        Map = QuestMap.CreateMap();
                        created = true;
                    }
                    catch
                    {

                    }
                    retry++;
                }
                if(!created)
                {
                    // After five failures the scene at build index 1 is loaded and the coroutine
                    // ends, so nothing below runs for that load.
                    SceneManager.LoadScene(1);
                    yield break;
                }
            }
            manager.mapRooms = Map;
            // A fixed seed makes every later Random call in this load repeat the same sequence, so
            // the sprite choices and dungeon rolls come out the same on each load of the same map.
            UnityEngine.Random.seed = 624;
            // Template that every tile, path point and helper object is cloned from; it keeps
            // Unity's default name, which lets the cleanup at the end find and destroy it.
            GameObject emptyGameObject = new GameObject();
           

            LoadText.text = "Loaded  0 of " + StaticData.mapX * StaticData.mapY + " Tiles.";
            // Yields one frame so the new loading text is drawn before the heavy tile work starts.
            yield return null;
            MapImages = new Dictionary<string, object[]>();
            if (!MapImages.ContainsKey("DungeonBackground"))
            {
                MapImages.Add("DungeonBackground", Resources.LoadAll("DungeonBackground", typeof(Sprite)));
            }
            if (!MapImages.ContainsKey("DungeonRoom"))
            {
                MapImages.Add("DungeonRoom", Resources.LoadAll("DungeonRoom", typeof(Sprite)));
            }

            // Only inner cells are built: x and y run from 2 up to size minus 2, so the outer
            // border of Map never gets a tile object.
            for (int y = 2; y < StaticData.mapY - 1; y++)
            {

                for (int x = 2; x < StaticData.mapX - 1; x++)
                {

                    //set tile image from the string imageFolder
                        
                    if (!MapImages.ContainsKey(Map[x, y].imageFolder))
                    {
                        // Loaded even for quest cells with ID <= 0, which then draw from
                        // DungeonBackground instead.
                        MapImages.Add(Map[x, y].imageFolder, Resources.LoadAll(Map[x, y].imageFolder, typeof(Sprite)));
                    }
         
                    Sprite image;
                    // Cells with ID <= 0 in a quest use a random dungeon background. Every other
                    // cell, including ID <= 0 cells in the main game, uses a random sprite from
                    // its own folder.
                    if (Map[x, y].ID <= 0 && manager.SceenType == SceenType.MainGame)
                    {
                        image = (Sprite)MapImages[Map[x, y].imageFolder][UnityEngine.Random.Range(0, MapImages[Map[x, y].imageFolder].Length)];
                    }
                    else if(Map[x, y].ID <= 0 && manager.SceenType == SceenType.Quest)
                    {
                        image = (Sprite)MapImages["DungeonBackground"][UnityEngine.Random.Range(0, MapImages["DungeonBackground"].Length)];
                        
                    }
                    else
                    {
                        image = (Sprite)MapImages[Map[x, y].imageFolder][UnityEngine.Random.Range(0, MapImages[Map[x, y].imageFolder].Length)];
                    }
                    GameObject roomObject;

                    // Odd rows are shifted left by 2.4, about half a tile width, to stagger the
                    // rows. For example, cell (2,2) sits at (-9.58, -2.38), while cell (2,3) sits
                    // at (-11.98, -3.57).
                    if (y % 2 == 0)
                    {
                        roomObject = Instantiate(emptyGameObject, new Vector3(-x * 4.79f, -y * 1.19f, 0), new Quaternion());

                    }
                    else
                    {
                        roomObject = Instantiate(emptyGameObject, new Vector3(-x * 4.79f - 2.4f, -y * 1.19f, 0), new Quaternion());

                    }
                    roomObject.transform.SetParent(canvas.transform);
                    // The name "x,y" ties the tile object back to its Map index.
                    roomObject.name = x + "," + y;
                    //set the tiles
                    Image tileImage = roomObject.AddComponent<Image>();



                    tileImage.sprite = image;
                    // Every tile is given a fixed 5 by 5 size, regardless of the sprite's own
                    // size.
                    tileImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(5, 5);
                    tileImage.gameObject.AddComponent<AlphaRaycastFilter>();
                    tileImage.gameObject.AddComponent<RoomInputHandle>().manager = manager;
                    Type roomType;
                    // The unlockable room table takes priority; only IDs absent from it are
                    // resolved through getRoomType.
                    if (!IDMap.getUnlockRoomType().ContainsKey(Map[x, y].ID))
                    {
                        roomType = IDMap.getRoomType(Map[x, y].ID);
                    }
                    else
                    {
                        roomType = IDMap.getUnlockRoomType()[Map[x, y].ID];
                    }
                    var room = (IRooms)tileImage.gameObject.AddComponent(roomType);
                    room.manager = manager;
                    // A null character list in the map data becomes an empty list, so room code
                    // can iterate it without checks.
                    room.AssignedCharacter = Map[x, y].AssignedCharacter != null ? Map[x, y].AssignedCharacter : new List<Character.Character>();
                    // If the save has no per-room timestamps, each room starts its timer from the
                    // current time.
                    room.UpdatedDateTime = GameSave.RoomsLastUpDateTimes != null ? GameSave.RoomsLastUpDateTimes[x, y] : DateTime.Now;
                    // The path point sits 0.75 below the tile's position and is parented to the
                    // tile, so it moves and is destroyed with the tile.
                    GameObject point = Instantiate(emptyGameObject, roomObject.transform.position + new Vector3(0, -0.75f, 0), new Quaternion());
                    point.name = "PathPointCenter " + x + "," + y;
                    point.transform.SetParent(tileImage.gameObject.transform);
                    point.AddComponent<PathPoints>();
                    point.tag = "PathPoint";

                    //add enemy to the dungeon with a chance of it appearing
                    if (room as iDungeonRoom != null)
                    {
                        //don't add npc
                        if (x != 12 || y != 35)
                        {
                            // Range(0, 8) returns 0 to 7. Rolls 0 and 1 spawn enemies (2 in 8),
                            // and 2, 3 and 4 give a health drop, gold drop or trap (1 in 8 each).
                            // Rolls 5 to 7 leave the room with no event (3 in 8).
                            int roll = UnityEngine.Random.Range(0, 8);
                            // chance to appear -----
                            if (roll <= 1)
                            {
                                (room as iDungeonRoom).EnemysEnemy = new List<QuestEnemy>();
                                // Range(1, 4) gives 1 to 3 enemies; each index has its own offset,
                                // so up to three enemies stand apart inside the room.
                                int amount = UnityEngine.Random.Range(1, 4);
                                // add a enemeys
                                for (int i = 0; i < amount; i++)
                                {
                                    Vector3 offset = new Vector3(0.03f, -0.45f);
                                    if (i == 1)
                                        offset = new Vector3(0.88f, -0.58f);
                                    else if (i == 2)
                                        offset = new Vector3(0.23f, -1.25f);
                                    // Enemies are parented to the tile so they share its position
                                    // and lifetime.
                                    GameObject tempEnemy = Instantiate(QuestEnemyGameObject[UnityEngine.Random.Range(0, QuestEnemyGameObject.Length)], roomObject.transform.position + offset, new Quaternion());
                                    tempEnemy.name = "Enemy";
                                    tempEnemy.transform.SetParent(tileImage.gameObject.transform);
                                    (room as iDungeonRoom).EnemysEnemy.Add(tempEnemy.GetComponent<QuestEnemy>());
                                    (room as iDungeonRoom).EventType = DungeonRoom.DEventType.Enemy;
                                }
                            }
                            else if (roll == 2)
                            {
                                (room as iDungeonRoom).EventType = DungeonRoom.DEventType.HealthDrop;
                            }
                            else if (roll == 3)
                            {
                                (room as iDungeonRoom).EventType = DungeonRoom.DEventType.GoldDrop;
                            }
                            else if (roll == 4)
                            {
                                (room as iDungeonRoom).EventType = DungeonRoom.DEventType.Trap;
                            }
                            else
                            {
                                (room as iDungeonRoom).EventType = DungeonRoom.DEventType.None;
                            }
                        }
                    }
           
                    //this tag is used when rooms and tiles are dropped
                    if (Map[x, y].Name == "Dirt")
                    {
                        // Tiles other than Dirt and Background are all tagged Room.
                        tileImage.gameObject.tag = "Dirt";
                    }
                    else if (Map[x, y].Name == "Background")
                    {
                        tileImage.gameObject.tag = "Background";
                    }
                    else
                    {
                        tileImage.gameObject.tag = "Room";
                    }
                }
                //loading bar/text update
                if (y % 2 == 0)
                {
                    // Updated on even rows only. The count is y times mapX, which approximates the
                    // cells done rather than counting only the inner cells built.
                    LoadText.text = "Loaded " + y * StaticData.mapX + " of " + StaticData.mapX * StaticData.mapY + " Tiles.";
                    // Yields a frame so the progress text is drawn between rows.
                    yield return null;
                }

            }
            //Load the charecters into the rooms assigned, also checks that the charecter is not being used in the quest
            try
            {
                if (manager.SceenType == SceenType.MainGame)
                {
                    int i = 0;
                    // Characters listed as exploring are removed first, and then duplicates are
                    // dropped by the type's equality. This rewrites the save's list, so both
                    // filters persist in GameSave.
                    if (GameSave.Charecters != null && GameSave.Charecters.Any())
                    {
                        //Remove the charecters that are on quests/exploring
                        GameSave.Charecters.RemoveAll(
                        delegate (charecterData e)
                        {
                            return GameSave.CharectersExploring.Contains(e);
                        });
                        GameSave.Charecters = GameSave.Charecters.Distinct().ToList();
                        foreach (charecterData chara in GameSave.Charecters.Distinct())
                        {
                            try
                            {
                                // A failure on one character is swallowed, so the remaining
                                // characters still load. The counter below counts attempts,
                                // including failures.
                                manager.LoadCharecter(chara);

                            }
                            catch
                            {
                            }
                            i++;
                            LoadText.text = "loaded :" + i;
                        }
                    }
                }
                else if (manager.SceenType == SceenType.Quest)
                {
                    //QuestCharecters are loaded on the start  game
                }
                
            }
            catch (Exception e)
            {
                // Any other error in the character phase is shown in the load text, and loading
                // still carries on to the start calls below.
                LoadText.text = e.Message;
            }
            
            GameObject[] allGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject g in allGameObjects)
            {
                // Removes the template from earlier and any other object still carrying Unity's
                // default name; clones used above were renamed, so they are kept.
                if (g.name == "New Game Object")
                {
                    Destroy(g);
                }
            }
            if (manager.SceenType == SceenType.MainGame)
            {
                manager.LoadGameStart();
            }
            else if (manager.SceenType == SceenType.Quest)
            {
                manager.LoadQuestStart();
            }
            // With the panel gone and mapIsLoading cleared, Manager can treat the map as ready.
            Destroy(LoadPanel);
            manager.mapIsLoading = false;
            // Removes this component after the single load, so Update stops polling.
            Destroy(this);

        }
    }
}
