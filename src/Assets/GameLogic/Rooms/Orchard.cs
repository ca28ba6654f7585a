/*
 * Models a food room that ripens over time and is harvested by a click. Start schedules addToPool
 * every second; once pointsGained reaches NeededPoints, addToPool spawns a 'selectFood' marker
 * under the GameObject and sets isReadyForColection. OnClick then destroys the marker, adds Output
 * apples to the shared Manager, clears progress and saves the room. The flag and the marker are
 * set together and must stay paired.
 */
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.Rooms
{
    class Orchard : MonoBehaviour,IRooms,IProductionRoom,ICapacityRoom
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
        private int _pointsGained;
        private List<IEnemy> _assignedEnemys;
        private int _gem;
        private int _unlockCost;
        private bool _canBoost;

        public Manager manager
        {
            get
            {
                return this._manager;
            }
            set
            {
                this._manager = value;
            }
        }

        public string Name => "Orchard";

        public int ID => 9;

        public RoomCategory Category => RoomCategory.Production;

        public Abilitys Ability => Abilitys.Strength;

        public int RecruitsNeeded => 0;

        /// <summary>
        /// Example, with two orchards already saved and a reduction of 0.85: (250 + 250 * 2) * 0.85
        /// = 637.5, which is truncated to 637.
        /// </summary>
        public int BaseCost => (int)((250 + IncressInCost * SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction());

        public int IncressInCost => 250;

        public int UpgradeCostLV2 => 1000;

        public int UpgradeCostLV3 => 2500;

        public int CurrentLevel { get => _currentLevel; set => _currentLevel = value; }
        public int BaseSize => 1;

        public string Description => "Orchards will allow you to grow apples to feed your apprentices";

        public List<Character.Character> AssignedCharacter
        {
            get
            {
                return this._character;
            }
            set
            {
                this._character = value;
            }
        }

        public DateTime UpdatedDateTime
        {
            get
            {
                return this._updatedDateTime;
            }
            set
            {
                this._updatedDateTime = value;
            }
        }

        public int Capacity => 90;

        /// <summary>
        /// All levels yield 100 apples per collection.
        /// </summary>
        public int Output
        {
            get
            {
                switch (CurrentLevel)
                {
                    case 2: return 100;
                    case 3: return 100;
                    default: return 100;
                }
            }
        }

        public int NeededPoints => 600;

        public int pointsGained { get => _pointsGained; set => _pointsGained = value; }

        public bool isReadyForColection { get => _isReadyForColection; set => _isReadyForColection = value; }

        public CapacityTypes CapacityType => CapacityTypes.Food;

        /// <summary>
        /// The marker is spawned only when three checks hold: points have reached 600, no
        /// 'selectFood' child exists yet (so repeated ticks don't stack markers), and no raid is
        /// running. The scene-wide Raid lookup runs only after the first two checks pass, and it
        /// needs a Raid object in the scene. Pool runs on every tick either way.
        /// </summary>
        public void addToPool()
        {
            if (pointsGained >= NeededPoints && gameObject.transform.Find("selectFood") == null && !FindObjectOfType<Assets.GameLogic.Raid.Raid>().isInRaid)
            {
                GameObject selectBox = Instantiate(manager.SelectCollectionFood, gameObject.transform, false);
                selectBox.name = "selectFood";
                isReadyForColection = true;
            }
            this.Pool();
        }


        /// <summary>
        /// Levels 2 and 3 give 50 and 75; any other level, including 0, gives 25.
        /// </summary>
        public int CapacityIncress {
            get {
                switch (CurrentLevel)
                {
                    case 2: return 50;
                    case 3: return 75;
                    default: return 25;
                }
            }
        }

        public float EquipmentCostPerMin
        {
            get
            {
                switch(CurrentLevel)
                {
                    case 2: return 0.63f;
                    case 3: return 1.15f;
                    default: return 0.52f;
                }
            }
        }

        public string imageFolder => "Orchard";

        public void Update()
        {
        }

        /// <summary>
        /// Clearing pointsGained keeps the next tick from spawning a second marker, since Destroy
        /// only removes this one at the end of the frame. The save comes last so it receives the
        /// reset progress and the new timestamp.
        /// </summary>
        public void OnClick()
        {
            if (isReadyForColection)
            {
                // Find returns null when the child is missing, so the ready flag must never be
                // true without the marker.
                Destroy(gameObject.transform.Find("selectFood").gameObject);
                manager.Apples += Output;
                isReadyForColection = false;
                pointsGained = 0;
                manager.AudioSource.clip = manager.FoodCollection;
                manager.AudioSource.Play();

                UpdatedDateTime = DateTime.Now;
                manager.saveGameRoom(gameObject, this);
            }
        }

        public void Start()
        {
            // Unity calls the method by name after one second and then every second, so renaming
            // addToPool silently stops production.
            InvokeRepeating("addToPool", 1, 1);
        }



        public List<IEnemy> AssignedEnemys
        {
            get
            {
                return this._assignedEnemys;
            }
            set
            {
                this._assignedEnemys = value;
            }
        }

        public int Gem => 100;

        public int unlockCost => 0;

        public bool CanBoost => true;
    }
}
