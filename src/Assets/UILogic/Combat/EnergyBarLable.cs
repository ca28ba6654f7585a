/*
 * Each frame, writes the slider as "value/max", each rounded to one decimal; e.g. 3.46 of 10 shows
 * "3.5/10".
 */
namespace Assets.UILogic.Combat
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class EnergyBarLable : MonoBehaviour
    {
        public Slider slider;
        public Text text;

        public void Update()
        {
            text.text = (Mathf.RoundToInt(slider.value * 10) / 10f) + "/" + Math.Round(slider.maxValue, 1);
        }
    }
}
