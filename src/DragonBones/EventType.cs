/*
 * Event kinds Frame at 10 and Sound at 11, with None at -1.
 */
namespace DragonBones
{
    public enum EventType
    {
        None = -1,

        Frame = 10,
        Sound = 11,
    }
}
