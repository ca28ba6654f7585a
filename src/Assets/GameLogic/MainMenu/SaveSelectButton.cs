/*
 * Labels one save-slot button and makes its slot the current one: select stores SaveSlot through
 * Settings, and Update reads Settings.SaveSlot every frame to mark whichever button is chosen.
 */
using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.GameLogic.MainMenu
{
    public class SaveSelectButton : MonoBehaviour
    {
        public int SaveSlot;

        public Text LableText;

        public void Update()
        {
            // With nothing stored yet, Settings.SaveSlot reads as 0, so the button for slot 0
            // shows as selected.
            if(Settings.SaveSlot == SaveSlot)
            {
	           LableText.text = "Save " + SaveSlot + " (selected)";
            }
            else
            {
	           LableText.text = "Save " + SaveSlot;
            }
        }

        /// <summary>
        /// makes this button the default save slot
        /// </summary>
        public void select()
        {
	       Settings.SetSaveSlot(SaveSlot);

        }
    }
}
