/*
 * Exposes two methods that each switch on one tutorial object, the mission book or the top tab.
 */
using Assets.GameLogic.Webservices;
using UnityEngine;

namespace Assets.UILogic.Base
{
    public class TabTutorial : MonoBehaviour
    {
        public GameObject TopTabGameObject;
        public GameObject MissionBookGameObject;
        public GameObject SkillBookGameObject;
        public GameObject GoldGameObject;
        public GameObject MenuGameObject;
        public GameObject AssignGameObject;
        public GameObject BoostGameObject;

        public void OpenMissoonBook()
        {
            MissionBookGameObject.SetActive(true);
        }

        public void OpenTopTab()
        {
            TopTabGameObject.SetActive(true);
        }
    }
}
