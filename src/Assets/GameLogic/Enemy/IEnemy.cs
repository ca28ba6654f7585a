/*
 * Declares the state each village enemy carries: combat numbers, the objects it is assigned to,
 * heads for and stands on, its animator and movement flags. Every member has both get and set, so
 * any holder of an IEnemy can change it.
 */
using UnityEngine;

namespace Assets.GameLogic.Enemy
{
    /// <summary>
    /// A raider walking through the village, moved and fought by EnemyExtension
    /// </summary>
    public interface IEnemy
    {
        int ID { get; set; }

        int attack { get; set; }

        int health { get; set; }

        int combatRounds { get; set; }

        bool InCombat { get; set; }

        GameObject AssignedTo { get; set; }

        GameObject MoveTo { get; set; }

        GameObject CurrentSpace { get; set; }

        bool isMoveing { get; set; }

        bool Wandering { get; set; }

        Animator anim { get; set; }

        GameObject gameObject { get; set; }

        Vector3 lastplace { get; set; }

        Vector2 wanderVector2 { get; set; }

        bool IsDead { get; set; }

        int expForKill { get; set; }

        GameObject attackFX { get; set; }
    }
}
