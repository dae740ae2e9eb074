/*
 * Fade-out modes for animations, numbered None to All, and internal tween modes None, Once and
 * Always.
 */
namespace DragonBones
{
    public enum AnimationFadeOutMode
    {
        None = 0,
        SameLayer = 1,
        SameGroup = 2,
        SameLayerAndGroup = 3,
        All = 4
    }

    internal enum TweenType
    {
        None = 0,
        Once = 1,
        Always = 2
    }
}
