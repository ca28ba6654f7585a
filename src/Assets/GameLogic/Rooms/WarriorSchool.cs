/*
 * Defines a Unity room component for the Warrior training room, ID 25. Once started, it ticks each
 * second to add one point of experience in School to every assigned character and to record the
 * room's last-update time in the save data. The other properties return fixed names, prices and
 * level-based tables for IRooms and ISpellSchool. Mutable state covers the level, assigned
 * characters and enemies, manager, update time, collection flags and the school. Both
 * AssignedCharacter and a "row,column" object name must be in place before the first tick one
 * second after Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Spells;


namespace Assets.GameLogic.Rooms
{
    internal class WarriorSchool : MonoBehaviour,IRooms,ISpellSchool
    {
        private string _name;
        private int _id;
        RoomCategory _category;
        Abilitys _ability;
        int _recruitsNeeded;
        int _baseCost;
        int _incressInCost;
        int _upgradeCostLv2;
        int _upgradeCostLv3;
        int _currentLevel;
        int _baseSize;
        DateTime _updatedDateTime;
        string _description;
        Manager _manager;
        public List<Character.Character> _character;
        int _neededPoints;
        bool _isReadyForColection;
        int _capacity;
        int _output;
        int _pointsGained;
        List<IEnemy> _assignedEnemys;
        int _gem;
        int _unlockCost;
        /// <summary>
        /// Has no initializer, so until School is set it holds the enum's default value, the member
        /// whose underlying value is 0.
        /// </summary>
        Spells.Spells.SpellSchool _school;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return "Warrior School"; }
        }

        public int ID
        {
            get { return 25; }
        }

        public RoomCategory Category
        {
            get { return RoomCategory.Training; }
        }

        public Abilitys Ability
        {
            get { return Abilitys.Speech; }
        }

        public int RecruitsNeeded
        {
            get { return 0; }
        }

        public int BaseCost
        {
            // The price is 250 plus 300 per counted room with this ID, times the reduction factor,
            // with the fraction truncated. Four counted rooms at a factor of 1 gives 250 + 1200 =
            // 1450.
            get { return (int)((250 + IncressInCost * Webservices.SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction()); }
        }

        public int IncressInCost
        {
            get { return 300; }
        }

        public int UpgradeCostLV2
        {
            get { return 1500; }
        }

        public int UpgradeCostLV3
        {
            get { return 2500; }
        }

        public int CurrentLevel
        {
            get { return _currentLevel; }
            set { _currentLevel = value; }
        }

        public int BaseSize
        {
            get { return 1; }
        }

        public string Description
        {
            get { return "This room will teach your apprentices new Warrior skills"; }
        }

        public List<Character.Character> AssignedCharacter
        {
            get { return _character; }
            set { _character = value; }
        }

        public DateTime UpdatedDateTime
        {
            get { return _updatedDateTime; }
            set { _updatedDateTime = value; }
        }

        public int Capacity
        {
            get { return _capacity; }
        }

        public int Output
        {
            get
            {
                // Level 2 maps to 2 and level 3 to 3. Any other level, including 0, maps to 1.
                switch (CurrentLevel)
                {
                    case 2:
                        return 2;
                    case 3:
                        return 3;
                    default:
                        return 1;
                }
            }
        }

        public int NeededPoints
        {
            get { return 2000; }
        }

        public int pointsGained
        {
            get { return _pointsGained; }
            set { _pointsGained = value; }
        }

        public bool isReadyForColection
        {
            get { return _isReadyForColection; }
            set { _isReadyForColection = value; }
        }

        public CapacityTypes CapacityType
        {
            get { return CapacityTypes.People; }
        }

        /// <summary>
        /// InvokeRepeating runs this every second. Each character receives 1 experience in whatever
        /// School currently holds, and a null AssignedCharacter throws before the timestamp is
        /// written.
        /// </summary>
        public void addToPool()
        {
            foreach (Character.Character c in AssignedCharacter)
            {
		        c.addSpellExp(School,1);
	        }
            // The first two comma-separated parts of the object name are parsed as the table row
            // and column, so "0,2" writes [0,2]. A name without two integer parts throws.
            Webservices.SaveManager.GameSave.RoomsLastUpDateTimes[int.Parse(gameObject.name.Split(',')[0]), int.Parse(gameObject.name.Split(',')[1])] = DateTime.Now;
        }

        public int CapacityIncress
        {
            get
            {
                // Every branch returns 0, so capacity is unchanged by level.
                switch (CurrentLevel)
                {
                    case 2:
                        return 0;
                    case 3:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        public float EquipmentCostPerMin
        {
            get
            {
                // Cost per minute is 0.52 by default, 0.63 at level 2 and 1.15 at level 3.
                switch (CurrentLevel)
                {
                    case 2:
                        return 0.63f;
                    case 3:
                        return 1.15f;
                    default:
                        return 0.52f;
                }
            }
        }

        public string imageFolder
        {
            get { return "WarriorSchool"; }
        }

        public void Update() { }
        
        public void OnClick()
        {
        }

        public void Start()
        {
            // Schedules addToPool by name with a 1-second delay and a 1-second repeat.
            InvokeRepeating("addToPool", 1f, 1f);
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        public int Gem
        {
            get { return 200; }
        }

        public int unlockCost
        {
            get { return 5; }
        }

        /// <summary>
        /// The tick reads this on every call, so the school must be assigned before the first tick
        /// for experience to go to the intended school.
        /// </summary>
        public Spells.Spells.SpellSchool School
        {
            get { return _school; }
            set { _school = value; }
        }
    }
}
