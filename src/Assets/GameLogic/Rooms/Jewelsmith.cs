/*
 * Implements a production room that turns points built up over time into a jewel reward, which the
 * player collects by clicking. Start schedules addToPool every second. Once pointsGained reaches
 * 15000 outside a raid, addToPool attaches a "selectWorkshop" marker child and sets
 * isReadyForColection. OnClick refuses when the warehouse is full. Otherwise it removes the marker
 * and grants jewels through manager.RewardsHandle.ChestOpenedJewle, then resets points and the
 * flag, stamps the time and saves the room through manager.
 */
using UnityEngine;
using Assets.GameLogic.Webservices;
using Assets.GameLogic.Base;
using Assets.Extensions;
using Assets.GameLogic.Character;
using Assets.GameLogic.Raid;
using Assets.GameLogic.RoomInterfaces;
using System.Collections.Generic;
using Assets.GameLogic.Enemy;
using System;

namespace Assets.GameLogic.Rooms
{
    class Jewelsmith : MonoBehaviour, IRooms, IProductionRoom, ICapacityRoom
    {

        private string _name = "";
        private int _id;
        private RoomCategory _category;
        


     
        


private Manager _manager;
        public List<Character.Character> _character;
        private Abilitys _ability = Abilitys.Intelligence;
        private int _recruitsNeeded = 0;
        private int _baseCost = 520;
        private int _incressInCost = 250;
        private int _upgradeCostLv2 = 1150;
        private int _upgradeCostLv3 = 2500;
        private int _neededPoints;
        private int _currentLevel = 1;
        private int _baseSize = 1;
        private DateTime _updatedDateTime;
        private string _description;
        private bool _isReadyForColection;
        private int _capacity;
        private int _output;
        private int _pointsGained;
        private List<IEnemy> _assignedEnemys;
        private int _gem = 300;
        private int _unlockCost = 15;
        private bool _canBoost = true;


        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return "Jewelsmith"; }
        }

        /// <summary>
        /// ID also feeds BaseCost through SaveManager.getRoomCount, so it decides which room count
        /// prices the next Jewelsmith.
        /// </summary>
        public int ID
        {
            get { return 14; }
        }

        public RoomCategory Category
        {
            get { return RoomCategory.Production; }
        }

        public Abilitys Ability
        {
            get { return Abilitys.Intelligence; }
        }

        public int RecruitsNeeded
        {
            get { return 0; }
        }

        public int BaseCost
        {
            // (250 + IncressInCost × Jewelsmiths already built) × RoomCostReduction(), truncated
            // to int; with 1 built and a reduction of 0.8, (250 + 500) × 0.8 = 600.
            get { return (int)((250 + IncressInCost * SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction()); }
        }

        public int IncressInCost
        {
            get { return 500; }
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
            get { return "The Forge will create Jewels of a higher quality than a workshop."; }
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

                // Level 2 gives 2 and level 3 gives 3; level 1 or any other value gives 1.
                switch (this.CurrentLevel)
                {
                    case 2: return 2;
                    case 3: return 3;
                    default: return 1;
                }
            }
        }

        /// <summary>
        /// At or above this many points addToPool makes the room collectable.
        /// </summary>
        public int NeededPoints
        {
            get { return 15000; }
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
        /// Runs once per second from Start. The short-circuit order means the scene is searched for
        /// Raid only after the threshold is met, and a Raid component must exist then or isInRaid
        /// is read on null. The Find check keeps one marker at a time instead of spawning one per
        /// tick.
        /// </summary>
        public void addToPool()
        {

            if (pointsGained >= NeededPoints && gameObject.transform.Find("selectWorkshop") == null && !FindObjectOfType<Assets.GameLogic.Raid.Raid>().isInRaid)
            {
                // With worldPositionStays false the marker sits relative to the room; its name is
                // what the Find calls match.
                var selectBox = Instantiate(manager.SelectCollectionWorkshopGameObject, gameObject.transform, false);
                selectBox.name = "selectWorkshop";
                isReadyForColection = true;
            }
            // Pool runs on every tick, whether or not a marker was created.
            this.Pool();
        }

        public int CapacityIncress
        {
            get
            {
                switch (CurrentLevel)
                {
                    case 2: return 0;
                    case 3: return 0;
                    default: return 0;
                }
            }
        }

        public float EquipmentCostPerMin
        {
            get
            {
                {
                    // 0.52 at level 1 or any unlisted level, 0.63 at level 2 and 1.15 at level 3.
                    switch (this.CurrentLevel)
                    {
                        case 2: return 0.63f;
                        case 3: return 1.15f;
                        default: return 0.52f;
                    }
                }
            }
        }


        public string imageFolder
        {
            get { return "Jewelsmith"; }
        }


        public void Update()
        {

        }

    

        /// <summary>
        /// When maxItems &lt;= Warehouse.Count, a click only opens a help message and the room
        /// stays ready, so it can be collected after space is freed. A click on a room that isn't
        /// ready does nothing.
        /// </summary>
        public void OnClick()
        {
            if (isReadyForColection && SaveManager.GameSave.maxItems <= SaveManager.GameSave.Warehouse.Count)
            {
                manager.HelpMenu.openHelp("No more space for items, please build more warehouse rooms. \n \n Current capacity: " + SaveManager.GameSave.maxItems + "");
            }
            else if (isReadyForColection)
            {

                Destroy(gameObject.transform.Find("selectWorkshop").gameObject);
                // Integer Random.Range excludes the upper bound, so with CraftingBoost() at 1.5
                // the second argument falls between 300 and 1199.
                manager.RewardsHandle.ChestOpenedJewle(200, UnityEngine.Random.Range(300, (int)(800 * StaticData.CraftingBoost())), 1, 0);
                isReadyForColection = false;
                pointsGained = 0;
                // Points and the flag are cleared before the save, so the stored room restarts its
                // cycle.
                UpdatedDateTime = DateTime.Now;
                manager.saveGameRoom(this.gameObject, this);

            }
        }

        public void Start()
        {
            // addToPool is invoked by name, so renaming it silently stops the timer; first call
            // after 1 second, then every second.
            InvokeRepeating("addToPool", 1, 1);
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        public int Gem
        {
            get { return 300; }
        }

        public int unlockCost
        {
            get { return 15; }
        }

        public bool CanBoost
        {
            get { return true; }
        }
    }
}
