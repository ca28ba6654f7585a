/*
 * One skill row in the skill menu. unlock spends the save's skill points on the shown skill, then
 * rebuilds the menu through SkillMenuHandeler.
 */
using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Skill
{
    public class SkillDetails : MonoBehaviour
    {

        public Text TitelText;
        public Text DescriptionText;
        public Text GemText;
        public Text GoldText;
        public Text AbillityText;
        public Text UnlockCostText;
        public Image ImageSprite;
        public Skill skill;
        public Manager Manager;
        public SkillMenuHandeler SkillMenuHandeler;
        
        public void unlock()
        {
            // Equal points are enough: 3 points with cost 3 leaves 0. Reopening the menu drops the
            // unlocked skill from the list and shows any skills that needed it.
            if(Assets.GameLogic.Webservices.SaveManager.GameSave.skillpoints>=skill.UnlockCost)
            {
                Assets.GameLogic.Webservices.SaveManager.GameSave.SkillsList.Add(skill.Id);
                Assets.GameLogic.Webservices.SaveManager.GameSave.skillpoints -=skill.UnlockCost;
                SkillMenuHandeler.open();
            }
            else
            {
                Manager.HelpMenu.openHelp("Not enough skill points to unlock this. \n \n More skill points are gained through leveling up.");
            }

        }
    }
}
