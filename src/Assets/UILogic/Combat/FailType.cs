namespace Assets.UILogic.Combat
{
    /// <summary>
    /// What a dungeon event costs when the apprentice fails its skill check
    /// </summary>
    public enum FailType
    {
        Damage,
        Gold
    }
}
