/*
 * Fills the statistics panel with the Manager's resource counts and the save's guild data, then
 * keeps it current with a coroutine that rewrites the same texts once a second while the panel
 * stays active. Rubbish, rats and sickness turn reddish at 20 or more and white below. Negative
 * counts are shown as 0. submitName lets the player rename the guild from the panel's input field.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

namespace Assets.UILogic.Base
{
    public class StatisticsHandle : MonoBehaviour
    {
        public Manager Manager;
        public Text HappynessText;
        public Text ApplesText;
        public Text ChickenText;
        public Text VegText;
        public Text RubbishText;
        public Text RatsText;
        public Text SicknessText;
        public Text GuildNameText;
        public Text MembersText;
        public Text RenownText;
        public Text GuildsRankText;
        public Text RenownNeededText;
        public Slider RenownSlider;
        public InputField ChangeNameInputField;

        public void open()
        {
            // Closes other menus and room selection before this panel appears.
            SelectionUtility.clearMenus();
            SelectionUtility.clearRoomData();
            // Activation must come before StartCoroutine below, because Unity does not start
            // coroutines on an inactive object.
            gameObject.SetActive(true);

            // Shown only here, e.g. "Members: 7/10"; the refresh loop does not update it.
            MembersText.text = "Members: " + SaveManager.GameSave.numberOfCharecters + "/" + SaveManager.GameSave.MaxPeoples;
            HappynessText.text = "Happiness - " + (Manager.happyness * 100) + "%";
            ApplesText.text = "Apples - " + Mathf.Max(0, Manager.Apples);
            ChickenText.text = "Chicken - " + Mathf.Max(0, Manager.Chicken);
            VegText.text = "Veg - " + Mathf.Max(0, Manager.Veg);
            RubbishText.text = "Rubbish - " + Mathf.Max(0, Manager.Rubbish);
            // Threshold of 20 or more tints the line red; anything below resets it to white so an
            // earlier red does not stick.
            if (Manager.Rubbish >= 20)
            {
                RubbishText.color = new Color(1, 0.23f, 0.23f);
            }
            else
            {
                RubbishText.color = new Color(1, 1, 1);
            }
            RatsText.text = "Rats - " + Mathf.Max(0, Manager.Rats);
            if (Manager.Rats >= 20)
            {
                RatsText.color = new Color(1, 0.23f, 0.23f);
            }
            else
            {
                RatsText.color = new Color(1, 1, 1);
            }
            SicknessText.text = "Sickness - " + Mathf.Max(0, Manager.Sickness);
            if (Manager.Sickness >= 20)
            {
                SicknessText.color = new Color(1, 0.23f, 0.23f);
            }
            else
            {
                SicknessText.color = new Color(1, 1, 1);
            }

            GuildNameText.text = "Guild Name - " + SaveManager.GameSave.MetaData.GuildName;
            GuildsRankText.text = "Guild Rank - " + SaveManager.GameSave.GuildLevel;       
            // Fraction of the way to the next rank, e.g. renown 50 with 200 needed gives 0.25; the
            // cast keeps it from being integer division.
            RenownSlider.value = SaveManager.GameSave.Renown / (float)Manager.RenownNeeded;
            RenownNeededText.text = "Renown Needed - " + Manager.RenownNeeded;
            RenownText.text = "Renown - " + SaveManager.GameSave.Renown;
            ChangeNameInputField.gameObject.SetActive(false);
           

            // StartCoroutine runs the loop's first pass straight away, so its values (floored
            // happiness, "Guild Level" label) replace the ones written above in this same call.
            StartCoroutine(updatestats());
        }

        /// <summary>
        /// Endless loop; it ends only when Unity stops the coroutine, as when the object is
        /// deactivated.
        /// </summary>
        public IEnumerator updatestats()
        {
            while (true)
            {
               // Floors the percentage, so happiness 0.456 reads "45%".
               HappynessText.text = "Happiness - " + Mathf.Floor(Manager.happyness * 100) + "%";
                ApplesText.text = "Apples - " + Mathf.Max(0, Manager.Apples);
                ChickenText.text = "Chicken - " + Mathf.Max(0, Manager.Chicken);
                VegText.text = "Veg - " + Mathf.Max(0, Manager.Veg);
                RubbishText.text = "Rubbish - " + Mathf.Max(0, Manager.Rubbish);
                if (Manager.Rubbish >= 20)
                {
                    RubbishText.color = new Color(1, 0.23f, 0.23f);
                }
                else
                {
                    RubbishText.color = new Color(1, 1, 1);
                }
                RatsText.text = "Rats - " + Mathf.Max(0, Manager.Rats);
                if (Manager.Rats >= 20)
                {
                    RatsText.color = new Color(1, 0.23f, 0.23f);
                }
                else
                {
                    RatsText.color = new Color(1, 1, 1);
                }
                SicknessText.text = "Sickness - " + Mathf.Max(0, Manager.Sickness);
                if (Manager.Sickness >= 20)
                {
                    SicknessText.color = new Color(1, 0.23f, 0.23f);
                }
                else
                {
                    SicknessText.color = new Color(1, 1, 1);
                }
 
                RenownSlider.value = SaveManager.GameSave.Renown / (float)Manager.RenownNeeded;
                RenownNeededText.text = "Renown Needed - " + Manager.RenownNeeded;
                GuildNameText.text = "Guild Name - " + SaveManager.GameSave.MetaData.GuildName;
                GuildsRankText.text = "Guild Level - " + SaveManager.GameSave.GuildLevel;
                RenownText.text = "Renown - " + SaveManager.GameSave.Renown;
               // Refresh rate: one pass per second rather than per frame.
               yield return new WaitForSeconds(1);
            }
        }

        public void submitName()
        {
            // The new name goes straight into the save data and is shown at once; the input field
            // is then hidden.
            SaveManager.GameSave.MetaData.GuildName = ChangeNameInputField.text;
            GuildNameText.text = "Guild Name - " + SaveManager.GameSave.MetaData.GuildName;
			// Reports full progress (100) on an achievement through Unity's Social API; the
			// callback ignores the result.
			Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool b) =>{ });
            ChangeNameInputField.gameObject.SetActive(false);
        }
    }
}
