/*
 * Implements a capacity room that raises how many people the guild can hold, with no production
 * loop. It has no Start or timer, no points or collection, and OnClick does nothing. Capacity is
 * chosen by CurrentLevel, and BaseCost grows with the number of living quarters already built.
 */
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Raid;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.Rooms
{
    class LivingQuarters : MonoBehaviour, ICapacityRoom, IRooms
    {
        private string _name = "";
        private int _id;
        private RoomCategory _category;
        


     
        


private Manager _manager;
        public List<Character.Character> _character;
        private Abilitys _ability = Abilitys.Speech;
        private int _recruitsNeeded = 0;
        private int _baseCost = 100;
        private int _incressInCost = 100;
        private int _upgradeCostLv2 = 500;
        private int _upgradeCostLv3 = 1500;
        private int _currentLevel = 1;
        private int _baseSize = 1;
        private DateTime _updatedDateTime;
        private string _description;
        private List<IEnemy> _assignedEnemys;
        private int _gem = 100;
        private int _unlockCost;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return "Living Quarters"; }
        }

        /// <summary>
        /// ID also feeds BaseCost through SaveManager.getRoomCount.
        /// </summary>
        public int ID
        {
            get { return 2; }
        }

        public RoomCategory Category
        {
            get { return RoomCategory.Capacity; }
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
            // (100 + 100 × quarters already built) × RoomCostReduction(), truncated to int; with 4
            // built and a reduction of 1.0, 100 + 400 = 500.
            get { return (int)((100 + IncressInCost * SaveManager.getRoomCount(ID)) * StaticData.RoomCostReduction()); }
        }

        public int IncressInCost
        {
            get { return 100; }
        }

        public int UpgradeCostLV2
        {
            get { return 500; }
        }

        public int UpgradeCostLV3
        {
            get { return 1500; }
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
            get { return "Living quarters will allow you to have more recrutes"; }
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

        /// <summary>
        /// Marks the capacity this room adds as people.
        /// </summary>
        public CapacityTypes CapacityType
        {
            get { return CapacityTypes.People; }
        }

        /// <summary>
        /// Each level returns a full value rather than an increment: 8 at level 1 or any unlisted
        /// level, 10 at level 2 and 12 at level 3.
        /// </summary>
        public int Capacity
        {
            get
            {
                switch (this.CurrentLevel)
                {
                    case 2: return 10;
                    case 3: return 12;
                    default: return 8;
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
            get { return "LivingQuarters"; }
        }


        public void Update()
        {

        }

        

        public void OnClick()
        {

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

        /// <summary>
        /// Returns 0 whatever the private field holds.
        /// </summary>
        public int unlockCost
        {
            get { return 0; }
        }
    }
}
