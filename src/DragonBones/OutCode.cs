/*
 * The sides are distinct powers of two, so they combine: Left with Top gives 5.
 */
namespace DragonBones
{
    internal enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
    }
}
