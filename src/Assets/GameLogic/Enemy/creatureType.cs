/*
 * Three creature kinds, numbered 0 to 2 in declared order.
 */
namespace Assets.GameLogic.Enemy
{
    public enum creatureType
    {
        Bandit,
        Thief,
        Goblin
    }
}
