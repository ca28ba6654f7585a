/*
 * Holds one objective row's name, description, progress slider, reward text and reward icon.
 */
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    using UnityEngine;
    
    public class ObjectiveDetailsHandle : MonoBehaviour
    {        
        public Text DescriptionText;        
        public Slider Slider;        
        public Text NameText;
        public Text RewardText;    
        public Image RewardImage;
    }
}
