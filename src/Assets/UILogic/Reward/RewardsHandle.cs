/*
 * Shows rewards in a panel one at a time, each popping in from zero scale. ChestGained stores a
 * chest in the save and shows its sprite. The ChestOpened variants draw random equipment IDs, add
 * them to the save's Warehouse, queue them in itemsToAdd and then call NextItem. NextItem shows
 * the next queued item, otherwise the next queued room, otherwise hides the panel, so it is called
 * again to step through the queue. FixedUpdate grows whichever object toGrow points at, using
 * startSize, which each display resets to 0.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Reward
{
    public class RewardsHandle : MonoBehaviour
    {

        public RewardDetails Details;
        public float startSize;
        public GameObject toGrow;
        /// <summary>
        /// Equipment IDs waiting to be shown, consumed from the front by NextItem.
        /// </summary>
        public List<int> itemsToAdd = new List<int>();
        public List<int> RoomToAdd = new List<int>();


        /// <summary>
        /// Records the chest first, then picks the sprite by type index: copper uses index 0 and
        /// platinum uses index 3.
        /// </summary>
        public void ChestGained(Chest.chestType chestType)
        {
            Assets.GameLogic.Webservices.SaveManager.GameSave.Chests.Add(new Chest() { ChestType = chestType });
            switch (chestType)
            {
                case Chest.chestType.copper:
                    this.Details.ChestImage.sprite = this.Details.ChestSprites[0];
                    break;
                case Chest.chestType.silver:
                    this.Details.ChestImage.sprite = this.Details.ChestSprites[1];
                    break;
                case Chest.chestType.gold:
                    this.Details.ChestImage.sprite = this.Details.ChestSprites[2];
                    break;
                case Chest.chestType.platinum:
                    this.Details.ChestImage.sprite = this.Details.ChestSprites[3];
                    break;
            }
            this.gameObject.SetActive(true);
            Details.GoldGameObject.SetActive(false);
            Details.ItemGameObject.SetActive(false);
            Details.ChestImage.gameObject.SetActive(true);
            startSize = 0;
            toGrow = Details.ChestImage.gameObject;
            // Zero scale together with startSize 0 makes FixedUpdate grow the chest image in.
            toGrow.transform.localScale = new Vector3(0, 0, 0);
        }
        /// <summary>
        /// These overloads fill in defaults: this one passes roomchance 4, and the three-argument
        /// one also passes zero legendary items.
        /// </summary>
        public void ChestOpened(int minRarity, int maxRarity, int ammount, int legendery)
        {
            ChestOpened(minRarity, maxRarity, ammount, legendery, 4);
        }
        public void ChestOpened(int minRarity, int maxRarity, int ammount)
        {
            ChestOpened(minRarity, maxRarity, ammount, 0, 4);
        }
        public void ChestOpened(int minRarity, int maxRarity, int ammount, int legenderys, int roomchance)
        {
          
            // Each pick is independent, so the same ID can be drawn more than once; it is then
            // stored and shown more than once.
            for (int i = 0; i < ammount; i++)
            {
                // The rarity bounds are inclusive. The range must match at least one item, because
                // Random.Range(0, 0) returns 0 and indexing an empty array throws. Otherwise the
                // integer Random.Range excludes its upper bound, which always gives a valid index.
                var eq = StaticData.ListOfEquipment.Where(e => e.rarity >= minRarity && e.rarity <= maxRarity);
                var id = eq.ToArray()[(Random.Range(0, eq.Count()))].ID;
                Assets.GameLogic.Webservices.SaveManager.GameSave.Warehouse.Add(id);
                itemsToAdd.Add(id);
                
            }
            for (int i = 0; i < legenderys; i++)
            {
                // Each legendary draw ignores the caller's bounds and takes rarity 900 to 1000.
                var eq = StaticData.ListOfEquipment.Where(e => e.rarity >= 900 && e.rarity <= 1000);
                var id = eq.ToArray()[(Random.Range(0, eq.Count()))].ID;
                Assets.GameLogic.Webservices.SaveManager.GameSave.Warehouse.Add(id);
                itemsToAdd.Add(id);

            }
            NextItem();
        }
        public void ChestOpenedWeaponAndArmor(int minRarity, int maxRarity, int ammount, int roomchance)
        {
            for (int i = 0; i < ammount; i++)
            {
                // Same draw as ChestOpened, but Misc equipment is excluded.
                var eq = StaticData.ListOfEquipment.Where(e => e.rarity >= minRarity && e.rarity <= maxRarity && e.EquipType != Assets.GameLogic.Character.Equipment.EquipmentType.Misc);
                var id = eq.ToArray()[(Random.Range(0, eq.Count()))].ID;
                Assets.GameLogic.Webservices.SaveManager.GameSave.Warehouse.Add(id);
                itemsToAdd.Add(id);

            }
            NextItem();
        }

        public void ChestOpenedJewle(int minRarity, int maxRarity, int ammount, int roomchance)
        {
            for (int i = 0; i < ammount; i++)
            {
                // Only Misc equipment is eligible here.
                var eq = StaticData.ListOfEquipment.Where(e => e.rarity >= minRarity && e.rarity <= maxRarity && e.EquipType == Assets.GameLogic.Character.Equipment.EquipmentType.Misc);
                var id = eq.ToArray()[(Random.Range(0, eq.Count()))].ID;
                Assets.GameLogic.Webservices.SaveManager.GameSave.Warehouse.Add(id);
                itemsToAdd.Add(id);

            }
            NextItem();
        }

        /// <summary>
        /// Credits the gold through the manager and announces it. The renown figure in the message
        /// is always 500.
        /// </summary>
        public void GoldReward(int gold, Manager manager)
        {
            manager.rewardedGold(gold);
            manager.PopUpNotification.open("Objective complete", "+" + gold + " gold +500 Renown");
        }

        public void NextItem()
        {
            // Resets the header to white, so an item below the lowest tier does not keep the
            // previous item's colour.
            Details.equipment.HeaderImage.color = Color.white;

            if (itemsToAdd.Count >= 1)
            {
                // Takes the oldest queued ID and removes it, so each call advances the queue by
                // one.
                var Item = StaticData.ListOfEquipment.FirstOrDefault(e => e.ID == itemsToAdd[0]);
                itemsToAdd.RemoveAt(0);
                Details.equipment.Name.text = Item.Name;
                Details.equipment.Icon.sprite = Resources.Load<Sprite>(Item.IconPath + "/" + Item.ID);
                Details.equipment.description.text = Item.Description;
                Details.equipment.stats.text = string.Empty;
                startSize = 0;
                this.gameObject.SetActive(true);
                Details.GoldGameObject.SetActive(false);
                Details.ItemGameObject.SetActive(true);
                Details.ChestImage.gameObject.SetActive(false);
                // Header colour tiers by rarity: above 799, 500–799 and 250–499. For example,
                // rarity 500 takes the second tier, and rarity 249 stays white.
                if (Item.rarity > 799)
                {
                    Details.equipment.HeaderImage.color = new Color(0.96f, 0.79f, 0.239f);
                }
                else if (Item.rarity > 499)
                {
                    Details.equipment.HeaderImage.color = new Color(0.53f, 0.239f, 0.964f);
                }
                else if (Item.rarity > 249)
                {
                    Details.equipment.HeaderImage.color = new Color(0.38f, 0.623f, 0.956f);
                }

                toGrow = Details.ItemGameObject;
                toGrow.transform.localScale = new Vector3(0, 0, 0);
            }
            else
            {
                if (RoomToAdd.Count >= 1)
                {
                    // Builds the room from its ID's type through a parameterless constructor, so
                    // its name, description and ability can be read.
                    var Item = ((IRooms)System.Activator.CreateInstance(IDMap.getRoomType(RoomToAdd[0])));
                    RoomToAdd.RemoveAt(0);
                    Details.equipment.Name.text = Item.Name;
                    // The icon is cut from the first asset in the room's image folder, as a 500 by
                    // 500 rect starting at the texture's bottom-left corner.
                    Details.equipment.Icon.sprite = Sprite.Create((Texture2D)Resources.LoadAll(Item.imageFolder)[0], new Rect(0, 0, 500, 500), new Vector2());
                    Details.equipment.description.text = Item.Description;
                    Details.equipment.stats.text = Item.Ability.ToString();
                    startSize = 0;
                    this.gameObject.SetActive(true);
                    Details.GoldGameObject.SetActive(false);
                    Details.ItemGameObject.SetActive(true);
                    Details.ChestImage.gameObject.SetActive(false);
                    toGrow = Details.ItemGameObject;
                    toGrow.transform.localScale = new Vector3(0, 0, 0);
                }
                else
                {
                    // Nothing is left in either queue, so the reward panel closes.
                    this.gameObject.SetActive(false);
                }
                
            }
        }

        public void FixedUpdate()
        {
            // Applies a uniform scale of min(1, startSize). Growing 0.05 per step, it reaches full
            // size after 20 fixed steps.
            toGrow.transform.localScale = new Vector3(Mathf.Min(1, startSize), Mathf.Min(1, startSize), Mathf.Min(1, startSize));
            startSize += 0.05f;

        }

    }
}
