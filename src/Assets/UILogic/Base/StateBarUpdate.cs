/*
 * Every frame, feeds three sliders from the Manager's counters.
 */
using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    class StateBarUpdate : MonoBehaviour
    {
        public Slider FoodSlider;
        public Slider HealthSlider;
        public Slider HappynesSlider;
        public Manager Manager;

        public void Update()
        {
            float Food = Manager.Chicken + Manager.Apples + Manager.Veg;
            float Health = Manager.Rats + Manager.Sickness + Manager.Rubbish;

            // Health counts down from 100: rats 10, sickness 5 and rubbish 15 give Health 30 and a
            // bar of 0.7.
            HealthSlider.value = (100 - Health) / 100;
            // Three food stocks summed against maxFood, e.g. 40 of 80 fills half.
            FoodSlider.value = Food / Manager.maxFood;
            HappynesSlider.value = Manager.happyness;
        }
    }
}
