using UnityEngine;
using UnityEngine.UI;


namespace Assets.GameLogic.MainMenu
{
    /// <summary>
    /// prompts the user to rate the game after 3 test sessions.
    /// The rate option should be opened at the google playstore
    /// </summary>
   internal class RatePrompt : MonoBehaviour
    {
        public GameObject ratePanelGameObject;

        private string willRate = "willrate";

        private string rate = "rate";

       /// <summary>
       /// Counts app starts under rate until willRate is 1. The first start stores 1 and later
       /// starts count up. When the count reads 3 the panel opens and the count resets to 0, so the
       /// fourth start opens it and then every fourth start after that.
       /// </summary>
       public void Start()
        {
            // Speicher zählt die App aufrufe, solange man nicht bewertet oder abgelehnt hat
            if(PlayerPrefs.HasKey(rate) && PlayerPrefs.GetInt(willRate) == 0)
            {
                if(PlayerPrefs.GetInt(rate) == 3) // wenn 3 mal die app gestartet wurde wird der aufgefordert zu bewerten
                {
                   PlayerPrefs.SetInt(rate, 0);
                   ratePanelGameObject.SetActive(true);
                }
                else // hochzählen von spiel ausführungen
                {
                   PlayerPrefs.SetInt(rate, PlayerPrefs.GetInt(rate) + 1);
                }
            }
            else //speicher null oder man will nicht bewerten
            {
	           // GetInt returns 0 for a missing willRate, so this branch runs on the first start
	           // and on every start once willRate is 1.
	           PlayerPrefs.SetInt(rate, 1);
            }
        }

        /// <summary>
        /// disables the popup panel when not wanted
        /// </summary>
        public void hatesTheGameOrRateing()
        { 
	       PlayerPrefs.SetInt(willRate, 1);
        }

        /// <summary>
        /// opens google play 
        /// </summary>
        public void wantsToRateYaya()
        {
             Application.OpenURL("https://play.google.com/store/apps/details?id=net.BrareLor.GuildsOfEleridan");
	         // Either answer stores willRate = 1, and Start then never opens the panel again.
	         PlayerPrefs.SetInt(willRate, 1);

        }
    }
}
