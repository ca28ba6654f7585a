/*
 * Holds a reward label and a gold amount, zero by default; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using JetBrains.Annotations;

namespace Assets.UILogic.Base
{
    public class DailyRewardMap : MonoBehaviour
    {
        public Text RewardText;
        public int gold = 0;
    }
}
