/*
 * Row button for one piece of equipment: equip swaps it onto the character, and reset rebuilds the
 * loader's list for its slot type. Sell and deconstruct open a shared panel with the item ID, a
 * value and a deconstruct flag.
 */
using Assets.GameLogic.Character;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    public class EquipmentButton : MonoBehaviour
    {
        public Image Icon;
        public Text Name;
        public Text description;
        public Text stats;
        public Text AmountText;
        public Character character;
        public Equipment equipment;
        public EquipmentOptionsLoader loader;
        public SellAndDeconstructPanel SellAndDeconstructPanel;
        public Text RarityText;
        public Image HeaderImage;
        public Image HeaderAmmountImage;
        public void equip()
        {
            character.SwapEquipment(equipment, false);
        }

        public void reset()
        {
            loader.BuildContent(character, equipment.EquipType);
        }

        public void deconstruct()
        {
            // The deconstruction value is rarity divided by ten; selling uses the item's cost.
            SellAndDeconstructPanel.open(equipment.ID, equipment.rarity/ 10, true,loader);
        }

        public void sell()
        {
            SellAndDeconstructPanel.open(equipment.ID, equipment.cost, false, loader);
        }
    }
}
