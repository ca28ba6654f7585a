/*
 * Defines a Unity production room, ID 8, that runs addToPool every second once started. When its
 * accumulated points reach the threshold, it resets them and lowers the manager's Rubbish count by
 * the room's output, then calls the Pool extension. Most properties return constants for the
 * IRooms, IProductionRoom and ICapacityRoom contracts. Level changes only the equipment cost,
 * because Output is 3 at every level. The manager must be assigned before pointsGained first
 * reaches the threshold, because that branch dereferences it.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.Rooms;
using System;
using Assets.Extensions;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;

namespace Assets.GameLogic.Rooms
{
    class RubbishDump:MonoBehaviour,IRooms,IProductionRoom,ICapacityRoom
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
        bool _canBoost;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public RubbishDump()
        {
        }

        public string Name
        {
            get { return "Rubbish Dump"; }
        }

        public int ID
        {
            get { return 8; }
        }

        public RoomCategory Category
        {
            get { return RoomCategory.Production; }
        }


        public Abilitys Ability
        {
            get { return Abilitys.Strength; }
        }

        public int RecruitsNeeded
        {
            get { return 5; }
        }

        public int BaseCost
        {
            // 250 plus 300 for each room with this ID the save manager counts, times the reduction
            // factor, with the fraction truncated. Three counted rooms at a factor of 1 gives 250
            // + 900 = 1150.
            get { return (int)((250+IncressInCost*Webservices.SaveManager.getRoomCount(ID))*StaticData.RoomCostReduction()); }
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
            get { return "Rubbish Dumps will remove rubbish that will litter your guild."; }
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
                // Every level returns 3, so upgrading does not change how much rubbish one cycle
                // removes.
                switch (CurrentLevel)
                {
                    case 2:
                        return 3;
                    case 3:
                        return 3;
                    default:
                        return 3;
                }
            }
        }

        public int NeededPoints
        {
            // Threshold that pointsGained must reach before one removal cycle runs.
            get { return 50; }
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
        /// Tick target, scheduled once per second by Start.
        /// </summary>
        public void addToPool()
        {
            // Because the test is >= rather than ==, a count that overshoots still triggers. At
            // 53, for example, the cycle runs and the reset to 0 discards the 3 extra points.
            if (pointsGained >= NeededPoints)
            {
                pointsGained = 0;
                // manager must be non-null at this point. With Output at 3, Rubbish is lowered by
                // 3 per completed cycle.
                manager.Rubbish-=Output;
            }
            // Runs after the threshold check on every tick. Any change Pool makes to pointsGained
            // is first compared with NeededPoints on the next tick, one second later.
            this.Pool();
        }

        public int CapacityIncress
        {
            get
            {
                // Always 0, regardless of level.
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
                // 0.52 per minute at the default level, 0.63 at level 2 and 1.15 at level 3.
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
            get { return "RubbishDump"; }
        }

        public void Update() { }
        
        public void OnClick()
        {
        }

        public void Start()
        {
            // First call after 1 second, then every second. The method is looked up by its string
            // name.
            InvokeRepeating("addToPool", 1f, 1f);
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        public int Gem
        {
            get { return 100; }
        }

        public int unlockCost
        {
            get { return 2; }
        }

        public bool CanBoost
        {
            // Fixed at false, so this room always reports that it cannot be boosted.
            get { return false; }
        }
    }
}
