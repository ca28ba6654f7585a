/*
 * A food-producing room. Once a second it checks whether enough points have built up, shows a
 * collection prompt when they have and no raid is running, and on a click turns the prompt into
 * chicken for the manager. pointsGained is the shared counter: it is compared with NeededPoints
 * here and reset to 0 on collection. Build cost grows with how many of these rooms already exist,
 * and capacity growth and upkeep depend on CurrentLevel.
 */
using System;
using System.Collections.Generic;
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Rooms;
using Assets.GameLogic.Rooms.Dungeon;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;

namespace Assets.GameLogic.Rooms
{
    class Chickens : MonoBehaviour, IRooms, IProductionRoom, ICapacityRoom
    {
        private string _name;

        private int _id;

        private RoomCategory _category;

        private Abilitys _ability;

        private int _recruitsNeeded;

        private int _baseCost;

        private int _incressInCost;

        private int _upgradeCostLv2;

        private int _upgradeCostLv3;

        private int _currentLevel;

        private int _baseSize;

        private DateTime _updatedDateTime;

        private string _description;
        private Manager _manager;
        public List<Character.Character> _character;
        private int _neededPoints;
        private bool _isReadyForColection;
        private int _capacity;
        private int _output;
        private int _pointsGained = 0;
        private List<IEnemy> _assignedEnemys;

        private int _gem;
        private int _unlockCost;
        private bool _canBoost;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return "Chickens"; }
        }

        public  int ID
        {
            get { return 10; }
        } 

        public RoomCategory Category
        {
            get { return RoomCategory.Production; }
        }

        public Abilitys Ability
        {
            get { return Abilitys.Agility; }
        }

        public int RecruitsNeeded
        {
            get { return 5; }
        }

        /// <summary>
        /// Cost goes up by IncressInCost for each existing room with this ID, is scaled by the
        /// global reduction, and is then truncated to an int. Example: with 2 existing rooms and a
        /// factor of 0.9, (500 + 250 * 2) * 0.9 = 900.
        /// </summary>
        public int BaseCost
        { 
            get { return (int)((500 + (IncressInCost * SaveManager.getRoomCount(ID))) * StaticData.RoomCostReduction()); }
        }

        public int IncressInCost
        {
            get { return 250; }
        }

        public int UpgradeCostLV2
        {
            get { return 1000; }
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
            get { return "Chickens will allow you to raise chickens to feed your apprentices"; }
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
            get { return 60; }
        }

        public int Output
        {
            get
            {
                // Every level yields 100, so upgrading does not change the amount collected.
                switch (CurrentLevel)
                {
                    case 2:
                        return 100;
                    case 3:
                        return 100;
                    default:
                        return 100;
                }
            }
        }

        public int NeededPoints
        {
            get {
                // A collection becomes available once pointsGained reaches 400.
                return 400;
                
            }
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
            get { return CapacityTypes.Food; }
        }

        public void addToPool()
        {
            // There are three guards: enough points, no child named selectFood already attached,
            // and no raid in progress (Raid sets isInRaid while enemies are on screen). The name
            // check stops a new prompt from being spawned every second while one is already
            // waiting. A Raid component must exist in the scene for this check to run.
            if (pointsGained >= NeededPoints && gameObject.transform.Find("selectFood")==null && !FindObjectOfType<Raid.Raid>().isInRaid)
            {
                GameObject selectBox = Instantiate(manager.SelectCollectionFood, gameObject.transform, false);
                selectBox.name = "selectFood";
                isReadyForColection = true;
            }
            // Pool is called on every tick, whether or not a prompt was created.
            this.Pool();
        }

        public int CapacityIncress
        {
            get
            {
                // Level 2 adds 50 capacity and level 3 adds 75; any other level, including 0 and
                // 1, adds 25.
                switch (CurrentLevel)
                {
                    case 2:
                        return 50;
                    case 3:
                        return 75;
                    default:
                        return 25;
                }
            }
        }

        public float EquipmentCostPerMin
        {
            get
            {
                // Upkeep per minute rises with level: 0.52 by default, 0.63 at level 2 and 1.15 at
                // level 3.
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
            get { return "Chickens"; }
        }

        public void Update()
        {
            
        }

        public void OnClick()
        {
            // This runs only while a prompt is up. It relies on the selectFood child existing
            // whenever isReadyForColection is true, and addToPool sets both together. Resetting
            // pointsGained to 0 restarts the 400-point wait.
            if (isReadyForColection)
            {
                Destroy(gameObject.transform.Find("selectFood").gameObject);
                manager.Chicken += Output;
                isReadyForColection = false;
                pointsGained = 0;
                manager.AudioSource.clip = manager.FoodCollection;
                manager.AudioSource.Play();
                // The timestamp is set before saving, so the stored room records the moment of
                // collection.
                UpdatedDateTime = DateTime.Now;
                manager.saveGameRoom(gameObject,this);
            }
        }

        public void Start()
        {
                // The first check runs after 1 second, then once every second for as long as the
                // component lives.
                InvokeRepeating("addToPool",1.0f, 1.0f);
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        public int Gem
        {
            get { return 250; }
        }

        /// <summary>
        /// Unlock cost and gem price are fixed at 12 and 250, and boosting is always allowed.
        /// </summary>
        public int unlockCost
        {
            get { return 12; }
        }

        public bool CanBoost
        {
            get { return true; }
        }
    }
}
