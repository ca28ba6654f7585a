/*
 * Serializable data for one dungeon event: a description, two options each tied to an ability, and
 * the amounts and kinds of reward and failure. Being serializable lets Unity show it in inspector
 * fields and store it.
 */
namespace Assets.UILogic.Combat
{
    using Assets.GameLogic.Base;
    using System;
    using UnityEngine;

    [Serializable]
    public class DungeonRoomEvent
    {
        public String Name;

        public String Discription;

        public String Option1Description;

        public String Option2Description;

        public Abilitys Option1SkillType;

        public Abilitys Option2SkillType;

        public int RewardAmmount;

        public int FailAmmount;

        public RewardType RewardType;

        public FailType FailType;
    }
}
