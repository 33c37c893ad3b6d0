/*
 * Holds the same version levels, expiry, store link and downloadable flag as AppVersionData, plus
 * a VersionStatus value.
 */
using System;

namespace CalveTor.Helium.Contracts
{
    public class AppVersionStatusData
    {
        public Guid ProductPlatformId { get; set; }
        public Version LatestVersion { get; set; }
        public Version RecommendedVersion { get; set; }
        public Version MinimumVersion { get; set; }
        public DateTime InfoExpiryDate { get; set; }
        public string StoreUrl { get; set; }
        /// <summary>
        /// Defaults to 0 when unset, which is not a named VersionStatus member.
        /// </summary>
        public VersionStatus VersionStatus { get; set; }
        public bool IsDownloadable { get; set; }

    }
}
