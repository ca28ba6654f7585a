/*
 * Serializable record that ties an event description to an Abilitys value and an EventReward.
 */
using System;
using Assets.GameLogic.Base;

namespace Assets.GameLogic.Character
{
    [Serializable]
    public class ExploringEvents
    {
        public int ID;

        public string description;

        public Abilitys RelatedAbilitys;

        public EventReward EventReward;
    }
}
