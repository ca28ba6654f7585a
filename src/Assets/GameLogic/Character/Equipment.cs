/*
 * Serializable data record for one piece of gear: image and icon paths, name, description, a
 * rarity that defaults to 10, eight ability modifiers, defence, attack, cost, and a type. It has
 * no behaviour, and Unity can serialize it as a field of other objects.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Assets.GameLogic.Character
{
    [System.Serializable]
    public class Equipment
    {
        public int ID;

        public string ImagePath = string.Empty;

        //Image
        public string IconPath = string.Empty;

        //The pieces name.

        public string Name = string.Empty;

        //in depth description of the item - does it have any bonuses?
        public string Description = string.Empty;

        public int rarity = 10;


        public int abillityStrength;

        public int abillityPerception;

        public int abillityEndurance;

        public int abillitySpeech;

        public int abillityIntelligence;

        public int abillitySpeed;

        public int abillityWillpower;

        public int abillityAgility;

        public int defence;

        public int attack;

        public int cost;


        /// <summary>
        /// Selects one of the three EquipmentType categories; a field that is never set holds
        /// Weapon, the enum's zero value.
        /// </summary>
        public EquipmentType EquipType;

        public enum EquipmentType
        {
            Weapon,
            Armor,
            Misc
        }
    }
}
