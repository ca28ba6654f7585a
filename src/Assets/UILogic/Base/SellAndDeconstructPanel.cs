/*
 * Asks the player to confirm selling an item for gold or deconstructing it for gems, then pays
 * out, removes one copy from the save and rebuilds the equipment list. Both open overloads store
 * the item ID, base value and currency and show the prompt. Sell and SellBuilding differ only in
 * removing the ID from the warehouse or the rooms deck. Value applies the haggling boost on every
 * read, so the prompt and the payout agree as long as the boost has not changed in between.
 */
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Webservices;

using Assets.TextData;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    using UnityEngine;

    public class SellAndDeconstructPanel : MonoBehaviour
    {
        public Text MessageText;
        public int ItemID;
        public int value;
        /// <summary>
        /// Stores the raw value and returns it times StaticData.HagglingBoost(), truncated to int;
        /// 100 with a boost of 1.25 reads as 125.
        /// </summary>
        public int Value { get { return (int)(this.value * StaticData.HagglingBoost()); } set { this.value = value; } }
        public bool IsGems;
        public EquipmentOptionsLoader _loader;

        public Manager Manager;
        
        public void open(int _ID, int _value, bool _isGems, EquipmentOptionsLoader loader)
        {
            this.Manager = FindObjectOfType<Manager>();
            this.IsGems = _isGems;
            this.Value = _value;
            this.ItemID = _ID;
            this._loader = loader;
            if (this.IsGems)
            {
                MessageText.text = "Do you want to deconstruct this item for " + this.Value + " gems?"; 
            }
            else
            {
                MessageText.text = "Do you want to sell this item for " + this.Value + " gold?"; 
            }

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// This overload leaves _loader unchanged, so a later sale rebuilds the loader an earlier
        /// call stored.
        /// </summary>
        public void open(int _ID, int _value, bool _isGems)
        {
            this.Manager = FindObjectOfType<Manager>();
            this.IsGems = _isGems;
            this.Value = _value;
            this.ItemID = _ID;
            if (this.IsGems)
            {
                MessageText.text = "Do you want to deconstruct this item for " + this.Value + " gems?"; 
            }
            else
            {
                MessageText.text = "Do you want to sell this item for " + this.Value + " gold?"; 
            }

            this.gameObject.SetActive(true);
        }

        public void Sell()
        {
            this.Manager = FindObjectOfType<Manager>();
            
            if (this.IsGems)
            {
                this.Manager.ManaStones += this.Value;
                // List.Remove drops only the first matching ID, so each confirmation sells one
                // copy of a stacked item.
                SaveManager.GameSave.Warehouse.Remove(this.ItemID);
                // Rebuilds the unfiltered list (null type, so no Unequip entry) with a fresh
                // Character.
                this._loader.BuildContent(new Character(), null);

            }
            else
            {
                this.Manager.Gold += this.Value;
                SaveManager.GameSave.Warehouse.Remove(this.ItemID);
                this._loader.BuildContent(new Character(), null);
            }
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The same payout and rebuild flow, removing the ID from the rooms deck instead of the
        /// warehouse.
        /// </summary>
        public void SellBuilding()
        {
            this.Manager = FindObjectOfType<Manager>();

            if (this.IsGems)
            {
                this.Manager.ManaStones += this.Value;
                SaveManager.GameSave.RoomsInDeck.Remove(this.ItemID);
                this._loader.BuildContent(new Character(), null);
            }
            else
            {
                this.Manager.Gold += this.Value;
                SaveManager.GameSave.RoomsInDeck.Remove(this.ItemID);
                this._loader.BuildContent(new Character(), null);
            }

            this.gameObject.SetActive(false);
        }
    }
}
