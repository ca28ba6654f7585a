/*
 * Holds the whole persistent game state as one binary-serialized object: room grids, characters,
 * resources, timers and progress. ToObject either builds a fresh starting save when given fewer
 * than 10 bytes, or deserializes the bytes through a binder that limits which types may be
 * created. ToBytes is its inverse. toRooms turns the stored grid of room ids into room instances,
 * and maxItems and maxFood add the static boosts on top of their stored bases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;
using Assets.GameLogic.QuestsAndExploring;
using Assets.GameLogic.RoomInterfaces;
using Assets.UILogic.Reward;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.GameLogic.Webservices
{
    [Serializable]
    public class GameSave : iSave
    {
        /// <summary>
        /// Stored item ids; Workshop collection compares this list's Count against maxItems.
        /// </summary>
        public List<int> Warehouse;
        /// <summary>
        /// Grid of room ids sized mapX by mapY. A fresh save puts -1 on border cells and 0 on cells
        /// inside the playable area.
        /// </summary>
        public int[,] Rooms;
        public DateTime[,] RoomsLastUpDateTimes;   //Updated every time a user is kicked out of the town. This is to calcualte the consumptuion of people while they are away. 
        /// <summary>
        /// Room levels, kept in a grid with the same dimensions as Rooms.
        /// </summary>
        public int[,] roomLevel;
        public List<int> unlockedRooms = new List<int>();
        public DateTime NextRaid;
        public int HealthPotions;
        public int numberOfCharecters;
        public List<int> RoomsInDeck = new List<int>();
        public List<charecterData> Charecters = new List<charecterData>();
        public List<charecterData> CharectersInArena = new List<charecterData>();
        public List<charecterData> CharectersExploring = new List<charecterData>();
        public List<charecterData> CharectersOnQuests = new List<charecterData>();
        public int CurrentMission;
        public Mission ExtraMission;
        public int skillpoints;
        public int Renown = 0;
        public int GuildLevel;
        public List<Chest> Chests;
        /// <summary>
        /// Base item limit; it is read only through maxItems, which adds the boost.
        /// </summary>
        private int MaxItems = 30;
        public int MaxPeoples = 10;
        int MaxFood = 300;
        public List<string> PromoCodesTaken = new List<string>();
        public List<int> SkillsList = new List<int>();
        public int Gold;
        public int ManaStones;
        public DateTime LastDateTime; //last time gold was collected
        public DateTime LastDayTime; //last time the day changed
        public foodValues Food;
        public hygiene Hygiene;
        public float Happyness;
        /// <summary>
        /// Fixed 100 flags; a save made by ToObject leaves them all false.
        /// </summary>
        public bool[] TutorialBools = new bool[100];
        public metaData MetaData;
        public int Boosts= 5;
        public Objective[] objectives;
        public List<QuestData> Quests;


        /// <summary>
        /// The getter adds the boost to the stored base while the setter stores the base alone.
        /// After setting 20000000 with a boost of 5, the getter reads 20000005.
        /// </summary>
        public int maxItems
        {
            get { return MaxItems + StaticData.PackingWarHouseBoost(); }
            set { MaxItems = value; }
        }

        public int maxFood
        {
            get { return MaxFood + StaticData.PackingFoodBoost(); }
            set { MaxFood = value; }
        }

        /// <summary>
        /// Each cell gets a room instance whose type comes from IDMap, and every instance gets the
        /// current time as its update time. Unlock-room ids are looked up before normal ids.
        /// </summary>
        public IRooms[,] toRooms()
        {
            var arrayRooms = new IRooms[Rooms.GetLength(0), Rooms.GetLength(1)];

            // The array is sized from Rooms but the loops run to mapX and mapY, which match for
            // grids made by ToObject.
            for (int x = 0; x < StaticData.mapX; x++)
            {
                for (int y = 0; y < StaticData.mapY; y++)
                {
                    // Playable cells are x 3..12 and y 4..36 inclusive. For example, (3,4) is
                    // inside, while (2,10) or (5,37) get the type for id -1.
                    if (x > 12 || x < 3 || y > 36 || y < 4)
                    {
                        arrayRooms[x, y] = (IRooms)ScriptableObject.CreateInstance(IDMap.getRoomType(-1));
                    }
                    else
                    {
                        Type RoomType;//Normal rooms
                        if (!IDMap.getUnlockRoomType().ContainsKey(Rooms[x, y]))
                        {
                            RoomType = IDMap.getRoomType(Rooms[x, y]);
                        }

                        else //Unlock Rooms
                        {
                            RoomType = IDMap.getUnlockRoomType()[Rooms[x, y]];
                        }

                        arrayRooms[x, y] = (IRooms)ScriptableObject.CreateInstance(RoomType);
                    }
                    arrayRooms[x, y].UpdatedDateTime = DateTime.Now;
                }
            }

            return arrayRooms;
        }

        /// <summary>
        /// Serializes this whole object, including every nested class, which therefore must be
        /// [Serializable].
        /// </summary>
        public byte[] ToBytes()
        {
            var bf = new BinaryFormatter();
            var ms = new MemoryStream();
            bf.Serialize(ms, this);
            return ms.ToArray();
        }

        /// <summary>
        /// Fewer than 10 bytes, empty input included, counts as no save and yields a new starting
        /// game. A null array throws on the Length check.
        /// </summary>
        public object ToObject(byte[] bytes)
        {
            if (bytes.Length < 10)
            {
                // The three objectives are two random picks, which may repeat because Random.Range
                // excludes the list count, plus the entry at index 1.
                var temp =  new GameSave
                {
                    Rooms = new int[StaticData.mapX, StaticData.mapY],
                    RoomsLastUpDateTimes = new DateTime[StaticData.mapX, StaticData.mapY],
                    roomLevel = new int[StaticData.mapX, StaticData.mapY],
                    Gold = 3500,
                    ManaStones =  1000,
                    Food = new foodValues()
                    {
                        apples = 100,
                        chickin = 100,
                        veg = 100
                    },
                    Hygiene = new hygiene(),
                    numberOfCharecters = 0,
                    Happyness = 0.5f,
                    Chests = new List<Chest>(),
                    objectives = new[] { StaticData.ListOfObjectives[Random.Range(0,StaticData.ListOfObjectives.Count)].DeepCopy(), StaticData.ListOfObjectives[Random.Range(0,StaticData.ListOfObjectives.Count)].DeepCopy(), StaticData.ListOfObjectives[1].DeepCopy()},
                    Warehouse = new List<int>()
                };
                // Marks border cells -1 and playable cells 0, using the same bounds as toRooms.
                for (var x = 0; x < StaticData.mapX; x++)
                {
                    for (var y = 0; y < StaticData.mapY; y++)
                    {
                        if (x > 12 || x < 3 || y > 36 || y < 4)
                            //outside the map: -1 is not in IDMap.getUnlockRoomType()
                        {
                            temp.Rooms[x, y] = -1;
                        }
                        else
                        {
                            temp.Rooms[x, y] = 0;
                        }
                    }
                }
                // The first raid is due one hour after the new save is made.
                temp.NextRaid = DateTime.Now.Add(new System.TimeSpan(1, 0, 0));
                temp.Renown = 0;
                temp.GuildLevel = 1;
                temp.MetaData = new metaData();
                temp.MetaData.GuildName = "The Shields of Eleridan";
                temp.MetaData.RankStrings = new []{ "Recruit", "Apprentice", "Shield-bearer", "Veteran", "Master of Arms", "Elder"};
                // The starting deck holds room id 9 twice.
                temp.RoomsInDeck = new List<int> { 1, 2, 3, 5, 9, 9, 10 };
                temp.unlockedRooms = new List<int> { 3, 6, 9, 5 };
                temp.Boosts = 5;
                temp.skillpoints = 1;
                // A default DateTime marks gold as never collected.
                temp.LastDateTime = new DateTime();
                return temp;
            }
            var ms = new MemoryStream();
            // The binder decides which types the stream may construct; any other type stops
            // deserialization with a SerializationException.
            var bf = new BinaryFormatter { Binder = new SaveBinder() };
            ms.Write(bytes, 0, bytes.Length);
            // Writing leaves the stream position at the end, so it is rewound before Deserialize
            // reads.
            ms.Seek(0, SeekOrigin.Begin);
            return bf.Deserialize(ms);
        }

        /// <summary>
        /// lets the save's bytes make only the game's own types and the plain framework types a save holds
        /// </summary>
        private sealed class SaveBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type by name and assembly, and rejects both names that do not resolve
            /// and resolved types outside the allowed set.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !isSaveType(type))
                {
                    throw new SerializationException("Not a save type: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks arrays by their element type and generics by their definition and every type
            /// argument. For example, Dictionary&lt;SpellSchool,int&gt; passes because SpellSchool
            /// is in this assembly and int is primitive. An enum-keyed Dictionary also serializes
            /// an EnumEqualityComparer, which is why that comparer is listed.
            /// </summary>
            private static bool isSaveType(Type type)
            {
                if (type.IsArray)
                {
                    return isSaveType(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    var generic = type.GetGenericTypeDefinition();
                    return (generic == typeof(List<>) || generic == typeof(Dictionary<,>) || generic == typeof(KeyValuePair<,>)
                        || generic == typeof(List<>).Assembly.GetType("System.Collections.Generic.EnumEqualityComparer`1")) //a Dictionary's comparer for an enum key
                        && type.GetGenericArguments().All(isSaveType);
                }
                // Leaf types allowed are primitives, string, DateTime, Guid and any type from the
                // assembly that holds GameSave.
                return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(Guid) || type.Assembly == typeof(GameSave).Assembly;
            }
        }
    }

    [Serializable]
    public class charecterData
    {
        public string Name;
        public string ImagePath;
        public int Rank;
        public string ID;
        public int WeaponID;
        public int ArmmorID;
        public int EquipmentID;
        public int baseCharcter;
        public int[] Spells;

        public int maxHealth;
        public int health;
        public bool isDead;
        public int currentEXP;
        public int level;

        public int abillityStrength = 1;
        public int abillityPerception = 1;
        public int abillityEndurance = 1;
        public int abillitySpeech = 1;
        public int abillityIntelligence = 1;
        public int abillitySpeed = 1;
        public int abillityWillpower = 1;
        public int abillityAgility = 1;
        public int abillityAgilityExp;
        public int abillitySpeechExp;
        public int abillityIntelligenceExp;
        public int abillityStrengthExp;
        public int abillityPerceptionExp;

        public bool isWandering;
        public string assignedRoom;
        public string startRoom;
        public bool isReturning;
        public bool isExploring;
        public bool isQuesting;
        public DateTime ExploringStartTime;
        public DateTime ExploringReturnStartTime;
        public DateTime ExploreLastupdateDateTime;
        public List<int> Events = new List<int>();
        public int RewardEarnedExploring;
        public int GoldEarnedExploring;
        /// <summary>
        /// Every character starts with all four spell schools at 0 experience.
        /// </summary>
        public Dictionary<Spells.Spells.SpellSchool, int> SpellExp = new Dictionary<Spells.Spells.SpellSchool, int>()
        {
            {Assets.GameLogic.Spells.Spells.SpellSchool.Holy, 0},
            {Assets.GameLogic.Spells.Spells.SpellSchool.Mage, 0},
            {Assets.GameLogic.Spells.Spells.SpellSchool.Sneak, 0},
            {Assets.GameLogic.Spells.Spells.SpellSchool.Warrior, 0}
        };
        public int RankExp;

        /// <summary>
        /// Two records are equal when their IDs match, whatever their other fields hold, so list
        /// lookups and removals on the character lists match by ID.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as charecterData;
            return other != null && ID == other.ID;
        }
        /// <summary>
        /// Hashes the ID to agree with Equals; a null ID throws here.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

    }

    [Serializable]
    public class questData
    {
        public string questId;
       
    }
    [Serializable]
    public class foodValues
    {
        public int veg;
        public int chickin;
        public int apples;
    }
    [Serializable]
    public class hygiene
    {
        public int rats;
        public int rubbish;
        public int sickness;

        public hygiene()
        {
        }
    }
    [Serializable]
    public class metaData
    {
        public string[] RankStrings;
        public string GuildName;
    }
}
