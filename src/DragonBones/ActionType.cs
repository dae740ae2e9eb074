/*
 * Action kinds, with None at -1 and Play at 0.
 */
namespace DragonBones
{
    public enum ActionType
    {
        None = -1,
        Play = 0,
    }
}
