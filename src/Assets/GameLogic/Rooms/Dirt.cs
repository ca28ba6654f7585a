/*
 * A basic ground tile: ID 0, the Dirt category, zero costs and levels, size 1 and a 100 gem price.
 * Clicking it in build mode asks the manager to complete a build on this tile; otherwise it does
 * nothing.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.RoomInterfaces;
using UnityEngine;

namespace Assets.GameLogic.Rooms
{
    class Dirt : MonoBehaviour, IRooms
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

        private string _imageFolder;

        private float _equipmentCostPerMin;

        private DateTime _updatedDateTime;

        private string _description;
        private Manager _manager;
        private List<Character.Character> _character;
        private List<IEnemy> _assignedEnemys;

        private int _gem;
        private int _unlockCost;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return "Dirt"; }
        }

        public int ID
        {
            get { return 0; }
        }

        public RoomCategory Category
        {
            get { return RoomCategory.Dirt; }
        }

        public Abilitys Ability
        {
            get { return Abilitys.Endurance; }
        }

        public int RecruitsNeeded
        {
            get { return 0; }
        }

        public int BaseCost
        {
            get { return 0; }
        }

        public int IncressInCost
        {
            get { return 0; }
        }

        public int UpgradeCostLV2
        {
            get { return 0; }
        }

        public int UpgradeCostLV3
        {
            get { return 0; }
        }

        /// <summary>
        /// Writing a level stores 0 whatever value is given, and reading always returns 0. Dirt
        /// therefore never reports a level above 0.
        /// </summary>
        public int CurrentLevel
        {
            get { return 0; }
            set { _currentLevel = 0; }
        }

        public int BaseSize
        {
            get { return 1; }
        }

        public string imageFolder
        {
            get { return "Dirt"; }
        }

        public float EquipmentCostPerMin
        {
            get { return 0f; }
        }

        public string Description
        {
            get { return "na"; }
        }

        /// <summary>
        /// Characters, enemies and the update time are simply stored. They stay null or default
        /// until other code assigns them.
        /// </summary>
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
        /// Only build mode reacts. The manager receives this tile's GameObject and completes the
        /// build there. Clicks in any other state are dropped.
        /// </summary>
        public void OnClick()
        {
            if (manager.State == state.buildMode)
            {
                manager.compleatBuild(gameObject);
            }
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        /// <summary>
        /// The 100 gem price is constant and matches the Background room.
        /// </summary>
        public int Gem
        {
            get { return 100; }
        }

        /// <summary>
        /// _unlockCost is never set inside this class, so the value returned is 0.
        /// </summary>
        public int unlockCost
        {
            get { return _unlockCost; }
        }
    }
}
