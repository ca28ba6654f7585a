/*
 * Each frame, fills the bar with saved renown over renown needed, both cast to float so the ratio
 * is fractional; e.g. 30 of 120 fills a quarter.
 */
namespace Assets.UILogic.Misc
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Webservices;
    using UnityEngine;
    using UnityEngine.UI;

    public class LevelUpBar : MonoBehaviour
    {
        public UIProgressBar ProgressBar;
        public Manager Manager;

        public void Update()
        {
            this.ProgressBar.fillAmount = (float)SaveManager.GameSave.Renown / (float)this.Manager.RenownNeeded;
        }
    }
}
