namespace Assets.GameLogic.Base
{
    /// <summary>
    /// The two screens a Manager runs: the village and the quest dungeon
    /// </summary>
    public enum SceenType
    {
        MainGame,
        Quest
    }
}
