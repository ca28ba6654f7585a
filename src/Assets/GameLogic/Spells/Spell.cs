/*
 * Serializable spell definition holding id, text, energy, amount and buffed ability, plus the
 * school, kind and targeting enums that classify it. SpellSchool also keys the per-character
 * SpellExp dictionary in the save data.
 */
using System;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;

namespace Assets.GameLogic.Spells
{
    [Serializable]
    public class Spells
    {
        public int ID;
        public string Name;
        public string Discription;
        public int energy;
        public int amount;
        public Abilitys BuffAbilitys;
        public SpellType spellType;
        public Targeting targeting;
        public SpellSchool School;

        public enum SpellSchool
        {
            Warrior,
            Mage,
            Sneak,
            Holy

        }
        
        public enum SpellType
        {
            Attack,
            Debuff,
            Buff,
            Heal
        }


        public enum Targeting
        {
            Singel,
            AOE,
        }
    }
}
