/*
 * Enumerates three cache refresh modes: on expiry, on interval, or never.
 */
namespace CalveTor.Carbon
{
    public enum CacheRefreshMode
    {
        OnExpiry = 0,

        OnInterval = 1,

        Never = 2
    }
}
