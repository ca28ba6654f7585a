/*
 * Component that holds a quest enemy's stats, with AttackChance defaulting to 80.
 */
using UnityEngine;

namespace Assets.GameLogic.Enemy
{
    public class QuestEnemy : MonoBehaviour
    {
        public int health;

        public int maxHealth;

        public int strength;

        public int AttackChance = 80;

        public string name;
    }
}
