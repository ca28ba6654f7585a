/*
 * Runs the warehouse menu: it builds the item list through the loader, shows item, potion and
 * chest counts from the save, opens chests and sells health potions. Each chest method removes one
 * chest of its type, hides the menu, hands fixed or random values to the reward handler and
 * reports one Chest objective event; with no chest of that type it opens the in-app purchase
 * screen instead. A sell panel created in open lives under the UI canvas and is destroyed with
 * this menu.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Reward;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.Events;
namespace Assets.UILogic.Base
{
    public class WarehouseMenuManager : MonoBehaviour
    {
        public EquipmentOptionsLoader loader;
        public Manager Manager;
        public SellAndDeconstructPanel SellAndDeconstructPanel;
        public Text CopperText;
        public Text SilverText;
        public Text GoldText;
        public Text PlatinumText;
        public Text CountText;
        public Text PotionText;

        public void open()
        {
            // Looked up again on each open, replacing any Manager set in the inspector.
            Manager = FindObjectOfType<Manager>();
            // Parented to the UI canvas, not to this menu, which is why OnDestroy removes it
            // explicitly.
            GameObject sellPanelGameObject = Instantiate((GameObject)Resources.Load("SellItemPanel"), Manager.uiCanves.transform);
            // Stretches the panel to the canvas but inset 100 units from top and bottom.
            sellPanelGameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, -100);
            sellPanelGameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 100);
            sellPanelGameObject.transform.localScale = new Vector3(1, 1, 1);
            sellPanelGameObject.SetActive(false);

            SellAndDeconstructPanel = sellPanelGameObject.GetComponent<SellAndDeconstructPanel>();

            // Back reference so the loader can reach this menu and its sell panel.
            loader.WarehouseMenuManager = this;
           

            PotionText.text = "x " + SaveManager.GameSave.HealthPotions;

            // A cap of one million or more is treated as no limit and shown as "unlimited";
            // otherwise e.g. "42/100".
            if (SaveManager.GameSave.maxItems < 1000000)
            {
                CountText.text = SaveManager.GameSave.Warehouse.Count + "/" + SaveManager.GameSave.maxItems;
            }
            else
            {
                CountText.text = "unlimited";
            }
            SelectionUtility.clearMenus();
            // Must run before the menu is shown so the list is filled on first display.
            loader.BuildContent(null, null);
            gameObject.SetActive(true);

            // Counts are only taken here, so they refresh on the next open rather than after a
            // chest is opened.
            CopperText.text = "X " + SaveManager.GameSave.Chests.Count(e => e.ChestType == Chest.chestType.copper);
            SilverText.text = "X " + SaveManager.GameSave.Chests.Count(e => e.ChestType == Chest.chestType.silver);
            GoldText.text = "X " + SaveManager.GameSave.Chests.Count(e => e.ChestType == Chest.chestType.gold);
            PlatinumText.text = "X " + SaveManager.GameSave.Chests.Count(e => e.ChestType == Chest.chestType.platinum);

        }

        public void openCopperChest()
        {
            // Any() guards First(), which would throw on an empty match.
            if (SaveManager.GameSave.Chests.Any(e => e.ChestType == Chest.chestType.copper))
            {
                SaveManager.GameSave.Chests.Remove(SaveManager.GameSave.Chests.First(e => e.ChestType == Chest.chestType.copper));
                gameObject.SetActive(false);
                Manager.RewardsHandle.ChestOpened(0, 500, 3);
                GameEvents.eventTrigered(Objective.objectiveType.Chest, 1, Manager);
            }
            else
            {
                Manager.OpenIAP();
                gameObject.SetActive(false);
            }
        }
        public void openSilverChest()
        {
            if (SaveManager.GameSave.Chests.Any(e => e.ChestType == Chest.chestType.silver))
            {
                SaveManager.GameSave.Chests.Remove(SaveManager.GameSave.Chests.First(e => e.ChestType == Chest.chestType.silver));
                gameObject.SetActive(false);
                Manager.RewardsHandle.ChestOpened(0, 500, 5);
                GameEvents.eventTrigered(Objective.objectiveType.Chest, 1, Manager);
            }
            else
            {
                Manager.OpenIAP();
                gameObject.SetActive(false);
            }
        }

        public void openGoldChest()
        {
            if (SaveManager.GameSave.Chests.Any(e => e.ChestType == Chest.chestType.gold))
            {
                SaveManager.GameSave.Chests.Remove(SaveManager.GameSave.Chests.First(e => e.ChestType == Chest.chestType.gold));
                gameObject.SetActive(false);
                // Unity's integer Random.Range excludes the upper bound, so this yields 300 to
                // 849.
                Manager.RewardsHandle.ChestOpened(0, UnityEngine.Random.Range(300, 850), 5);
                GameEvents.eventTrigered(Objective.objectiveType.Chest, 1, Manager);
            }
            else
            {
                Manager.OpenIAP();
                gameObject.SetActive(false);
            }
        }
        public void openPlatinumChest()
        {
            // Count > 0 plays the same guard role as Any() in the other chest methods.
            if (SaveManager.GameSave.Chests.Count(e => e.ChestType == Chest.chestType.platinum) > 0)
            {
                SaveManager.GameSave.Chests.Remove(SaveManager.GameSave.Chests.First(e => e.ChestType == Chest.chestType.platinum));
                gameObject.SetActive(false);
                Manager.RewardsHandle.ChestOpened(100, UnityEngine.Random.Range(400, 900), 4, 1);
                GameEvents.eventTrigered(Objective.objectiveType.Chest, 1, Manager);
            }
            else
            {
                Manager.OpenIAP();
                gameObject.SetActive(false);
            }

        }

        public void buyPotions()
        {
            // A potion costs 100 gold; with 150 gold the player gets one potion and 50 gold left.
            if (Manager.Gold >= 100)
            {
                SaveManager.GameSave.HealthPotions++;
                Manager.Gold -= 100;
                PotionText.text = "x " + SaveManager.GameSave.HealthPotions;
            }
            else
            {
                Manager.PopUpNotification.open("Not enough", "Gold");
            }
        }

        public void OnDestroy()
        {
            // Null when open was never called, so there is no panel to remove.
            if (this.SellAndDeconstructPanel != null)
            {
                Destroy(this.SellAndDeconstructPanel.gameObject);
            }
        }
    }

}
