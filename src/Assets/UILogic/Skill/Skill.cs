/*
 * Skill data. A NeededId of -1 means the skill has no prerequisite.
 */
using UnityEngine;

namespace Assets.UILogic.Skill
{
    public class Skill
    {
        public int Id;
        public int NeededId;
        public string Name;
        public string Description;
        public int UnlockCost;
    }
}
