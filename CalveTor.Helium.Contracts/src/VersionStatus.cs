/*
 * Byte-backed status values numbered 1 to 3; the default 0 matches none.
 */
namespace CalveTor.Helium.Contracts
{
    public enum VersionStatus : byte
    {
        LatestVersion = 1,
        UpdateAvailable = 2,
        UpdateRequired = 3,
    }
}
