/*
 * Display kinds Image, Armature, Mesh and BoundingBox, with None at -1.
 */
namespace DragonBones
{
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
    }
}
