/*
 * Serializable objective record: a progress counter against a target Quantity, plus the reward
 * type and amount it pays. DeepCopy gives each save its own instance.
 */
using System;

namespace Assets.GameLogic.Events
{
    [Serializable]
    public class Objective
    {
        public int ID;

        public string Name;

        public string Description;

        public int Quantity;

        public int QuantityEarned;

        public int RewardQuantity;

        public rewardType RewardType;

        public objectiveType ObjectiveType;

        /// <summary>
        /// Copies all eight fields into a new instance. They are all numbers, enums or strings, so
        /// copying each member is enough to keep the new instance independent of the template.
        /// </summary>
        public Objective DeepCopy()
        {
            return new Objective()
            {
                ID = this.ID,
                Description = this.Description,
                Name = this.Name,
                ObjectiveType = this.ObjectiveType,
                Quantity = this.Quantity,
                QuantityEarned = this.QuantityEarned,
                RewardQuantity = this.RewardQuantity,
                RewardType = this.RewardType
            };
        }

        /// <summary>
        /// The kind of event that advances an objective, matched in GameEvents.
        /// </summary>
        public enum objectiveType
        {
            Recruit,
            Gold,
            Food,
            Chest,
            WeaponsEquipped,
            ArmorEquipped,
            MiscEquipped,
            SoldItems,
            Kills,
            Renown
        }

        /// <summary>
        /// What finishing an objective pays out, together with RewardQuantity.
        /// </summary>
        public enum rewardType
        {
            Gold,
            BronzeTresureChest,
            SilverTresureChest,
            GoldTresureChest,
            PlatinumTresureChest
        }
    }
}
