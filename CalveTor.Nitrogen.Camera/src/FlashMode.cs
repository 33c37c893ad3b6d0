/*
 * Flash settings; NotSet is zero, so unassigned fields hold it.
 */
namespace CalveTor.Nitrogen.Camera
{
    public enum FlashMode
    {
        NotSet,
        On,
        Off,
        Auto
    }
}
