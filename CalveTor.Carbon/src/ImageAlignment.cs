/*
 * Ways to place an image; None is the zero default.
 */
namespace CalveTor.Carbon
{
    public enum ImageAlignment
    {
        None,
        Left,
        Center,
        Right,
        Stretch
    }
}
