/*
 * Serializable chest record stored in the save's Chests list. The enum values 0–3 double as
 * RewardsHandle's chest sprite indices.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using System;
using UnityEngine;
using UnityEngine.UI;
using static Assets.UILogic.Reward.Chest;

namespace Assets.UILogic.Reward
{
    [Serializable]
    public class Chest
    {
        public chestType ChestType;
        public enum chestType
        {
            copper = 0,
            silver = 1,
            gold = 2,
            platinum = 3
        }
    }
}
