namespace Assets.GameLogic.Base
{
    /// <summary>
    /// What an exploring event gives: gold, damage to the apprentice or progress towards an item chest
    /// </summary>
    public enum EventReward
    {
        Gold,
        Damage,
        Item
    }
}
