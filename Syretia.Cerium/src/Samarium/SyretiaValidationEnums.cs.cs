/*
 * Start, centre or end placement; Start is the default.
 */
namespace Syretia.Samarium
{
    public enum ViewLocation
    {
        Start,
        Centre,
        End
    }
}
