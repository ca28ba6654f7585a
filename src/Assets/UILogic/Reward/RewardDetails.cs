/*
 * Holds the panel parts that RewardsHandle fills in. ChestSprites needs one sprite per chest type,
 * in enum order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Reward
{
    public class RewardDetails : MonoBehaviour
    {
        public Sprite[] ChestSprites;
        public Image ChestImage;
        public GameObject GoldGameObject;
        public GameObject ItemGameObject;
        public Base.EquipmentButton equipment;
    }
}
