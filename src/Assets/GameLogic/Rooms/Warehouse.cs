/*
 * Defines a capacity room for items. Its cost, size and level-based stats are fixed values. Its
 * only mutable state is its level, timestamp, manager, assigned characters and enemies. Values
 * that depend on the level come from switch statements on CurrentLevel, where level 1 and any
 * level other than 2 or 3 share the default branch. Build cost grows with the number of rooms
 * already saved under this room's ID of 6.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Events;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;

namespace Assets.GameLogic.Rooms {
  public class Warehouse : MonoBehaviour, IRooms, ICapacityRoom {
    string _name;
    int _id;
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
    List<IEnemy> _assignedEnemys;
    int _gem;
    int _unlockCost;
    public Manager manager {
      get { return _manager; }
      set { _manager = value; }
    }

    public string Name {
      get { return "Warehouse"; }
    }

    public int ID {
      get { return 6; }
    }

    public RoomCategory Category {
      get { return RoomCategory.Capacity; }
    }

    public Abilitys Ability {
      get { return Abilitys.Strength; }
    }

    public int RecruitsNeeded {
      get { return 0; }
    }

    /// <summary>
    /// Cost is 100 plus 200 for each room of this ID already counted by SaveManager, scaled by the
    /// reduction factor and truncated to int. With two existing rooms and a factor of 0.9: (100 +
    /// 400) * 0.9 = 450.
    /// </summary>
    public int BaseCost {
      get { return (int) ((100 + IncressInCost*SaveManager.getRoomCount(this.ID))*StaticData.RoomCostReduction()); }
    }

    public int IncressInCost {
      get { return 200; }
    }

    public int UpgradeCostLV2 {
      get { return 1000; }
    }

    public int UpgradeCostLV3 {
      get { return 2000; }
    }

    public int CurrentLevel {
      get { return _currentLevel; }
      set { _currentLevel = value; }
    }

    public int BaseSize {
      get { return 1; }
    }

    public string Description {
      get { return
          "The warehouse will increase the amount of equipment and potions that can be held" ; }
    }

    public List<Character.Character> AssignedCharacter {
      get { return _character; }
      set { _character = value; }
    }

    public DateTime UpdatedDateTime {
      get { return _updatedDateTime; }
      set { _updatedDateTime = value; }
    }

    public int Output {
      get {
        switch (CurrentLevel) {
          case 2:
            return 2;
          case 3:
            return 3;
          default:
            return 1;
        }
      }
    }

    public CapacityTypes CapacityType {
      get { return CapacityTypes.Items; }
    }

    /// <summary>
    /// Item capacity by level is 15 at level 1, 20 at level 2 and 30 at level 3. A level of 0 or
    /// above 3 falls to the default and also gives 15.
    /// </summary>
    public int Capacity {
      get {
        switch (CurrentLevel) {
          case 2:
            return 20;
          case 3:
            return 30;
          default:
            return 15;
        }
      }
    }

    /// <summary>
    /// Per-minute equipment cost rises with the level, and the default branch gives level 1's value
    /// of 0.52 to any other level as well.
    /// </summary>
    public float EquipmentCostPerMin {
      get {
        switch (CurrentLevel) {
          case 2:
            return 0.63f;
          case 3:
            return 1.15f;
          default:
            return 0.52f;
        }
      }
    }

    public string imageFolder {
      get { return "Warehouse"; }
    }


    public void Update()
    {
    }

    public void OnClick() {
    }

    public void Start() {
    }

    public List<IEnemy> AssignedEnemys {
      get { return _assignedEnemys; }
      set { _assignedEnemys = value; }
    }

    public int Gem {
      get { return 100; }
    }

    public int unlockCost {
      get {
        return 4;
      }
    }
  }
}
