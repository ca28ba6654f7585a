/*
 * Runs a production room that, once started, polls every second to see whether enough points have
 * built up. When they have, it places a collection marker under itself and flags itself ready.
 * Clicking a ready room turns the stock into a reward through the manager's rewards handler,
 * resets the points and timestamp, and saves the room. The child name "selectWorkshop" ties the
 * polling and click paths together: it stops duplicate markers and is what the click destroys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;
using Assets.GameLogic.Raid;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;
using Manager = Assets.GameLogic.Base.Manager;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Assets.GameLogic.Enemy;

namespace Assets.GameLogic.Rooms {
  internal class Workshop : MonoBehaviour, IRooms, IProductionRoom, ICapacityRoom {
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
    int _neededPoints;
    bool _isReadyForColection;
    int _capacity;
    int _output;
    int _pointsGained;
    List<IEnemy> _assignedEnemys;
    int _gem;
    int _unlockCost;
    bool _canBoost;

    public Manager manager {
      get { return _manager; }
      set { _manager = value; }
    }

    public string Name {
      get { return "Workshop"; }
    }

    public int ID {
      get { return 5; }
    }

    public RoomCategory Category {
      get { return RoomCategory.Production; }
    }

    public Abilitys Ability {
      get { return Abilitys.Strength; }
    }

    public int RecruitsNeeded {
      get { return 0; }
    }

    /// <summary>
    /// Cost is 150 plus 500 per existing room of ID 5, times the reduction factor, truncated to
    /// int. One existing room at a factor of 1.0 gives 150 + 500 = 650.
    /// </summary>
    public int BaseCost {
      get { return (int) ((150 + IncressInCost*SaveManager.getRoomCount(this.ID))*StaticData.RoomCostReduction()); }
    }

    public int IncressInCost {
      get { return 500; }
    }

    public int UpgradeCostLV2 {
      get { return 1500; }
    }

    public int UpgradeCostLV3 {
      get { return 2500; }
    }

    public int CurrentLevel {
      get { return _currentLevel; }
      set { _currentLevel = value; }
    }

    public int BaseSize {
      get { return 1; }
    }

    public string Description {
      get { return "Workshop will create random equipment that will be usfull for your guild recrutes" ; }
    }

    public List<Character.Character> AssignedCharacter {
      get { return _character; }
      set { _character = value; }
    }

    public DateTime UpdatedDateTime {
      get { return _updatedDateTime; }
      set { _updatedDateTime = value; }
    }

    public int Capacity {
      get { return _capacity; }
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

    public int NeededPoints {
      get { return 10000; }
    }

    public int pointsGained {
      get { return _pointsGained; }
      set { _pointsGained = value; }
    }

    public bool isReadyForColection {
      get { return _isReadyForColection; }
      set { _isReadyForColection = value; }
    }

    public CapacityTypes CapacityType {
      get { return CapacityTypes.People; }
    }


    /// <summary>
    /// Called every second by InvokeRepeating. A marker is made only when pointsGained has reached
    /// 10000, no marker child exists yet and the Raid object reports no raid in progress. Pool()
    /// runs on every tick whatever the outcome.
    /// </summary>
    public void addToPool()
    {
      if (pointsGained >= NeededPoints && gameObject.transform.Find("selectWorkshop")==null && !FindObjectOfType<Assets.GameLogic.Raid.Raid>().isInRaid)
      {
          // create the collection marker as a child of this room
          GameObject selectBox =Instantiate(manager.SelectCollectionWorkshopGameObject,
              gameObject.transform, false);
          // The name must stay "selectWorkshop", because both the duplicate check above and
          // OnClick find the marker by it.
          selectBox.name = "selectWorkshop";
        isReadyForColection = true;
      }
      this.Pool();
    }

    public int CapacityIncress {
      get {
        switch (CurrentLevel) {
          case 2:
            return 0;
          case 3:
            return 0;
          default:
            return 0;
        }
      }
    }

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
      get { return "Workshop"; }
    }


    public void Update()
    {
    }

    /// <summary>
    /// A full warehouse blocks collection before anything changes. With maxItems at 30 and 30
    /// stored items, the player gets a help message, and the marker, flag and points stay as they
    /// were.
    /// </summary>
    public void OnClick()
    {
        if (isReadyForColection && (SaveManager.GameSave.maxItems <= SaveManager.GameSave.Warehouse.Count))
        {
            manager.HelpMenu.openHelp("No more space for items, please build more warehouse rooms or purchasing the Max Warehouse Space. \n \n Current capacity: " + SaveManager.GameSave.maxItems);
            return;
        }


      if (isReadyForColection) {
        Destroy(gameObject.transform.Find("selectWorkshop").gameObject);
        // Random.Range with int bounds excludes the maximum, so with a crafting boost of 1.0 the
        // amount falls between 100 and 299.
        manager.RewardsHandle.ChestOpened(0,
          Random.Range(100, (int) (300*StaticData.CraftingBoost())), 1, 0);
        isReadyForColection = false;
        // Zeroing the points means the marker cannot reappear until 10000 points build up again.
        // State is reset before saveGameRoom so that the save records the room as collected.
        pointsGained = 0;
        UpdatedDateTime = DateTime.Now;
        manager.saveGameRoom(gameObject, this);
      }
    }

    public void Start()
    {
        // The first call comes after one second, then one follows every second.
        InvokeRepeating("addToPool", 1, 1);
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
        return 3;
      }
    }

    public bool CanBoost {
      get { return true; }
    }
  }
}
