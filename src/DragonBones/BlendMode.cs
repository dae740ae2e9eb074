/*
 * Blend modes numbered from Normal at 0 through Subtract at 13, with None at -1 below them.
 */
namespace DragonBones
{
    public enum BlendMode
    {
        None = -1,
        Normal = 0,
        Add = 1,
        Alpha = 2,
        Darken = 3,
        Difference = 4,
        Erase = 5,
        HardLight = 6,
        Invert = 7,
        Layer = 8,
        Lighten = 9,
        Multiply = 10,
        Overlay = 11,
        Screen = 12,
        Subtract = 13,
    }
}
