/*
 * Layout direction; Horizontal is zero, so it is the default.
 */
namespace CalveTor.Carbon
{
    public enum OrientationType
    {
        Horizontal,
        Vertical
    }
}
