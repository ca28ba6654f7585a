/*
 * Fills in the raid preview's enemy count and gold reward from the save and shows the panel.
 */
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    using System.Linq;
    using Assets.GameLogic.Webservices;

    using UnityEngine;
    
    public class RaidRewardHandel : MonoBehaviour
    {
        public Text EnemyCountText;
        public Text RaidRewardText;

        public void open()
        {
            // Characters divided by 1.5, plus 5, rounded: 6 characters give 9 enemies.
            this.EnemyCountText.text = "Enemy count: " + Mathf.RoundToInt(SaveManager.GameSave.Charecters.Count / 1.5f + 5);
            // Gives 25 gold per guild level, with the level capped at 20, so the reward tops out
            // at 500.
            this.RaidRewardText.text = "Gold reward: " + Mathf.Min(SaveManager.GameSave.GuildLevel, 20) * 25;
            this.gameObject.SetActive(true );
        }
    }
}
