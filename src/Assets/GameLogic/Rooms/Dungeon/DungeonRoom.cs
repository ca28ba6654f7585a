/*
 * A dungeon room that checks every frame whether a character has entered it, then fires its
 * contents once. That means either a quest combat against its first enemy, or an event that gives
 * a health potion, gives random gold or opens the event panel. The character's InQuestCombat flag
 * is set before combat opens, and EventType is reset to None after an event fires, which keeps
 * each from repeating on later frames. Apart from ID and imageFolder, the descriptive properties
 * read private fields that this class never assigns, so they return defaults.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.QuestsAndExploring;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;
using Assets.UILogic.Combat;
using UnityEngine.UI;

namespace Assets.GameLogic.Rooms.Dungeon
{
    public class DungeonRoom : MonoBehaviour, iDungeonRoom, IRooms
    {
        private Manager _manager;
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

        private int _gem;

        private string _imageFolder;

        private float _equipmentCostPerMin;

        private string _description;

        private List<Character.Character> _assignedCharacter;
        private List<IEnemy> _assignedEnemys;
        private int _unlockCost;
        private DateTime _updatedDateTime;
        private QuestEvents _events;

        private List<QuestEnemy> _enemysEnemy;

        /// <summary>
        /// Update handles Trap, HealthDrop and GoldDrop; Enemy, None and EndRoom have no branch
        /// there and leave the room unchanged.
        /// </summary>
        public enum DEventType
        {
            Trap,
            Enemy,
            HealthDrop,
            GoldDrop,
            None,
            EndRoom,
        }
        /// <summary>
        /// This field is public so it can be set directly; the EventType property reads and writes
        /// this same field.
        /// </summary>
        public DEventType _eventType;
        private DungeonRoomEvent _dungionEvent;

        public Manager manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int ID
        {
            get { return 21; }
        }

        public RoomCategory Category
        {
            get { return _category; }
        }

        public Abilitys Ability
        {
            get { return _ability; }
        }

        public int RecruitsNeeded
        {
            get { return _recruitsNeeded; }
        }

        public int BaseCost
        {
            get { return _baseCost; }
        }

        public int IncressInCost
        {
            get { return _incressInCost; }
        }

        public int UpgradeCostLV2
        {
            get { return _upgradeCostLv2; }
        }

        public int UpgradeCostLV3
        {
            get { return _upgradeCostLv3; }
        }

        public int CurrentLevel
        {
            get { return _currentLevel; }
            set { _currentLevel = value; }
        }

        public int BaseSize
        {
            get { return _baseSize; }
        }

        public int Gem
        {
            get { return _gem; }
        }

        public string imageFolder
        {
            get { return "DungeonRoom"; }
        }

        public float EquipmentCostPerMin
        {
            get { return _equipmentCostPerMin; }
        }

        public string Description
        {
            get { return _description; }
        }

        public List<Character.Character> AssignedCharacter
        {
            get { return _assignedCharacter; }
            set { _assignedCharacter = value; }
        }

        public List<IEnemy> AssignedEnemys
        {
            get { return _assignedEnemys; }
            set { _assignedEnemys = value; }
        }

        public int unlockCost
        {
            get { return _unlockCost; }
        }

        public DateTime UpdatedDateTime
        {
            get { return _updatedDateTime; }
            set { _updatedDateTime = value; }
        }

        /// <summary>
        /// Clicking a dungeon room has no effect.
        /// </summary>
        public void OnClick()
        {
        }

        public QuestEvents events
        {
            get { return _events; }
            set { _events = value; }
        }

        public List<QuestEnemy> EnemysEnemy
        {
            get { return _enemysEnemy; }
            set { _enemysEnemy = value; }
        }

        public void Update()
        {
            // All five checks must pass: an assignment list exists, it is not empty, the first
            // character is not already fighting, an enemy list is present, and a Character object
            // sits under this room. Setting InQuestCombat before Open stops the next frame from
            // opening the same fight again. EnemysEnemy must hold at least one entry because only
            // index 0 is read.
            if (AssignedCharacter != null && AssignedCharacter.Count > 0 && !AssignedCharacter[0].InQuestCombat && EnemysEnemy != null && gameObject.GetComponentInChildren<Character.Character>() != null)
            {
                AssignedCharacter[0].InQuestCombat = true;
                manager.CombatLogic.Open(AssignedCharacter[0], EnemysEnemy[0], this);
            }
            // Each event branch also needs the character under this room, and sets EventType to
            // None afterwards so the reward is given only once. The combat and event checks are
            // independent, so both can fire in the same frame.
            if (AssignedCharacter != null && AssignedCharacter.Count > 0 && gameObject.GetComponentInChildren<Character.Character>() != null && EventType == DEventType.HealthDrop)//if healthountain, once player in the room give a health potion and all that jazz
            {
                SaveManager.GameSave.HealthPotions++;
                manager.PopUpNotification.open("Health Potion Found", "+1");
                EventType = DEventType.None;
            }
            if (AssignedCharacter != null && AssignedCharacter.Count > 0 && gameObject.GetComponentInChildren<Character.Character>() != null && EventType == DEventType.GoldDrop)
            {
                // The integer form of Random.Range excludes the upper bound, so the gold found is
                // between 50 and 249.
                var gold = UnityEngine.Random.Range(50, 250);
                manager.Gold += gold;
                manager.PopUpNotification.open("Gold Found", "+" + gold);
                EventType = DEventType.None;
            }//grab gold
            if (AssignedCharacter != null && AssignedCharacter.Count > 0 && gameObject.GetComponentInChildren<Character.Character>() != null && EventType == DEventType.Trap)
            {
                // The trap only activates the manager's event panel; no damage or reward is
                // applied in this method.
                manager.EventPannel.gameObject.SetActive(true);
                EventType = DEventType.None;
            }//put the event panel here if needed
        }

        public DEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public DungeonRoomEvent dungionEvent
        {
            get { return _dungionEvent; }
            set { _dungionEvent = value; }
        }
    }
}
