/*
 * Handles a typed code. Three keywords, compared trimmed and case-insensitively, open the save
 * selection UI, open the quest character selection, or delete the save and reload scene 0. Any
 * other entry is looked up in PromoCodes. A listed code not yet in the save's PromoCodesTaken adds
 * that many platinum chests and is recorded, so it works once per save. It then shows a
 * notification and a help text and hides the enclosing object.
 */
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.UILogic.Base;
using Assets.UILogic.Reward;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.UILogic.PromoCode
{
    public class PromoCodeHandel : MonoBehaviour
    {
        public InputField CodeField;
        public Manager Manager;

        public void Start()
        {
            Manager = FindObjectOfType<Manager>();
        }

        public void submit()
        {
            if (CodeField.text.Trim().Equals("showsave", System.StringComparison.OrdinalIgnoreCase))
            {
                Manager.saveManager.ShowSelectUI();
            }
            if (CodeField.text.Trim().Equals("questdebug", System.StringComparison.OrdinalIgnoreCase))
            {
                Manager.OpenQuestCharcterSelection();
            }
            if (CodeField.text.Trim().Equals("deletesave", System.StringComparison.OrdinalIgnoreCase))
            {
                Manager.saveManager.deleatSave();
                Manager.saveManager.ShowSelectUI();
                SceneManager.LoadScene(0);
            }
            // The taken list can be null, so it is created before Contains is called on it.
            if (Assets.GameLogic.Webservices.SaveManager.GameSave.PromoCodesTaken == null)
            {
                Assets.GameLogic.Webservices.SaveManager.GameSave.PromoCodesTaken = new List<string>();
            }
            // Unlike the keywords, this match is exact and case-sensitive. For example, a code
            // mapped to 2 adds two platinum chests.
            if (!Assets.GameLogic.Webservices.SaveManager.GameSave.PromoCodesTaken.Contains(CodeField.text.Trim()) && PromoCodes.CodesDictionary.ContainsKey(CodeField.text.Trim()))
            {
                for (int i = 0; i < PromoCodes.CodesDictionary[CodeField.text.Trim()]; i++)
                {
                    Assets.GameLogic.Webservices.SaveManager.GameSave.Chests.Add(new Chest() { ChestType = Chest.chestType.platinum });
                }
                Assets.GameLogic.Webservices.SaveManager.GameSave.PromoCodesTaken.Add(CodeField.text.Trim());
                Manager.PopUpNotification.open("Promo Code Accepted", "Chests +" + PromoCodes.CodesDictionary[CodeField.text.Trim()]);
                Manager.HelpMenu.openHelp("Your new chests can be opened from the warehouse menu. The warehouse menu can be accessed by taping on the treasure chest icon in the menu.");
                // Deactivates the nearest object up the hierarchy, itself included, that has a
                // DestroyIfInactive component.
                base.GetComponentInParent<DestroyIfInactive>().gameObject.SetActive(false);
            }
        }
    }
}
