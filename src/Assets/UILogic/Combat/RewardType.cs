namespace Assets.UILogic.Combat
{
    /// <summary>
    /// What a dungeon event gives when the apprentice passes its skill check
    /// </summary>
    public enum RewardType
    {
        Gold,
        HealthPotion,
        Item
    }
}
