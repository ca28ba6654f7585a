/*
 * Fills the objectives panel from the save's objectives and shows it, after hiding other menus and
 * room data panels. OpenMissions hands over to the Manager's mission view.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Events;
using Assets.GameLogic.Webservices;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    using UnityEngine;
    
    public class ObjectiveListHandler : MonoBehaviour
    {
        public Sprite GoldImage;
        public Sprite ChestImage;
        public ObjectiveDetailsHandle[] ObjectiveHandles;    
        public Manager Manager;

        public void openList()
        {
            SelectionUtility.clearMenus();
            SelectionUtility.clearRoomData();
            // Always fills exactly three rows, so ObjectiveHandles and the saved objectives must
            // each hold at least three entries.
            for (var i = 0; i < 3; i++)
            {
                this.ObjectiveHandles[i].DescriptionText.text = SaveManager.GameSave.objectives[i].Description;
                this.ObjectiveHandles[i].NameText.text = SaveManager.GameSave.objectives[i].Name;
                this.ObjectiveHandles[i].RewardText.text = "X " + SaveManager.GameSave.objectives[i].RewardQuantity.ToString();
                // The slider runs from the required quantity down to what has been earned; 3
                // earned of 10 fills it to 30%.
                this.ObjectiveHandles[i].Slider.maxValue = SaveManager.GameSave.objectives[i].Quantity;
                this.ObjectiveHandles[i].Slider.value = SaveManager.GameSave.objectives[i].QuantityEarned;
                // Gold rewards show the gold icon; every other reward type shows the chest.
                if (SaveManager.GameSave.objectives[i].RewardType == Objective.rewardType.Gold)
                {
                    this.ObjectiveHandles[i].RewardImage.sprite = this.GoldImage;
                }
                else
                {
                    this.ObjectiveHandles[i].RewardImage.sprite = this.ChestImage;
                }
            }

            this.gameObject.SetActive(true);
        }

        public void OpenMissions()
        {
            Manager.OpenMissions();
        }
    }
}
