/*
 * Holds the event, reward and gold texts and the content area of an explore panel.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Assets.UILogic.Base
{
    public class ExplorePannel : MonoBehaviour
    {
        public Text eventText;
        public Text RewardText;
        public Text GoldText;
        public RectTransform ContenTransform;
    }
}
