/*
 * Builds the skill menu as a vertical list of SkillDetails rows for the skills that can be
 * unlocked now. A skill is listed when its prerequisite is owned or absent and the skill itself is
 * not yet owned. Each open clears the previous menu state and rows, lays the rows out 200 units
 * apart from the top, and sizes the content to fit.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;
using static Assets.GameLogic.Webservices.SaveManager;
using Assets.UILogic.Base;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Skill
{
    public class SkillMenuHandeler : MonoBehaviour
    {
        public GameObject SkillDetailsGameObject;
        public GameObject ContentsGameObject;
        public Manager Manager;
        public Text SkillText;

        public void open()
        {
            SelectionUtility.clearMenus();
            SelectionUtility.clearRoomData();
            SkillText.text = "skill point: " + GameSave.skillpoints;
            ClearContent(ContentsGameObject);
            int i = 0;
            foreach (Skill sk in StaticData.Skills)
            {
                // Created on first use. If StaticData.Skills is empty, it stays null.
                if(GameSave.SkillsList == null)
                {
                    GameSave.SkillsList = new List<int>();
                }
                if (!(GameSave.SkillsList.Contains(sk.NeededId) || sk.NeededId == -1) || GameSave.SkillsList.Contains(sk.Id))
                { 
                    continue; 
                }
                GameObject Content = Object.Instantiate(SkillDetailsGameObject, ContentsGameObject.transform);
                Content.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                Content.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
                Content.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
                // Row i spans y from -200i-240 to -200i-70, giving a 170-unit row every 200 units.
                // For example, row 1 spans -440 to -270.
                Vector2 min = new Vector2(0, i * -200 - 150 - 90);
                Content.GetComponent<RectTransform>().offsetMin = min;
                min = new Vector3(0, min.y + 170, 0);
                Content.GetComponent<RectTransform>().offsetMax = min;
                SkillDetails Details = Content.GetComponent<SkillDetails>();
                Details.DescriptionText.text = sk.Description;
                Details.TitelText.text = sk.Name;
                // This back-reference lets the row's unlock rebuild this menu.
                Details.SkillMenuHandeler = this;
                Details.skill = sk;
                Details.Manager = Manager;
                Details.UnlockCostText.text = "skill point cost: " + sk.UnlockCost;
                i++;


            }
            // The content height is 200 per shown row, for example 600 for three rows.
            ContentsGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentsGameObject.GetComponent<RectTransform>().sizeDelta.x, 200 * i);

            this.gameObject.SetActive(true);
        }

        public void ClearContent(GameObject content)
        {
            // Destroy is deferred until the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            foreach (Transform child in content.transform)
                Object.Destroy(child.gameObject);
        }
    }
}
