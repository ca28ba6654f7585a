/*
 * Three values: none is 0, buildMode 1, dragCharecter 2.
 */
namespace Assets.GameLogic.Base
{
    public enum state
    {
        none = 0,
        buildMode,
        dragCharecter
    }
}
