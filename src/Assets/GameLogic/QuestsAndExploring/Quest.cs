using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;

namespace Assets.GameLogic.QuestsAndExploring
{
    /// <summary>
    /// the data Class to parse Quests out of an XML (template)
    /// </summary>
    [Serializable]
    class Quest
    {
        /// <summary>
        /// Template record only. Location, reward and instance id live in QuestData.
        /// </summary>
        public string ID;

        public string description;

        public Assets.GameLogic.Base.Abilitys Ability;

    }

    /// <summary>
    /// represents quest rewards already assigned
    /// </summary>
    [Serializable]
    public class QuestData
    {
        /// <summary>
        /// room the quest is located in
        /// </summary>
        public int Location;
        /// <summary>
        /// who was in the guild who succeeded at this quest
        /// </summary>
        public List<charecterData> Characters;
        /// <summary>
        /// unique id of the quest instance
        /// </summary>
        public Guid QuestId;


        /// <summary>
        /// Enum fields default to their first member, so a new QuestData has an Item reward, a
        /// Dungeon location and the FightToTheEnd type.
        /// </summary>
        public enum RewardType
                        {
                            Item,
                            Money,
                        };

        /// <summary>
        /// type of reward
        /// </summary>
        public RewardType _RewardType;


        /// <summary>
        /// Inserting or reordering members changes the numbers behind existing values, and data
        /// kept as numbers would then read as other locations.
        /// </summary>
        public enum  QuestLocation
                        {
                            Dungeon,
                            Forrest,
                            HumanCity,
                            DwarfCity,
                            ShamanOutpost,
                            OrcCamp,
                        };
        /// <summary>
        /// where does the quest take place
        /// </summary>
        public QuestLocation _QuestLocation;


        /// <summary>
        /// FightToTheEnd is the only member, so every quest has this type.
        /// </summary>
        public enum QuestType
                        {
                            FightToTheEnd,
                        };

        /// <summary>
        /// the Quest type
        /// </summary>
        public QuestType _QuestType;

        /// <summary>
        /// what is a quest worth
        /// </summary>
        public int Difficalty;

        
    }



    /// <summary>
    /// an event during a quest with two abilities to choose from
    /// </summary>
    [Serializable]
    public class QuestEvents
    {
        /// <summary>
        /// ability1 goes with abilityDescription1 and ability2 with abilityDescription2, one pair
        /// for each choice.
        /// </summary>
        public string Name;
        public Assets.GameLogic.Base.Abilitys ability1;

        public Assets.GameLogic.Base.Abilitys ability2;

        public string eventDescription;

        public string abilityDescription1;

        public string abilityDescription2;
    }


}
