/*
 * Models a gold room that fills over time and pays out on click. Start schedules addToPool every
 * second; once pointsGained reaches 5000 and no raid is running, addToPool spawns a 'selectPub'
 * marker and sets isReadyForColection. OnClick destroys the marker, adds Output gold to the shared
 * Manager, plays the coin sound, clears progress and saves the room. The ready flag and the marker
 * child are created together and must stay paired.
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
    class Pub : MonoBehaviour,IRooms,IProductionRoom,ICapacityRoom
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

        public string Name => "Pub";

        public int ID => 3;

        public RoomCategory Category => RoomCategory.Production;

        public Abilitys Ability => Abilitys.Speech;

        public int RecruitsNeeded => 0;

        /// <summary>
        /// Cost rises by 150 for each pub already saved. Example with three saved and a reduction
        /// of 1: (250 + 150 * 3) * 1 = 700.
        /// </summary>
        public int BaseCost => (int)((250 + IncressInCost * SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction());

        public int IncressInCost => 150;

        public int UpgradeCostLV2 => 1000;

        public int UpgradeCostLV3 => 2500;

        public int CurrentLevel { get => _currentLevel; set => _currentLevel = value; }
        public int BaseSize => 1;

        public string Description => "Pubs will allow you to generate more gold";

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

        public int Capacity => this._capacity;

        /// <summary>
        /// Every level pays 150 gold per collection.
        /// </summary>
        public int Output
        {
            get
            {
                switch (CurrentLevel)
                {
                    case 2: return 150;
                    case 3: return 150;
                    default: return 150;
                }
            }
        }

        public int NeededPoints => 5000;

        public int pointsGained { get => _pointsGained; set => _pointsGained = value; }

        public bool isReadyForColection { get => _isReadyForColection; set => _isReadyForColection = value; }

        public CapacityTypes CapacityType => CapacityTypes.People;

        /// <summary>
        /// The marker is created only when three checks hold: enough points, no existing
        /// 'selectPub' child (so ticks never stack markers), and no active raid. The Raid lookup
        /// runs only when the first two checks pass, and it requires a Raid object in the scene.
        /// Pool is called on every tick regardless.
        /// </summary>
        public void addToPool()
        {
            if (pointsGained >= NeededPoints && gameObject.transform.Find("selectPub") == null && !FindObjectOfType<Assets.GameLogic.Raid.Raid>().isInRaid)
            {
                GameObject selectBox = Instantiate(manager.SelectCollectionPubGameObject, gameObject.transform, false);
                selectBox.name = "selectPub";
                isReadyForColection = true;
            }
            this.Pool();
        }


        /// <summary>
        /// Every level returns 0.
        /// </summary>
        public int CapacityIncress {
            get {
                switch (CurrentLevel)
                {
                    case 2: return 0;
                    case 3: return 0;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// Returns 0.63 at level 2, 1.15 at level 3, and 0.52 for any other level.
        /// </summary>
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

        public string imageFolder => "Pub";

        public void Update()
        {
        }

        /// <summary>
        /// Acts only while the room is ready. pointsGained goes back to 0 so the next tick can't
        /// spawn another marker while Destroy waits for the end of the frame. The save runs last so
        /// it receives the reset progress and the fresh timestamp.
        /// </summary>
        public void OnClick()
        {
            if (isReadyForColection)
            {
                // Find returns null if the marker is missing, and .gameObject then throws, so the
                // flag must not be true without it.
                Destroy(gameObject.transform.Find("selectPub").gameObject);
                manager.Gold += Output;
                isReadyForColection = false;
                pointsGained = 0;
                manager.AudioSource.clip = manager.CoinCollection;
                manager.AudioSource.Play();

                UpdatedDateTime = DateTime.Now;
                manager.saveGameRoom(gameObject, this);
            }
        }

        public void Start()
        {
            // Invoked by name after one second and then every second.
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

        public int Gem => 150;

        public int unlockCost => 0;

        public bool CanBoost => true;
    }
}
