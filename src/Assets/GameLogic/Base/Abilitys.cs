/*
 * Eight abilities, numbered 0 to 7 in declaration order.
 */
namespace Assets.GameLogic.Base
{
    public enum Abilitys
    {
        Strength,
        Perception,
        Endurance,
        Speech,
        Intelligence,
        Agility,
        Speed,
        Willpower
    }
}
