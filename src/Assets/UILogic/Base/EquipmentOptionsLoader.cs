/*
 * Builds a horizontal row of equipment buttons from the warehouse list in the save data. There is
 * one button per distinct item ID, and the row can be filtered to one equipment type. BuildContent
 * scrolls the container back, destroys old children through ClearContent, and adds an Unequip
 * button first when a type is given. It then adds a button for each matching item showing name,
 * description, stack count, positive stats, rarity colour and icon. Every button gets the
 * character, its equipment and this loader, so the button can ask the loader to rebuild the row.
 * The counter i sets each button's x position and the final container width.
 */
using UnityEngine;

namespace Assets.UILogic.Base
{
    using System.Linq;
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Character;
    using Assets.GameLogic.Webservices;
    using UnityEngine.UI;

    public class EquipmentOptionsLoader : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned for every entry; it must carry an EquipmentButton whose Name, description,
        /// AmountText, stats, Icon and header images are wired.
        /// </summary>
        public GameObject ButtonGameObject;
        /// <summary>
        /// Icon sprites used only for the Unequip entry, picked by the requested equipment type.
        /// </summary>
        public Sprite WeaponSprite;
        public Sprite ArmorSprite;
        public Sprite MiscSprite;
        /// <summary>
        /// When set, its sell-and-deconstruct panel is handed to every item button.
        /// </summary>
        public WarehouseMenuManager WarehouseMenuManager;

        /// <summary>
        /// A null equipType lists every warehouse item with no Unequip entry; a non-null type adds
        /// the Unequip entry and lists only items of that type.
        /// </summary>
        public void BuildContent(Character character, Assets.GameLogic.Character.Equipment.EquipmentType? equipType)
        {
            base.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            Equipment equipment = new Equipment();
            EquipmentButton newButton = new EquipmentButton();
            this.ClearContent();
            GameObject newButtonGameObject;
            // Slot counter starting at 1; x is i*300 - 175, so slot 1 sits at 125, slot 2 at 425,
            // slot 3 at 725.
            int i = 1;
            if (equipType != null)
            {
                newButtonGameObject = Instantiate(ButtonGameObject, base.gameObject.transform);
                newButtonGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3((i * 300) - (175), 0);
                newButtonGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                newButton = newButtonGameObject.GetComponent<EquipmentButton>();
                newButton.Name.text = "Unequip";
                newButton.description.text = "Unequip this item";
                // Hides the whole amount badge by switching off the parent of the amount text.
                newButton.AmountText.gameObject.transform.parent.gameObject.SetActive(false);
                // With a null character the button keeps whatever character the prefab holds.
                if (character != null)
                {
                    newButton.character = character;
                }

                // The Unequip entry carries a placeholder equipment with ID 0 and the requested
                // type, not a warehouse item.
                newButton.equipment = new Equipment() { ID = 0, EquipType = (Equipment.EquipmentType)equipType };
                newButton.loader = this;
                Sprite tempSprite = new Sprite();
                if (equipType == Equipment.EquipmentType.Weapon)
                {
                    tempSprite = this.WeaponSprite;
                }
                else if (equipType == Equipment.EquipmentType.Armor)
                {
                    tempSprite = this.ArmorSprite;
                }
                else if (equipType == Equipment.EquipmentType.Misc)
                {
                    tempSprite = this.MiscSprite;
                }

                newButton.Icon.sprite = tempSprite;
                i++;
            }

            // Distinct gives one button per item ID even when the warehouse stores the ID several
            // times; the copies are counted for the amount text.
            var itemIDs = SaveManager.GameSave.Warehouse.Distinct().ToList();
            foreach (var itemID in itemIDs)
            {
                // First throws when no equipment matches the ID (and the type, if filtering), and
                // the catch then skips the item before any button is made or i advanced, so
                // filtered-out items leave no gap in the row.
                try
                {
                    if (equipType != null)
                    {
                        equipment = StaticData.ListOfEquipment.First(e => e.ID == itemID && e.EquipType == equipType);
                    }
                    else
                    {
                        equipment = StaticData.ListOfEquipment.First(e => e.ID == itemID);
                    }

                    newButtonGameObject = Instantiate(ButtonGameObject, base.gameObject.transform);
                    newButtonGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3((i * 300) - (175), 0);
                    newButtonGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    newButton = newButtonGameObject.GetComponent<EquipmentButton>();
                    newButton.Name.text = equipment.Name;
                    newButton.description.text = equipment.Description;
                    if (character != null)
                    {
                        newButton.character = character;
                    }
                    newButton.equipment = equipment;
                    newButton.loader = this;
                    // Counts over the full warehouse list, so an ID stored three times shows "X
                    // 3".
                    newButton.AmountText.text = "X " + SaveManager.GameSave.Warehouse.Count(e => e == itemID);
                    if (this.WarehouseMenuManager != null)
                    {
                        newButton.SellAndDeconstructPanel = this.WarehouseMenuManager.SellAndDeconstructPanel;
                    }

                    // Appends one label per positive stat to the stats text already on the prefab,
                    // skipping zero or negative stats; attack 5 and strength 2 give "Attack :5
                    // Str+2  ".
                    Text desc = newButton.stats;
                    {
                        if (equipment.attack > 0)
                        {
                           
                            desc.text = desc.text + "Attack :" + equipment.attack + "  " ;
                        }

                        if (equipment.defence > 0)
                        {
                           
                            desc.text = desc.text + "Defence :" + equipment.defence + "  ";
                        }

                        if (equipment.abillityIntelligence > 0)
                        {
                            
                            desc.text = desc.text + "Int+" + equipment.abillityIntelligence + "  ";
                        }

                        if (equipment.abillityAgility > 0)
                        {
                            
                            desc.text = desc.text + "Agi+" + equipment.abillityAgility + "  ";
                        }

                        if (equipment.abillityStrength > 0)
                        {
                            
                            desc.text = desc.text + "Str+" +equipment.abillityStrength + "  ";
                        }

                        if (equipment.abillityPerception > 0)
                        {
                            
                            desc.text = desc.text + "Per+" + equipment.abillityPerception + "  ";
                        }

                        if (equipment.abillitySpeech > 0)
                        {
                           
                            desc.text = desc.text + "Spe+" + equipment.abillitySpeech + "  ";
                        }
                    }
                    // Basic is the default: white header and Basic label unless a threshold below
                    // matches; in that case the amount header keeps its prefab colour.
                    newButton.HeaderImage.color = Color.white;
                    if(newButton.RarityText != null)
                        newButton.RarityText.text = "Rarity: Basic";
                    // Checked from high to low: above 799 is Legendary, 500 to 799 Rare, 250 to
                    // 499 Uncommon, 249 or less stays Basic; rarity 600 fails the first test and
                    // lands on Rare. RarityText is null-checked because the prefab may lack it.
                    if (equipment.rarity > 799)
                    {
                        if (newButton.RarityText != null)
                            newButton.RarityText.text = "Rarity: Legendary";
                        newButton.HeaderImage.color = new Color(0.96f, 0.79f, 0.239f);
                        newButton.HeaderAmmountImage.color = new Color(0.96f, 0.79f, 0.239f);
                    }
                    else if (equipment.rarity > 499)
                    {
                        if (newButton.RarityText != null)
                            newButton.RarityText.text = "Rarity: Rare";
                        newButton.HeaderImage.color = new Color(0.53f, 0.239f, 0.964f);
                        newButton.HeaderAmmountImage.color = new Color(0.53f, 0.239f, 0.964f);
                    }
                    else if (equipment.rarity > 249)
                    {
                        if (newButton.RarityText != null)
                            newButton.RarityText.text = "Rarity: Uncommon";
                        newButton.HeaderImage.color = new Color(0.38f, 0.623f, 0.956f);
                        newButton.HeaderAmmountImage.color = new Color(0.38f, 0.623f, 0.956f);
                    }

                    // The resource path is IconPath, a slash, then the numeric item ID.
                    newButton.Icon.sprite = Resources.Load<Sprite>(equipment.IconPath + "/" + equipment.ID);
                    i++;
                    // Recomputed after each item as 300*(i+2); an Unequip entry plus three items
                    // leaves i at 5 and the width at 2100.
                    base.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((300 * (i + 2)), 0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the old children still exist while
        /// BuildContent adds the new ones.
        /// </summary>
        public void ClearContent()
        {
            foreach (Transform child in base.gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
