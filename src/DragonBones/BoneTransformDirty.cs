/*
 * Internal bone transform dirtiness levels: none, the bone itself, or all.
 */
namespace DragonBones
{
    internal enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2
    }
}
