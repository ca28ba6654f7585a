/*
 * Fills the mission book with the current mission from MissionMaster: title, description, per-task
 * progress and rewards. The collect button is shown only when every task has reached its needed
 * amount. Open also shows the second tutorial step once, after the first has been seen, and moves
 * the tab tutorial's highlight from the mission book to the menu. Collect and Abbandon both call
 * MissionMaster.collect, and OpenObjectives switches to the objectives view and destroys this
 * panel.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.TextData;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    using UnityEngine;
    
    public class MissionPanel : MonoBehaviour
    {
        public Manager Manager;
        public MissionMaster MissionMaster;
        public Text NameText;
        public Text DescriptionText;
        public Text TasksText;
        public Text RenownText;
        public Text GoldText;
        public Text GemText;
        public GameObject ButtonGameObject;
        public GameObject AbandonGameObject;

        public void Open()
        {

            // The abandon control appears only once CurrentMission has reached or passed the
            // length of StaticData.Missions.
            if (SaveManager.GameSave.CurrentMission < StaticData.Missions.Length)
            {
                this.AbandonGameObject.SetActive(false);
            }
            else
            {
                this.AbandonGameObject.SetActive(true);
            }

            // Looked up on every open, replacing any Manager set in the inspector.
            this.Manager = FindObjectOfType<Manager>();
            // Step 1 must have been seen; setting index 1 stops this branch from running again.
            if (!SaveManager.GameSave.TutorialBools[1] && SaveManager.GameSave.TutorialBools[0])
            {
                this.Manager.HelpMenu.openHelp(Tutorial.english[1]);

                SaveManager.GameSave.TutorialBools[1] = true;

                FindObjectOfType<TabTutorial>().MissionBookGameObject.SetActive(false);
                FindObjectOfType<TabTutorial>().MenuGameObject.SetActive(true);
            }

            var missiom = this.MissionMaster.GetMission();
            // Only mission indices 0 to 6 get a number, shown one-based: index 2 reads "Mission 3
            // - " followed by the name.
            if (SaveManager.GameSave.CurrentMission < 7)
            {
                this.NameText.text = "Mission " + (SaveManager.GameSave.CurrentMission + 1) + " - " + missiom.Name;
            }
            else
            {
                this.NameText.text = "Mission - " + missiom.Name;                             
            }

            this.DescriptionText.text = "Description \n" + missiom.Description;
            this.TasksText.text = "Tasks \n";

            // Starts true, so a mission with no tasks counts as complete.
            var completed = true;

            foreach (var task in missiom.tasks)
            {
                this.TasksText.text += "- " + task.name + ": " + task.Amount + "/" + task.AmountNeeded + "\n";
                if (task.AmountNeeded > task.Amount)
                {
                    completed = false;
                }
            }
            this.RenownText.text = "Renown reward: " + missiom.RenownReward;
            this.GemText.text = "Gem reward: " + missiom.GemReward;
            this.GoldText.text = "Gold reward: " + missiom.GoldReward;
            this.ButtonGameObject.SetActive(completed);
        }
        
        public void Collect()
        {
            this.MissionMaster.collect();            
        }

        public void Abbandon()
        {
            this.MissionMaster.collect();
        }

        public void OpenObjectives()
        {
            this.Manager.OpenObjectives();
            // The panel is destroyed rather than hidden.
            Destroy(this.gameObject);
        }
    }
}
