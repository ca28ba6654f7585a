/*
 * Defines a one-tile training room that raises the Intelligence skill of the characters placed in
 * it. Start schedules addToPool every second. Each tick adds one point of Intelligence experience
 * to each assigned character. It then records the current time in the save's room timestamp grid,
 * at the position parsed from the GameObject's name. The remaining members are fixed tuning values
 * served through IRooms and ITrainingRoom: build and upgrade costs, level-based output and
 * equipment cost, and the gem and unlock figures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.Extensions;
using UnityEngine.EventSystems;

namespace Assets.GameLogic.Rooms
{
    /// <summary>
    /// Usable through either IRooms or ITrainingRoom. It must be attached to a GameObject named
    /// with its grid coordinates, because addToPool parses that name on every tick.
    /// </summary>
    class Library : MonoBehaviour, IRooms, ITrainingRoom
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

        public Manager manager
        {
            get
            {
                return _manager;
            }
            set
            {
                _manager = value;
            }
        }

        public string Name
        {
            get
            {
                return "Library";
            }
        }

        /// <summary>
        /// Type ID 18. BaseCost uses it to ask SaveManager how many libraries already exist.
        /// </summary>
        public int ID
        {
            get
            {
                return 18;
            }
        }

        public RoomCategory Category
        {
            get
            {
                return RoomCategory.Training;
            }
        }

        public Abilitys Ability
        {
            get
            {
                return Abilitys.Intelligence;
            }
        }

        public int RecruitsNeeded
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The cost rises linearly: 250 plus 300 for each existing library, times the reduction
        /// factor, truncated toward zero. With no library yet and a factor of 1.0 the price is 250.
        /// With three libraries it is 250 + 900 = 1150.
        /// </summary>
        public int BaseCost
        {
            get
            {
                return (int)((250 + IncressInCost * SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction());
            }
        }

        public int IncressInCost
        {
            get
            {
                return 300;
            }
        }

        public int UpgradeCostLV2
        {
            get
            {
                return 1500;
            }
        }

        public int UpgradeCostLV3
        {
            get
            {
                return 2500;
            }
        }

        /// <summary>
        /// Read by Output and EquipmentCostPerMin. Levels other than 2 and 3 use the level-1
        /// values.
        /// </summary>
        public int CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
            set
            {
                _currentLevel = value;
            }
        }

        public int BaseSize
        {
            get
            {
                return 1;
            }
        }

        public string Description
        {
            get
            {
                return "This room will increase the intelligence skill of apprentices that use it.";
            }
        }

        public List<Assets.GameLogic.Character.Character> _character;
        /// <summary>
        /// The characters being trained. This list must be non-null before the first addToPool
        /// tick, or the foreach there throws.
        /// </summary>
        public List<Assets.GameLogic.Character.Character> AssignedCharacter
        {
            get
            {
                return _character;
            }
            set
            {
                _character = value;
            }
        }

        public DateTime UpdatedDateTime
        {
            get
            {
                return _updatedDateTime;
            }
            set
            {
                _updatedDateTime = value;
            }
        }

        private int _neededPoints;

        private bool _isReadyForColection;

        private int _capacity;

        private int _output;

        private int _pointsGained;

        private List<IEnemy> _assignedEnemys;

        /// <summary>
        /// Backed by _capacity, which this class never sets, so it reads as 0.
        /// </summary>
        public int Capacity
        {
            get
            {
                return _capacity;
            }
        }

        /// <summary>
        /// Returns 1 at level 1 or any unlisted level, 2 at level 2 and 3 at level 3.
        /// </summary>
        public int Output
        {
            get
            {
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

        /// <summary>
        /// A constant 2000 for the interface. Nothing in this class checks pointsGained against it.
        /// </summary>
        public int NeededPoints
        {
            get
            {
                return 2000;
            }
        }

        public int pointsGained
        {
            get
            {
                return _pointsGained;
            }
            set
            {
                _pointsGained = value;
            }
        }

        public bool isReadyForColection
        {
            get
            {
                return _isReadyForColection;
            }
            set
            {
                _isReadyForColection = value;
            }
        }

        public CapacityTypes CapacityType
        {
            get
            {
                return CapacityTypes.People;
            }
        }

        /// <summary>
        /// Runs once a second because Start schedules it by its string name, so a rename would
        /// break the schedule silently. Every assigned character gains 1 Intelligence experience
        /// per call. Two characters over 30 seconds gain 30 each.
        /// </summary>
        public void addToPool()
        {
            foreach (Character.Character character in AssignedCharacter)
            {
                character.addSkillExp(Ability, 1);
            }

            // Splits the object name on commas and parses the first two parts as grid indices. For
            // example, "1,5" writes DateTime.Now into RoomsLastUpDateTimes[1,5]. A name that does
            // not parse makes int.Parse throw on every tick.
            SaveManager.GameSave.RoomsLastUpDateTimes[int.Parse(gameObject.name.Split(',')[0]), int.Parse  (gameObject.name.Split(',')[1])] = DateTime.Now;
        }

        /// <summary>
        /// All levels return 0, so upgrading a training room adds no capacity.
        /// </summary>
        public int CapacityIncress
        {
            get
            {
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

        /// <summary>
        /// Running cost per minute is 0.52 at level 1 and any unlisted level, 0.63 at level 2 and
        /// 1.15 at level 3.
        /// </summary>
        public float EquipmentCostPerMin
        {
            get
            {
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
            get
            {
                return "library";
            }
        }

        /// <summary>
        /// Empty, because the room's work is driven by the one-second invoke rather than every
        /// frame.
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// Empty, because experience is granted on each tick and there is no collection step.
        /// </summary>
        public void OnClick()
        {

        }



        /// <summary>
        /// Delays the first tick by 1 second, then repeats every 1 second until the invoke is
        /// cancelled or the object is destroyed.
        /// </summary>
        public void Start()
        {
            InvokeRepeating("addToPool", 1.0f, 1.0f);
        }

        public List<IEnemy> AssignedEnemys
        {
            get
            {
                return _assignedEnemys;
            }
            set
            {
                _assignedEnemys = value;
            }
        }

        private int _gem;
        /// <summary>
        /// Returns a fixed 200, the same at every level.
        /// </summary>
        public int Gem
        {
            get
            {
                return 200;
            }
        }

        private int _unlockCost;
        /// <summary>
        /// Returns a fixed 19, one lower than the Games Room's 20.
        /// </summary>
        public int unlockCost
        {
            get
            {
                return 19;
            }
        }
    }
}
