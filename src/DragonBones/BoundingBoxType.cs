/*
 * Bounding box shapes Rectangle, Ellipse and Polygon, with None at -1.
 */
namespace DragonBones
{
    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2,
    }
}
