/*
 * Carries version levels, expiry, store link and downloadable flag for one product platform, plus
 * a ToString that renders them as a multi-line summary.
 */
using System;

namespace CalveTor.Helium.Contracts
{
    public class AppVersionData
    {
        public Guid ProductPlatformId { get; set; }
        public Version LatestVersion { get; set; }
        public Version RecommendedVersion { get; set; }
        public Version MinimumVersion { get; set; }
        public DateTime InfoExpiryDate { get; set; }
        public string StoreUrl { get; set; }
        public bool IsDownloadable { get; set; }

        public string AppName { set; get; }
        public string Platform { get; set; }

        /// <summary>
        /// Writes the id, the three versions and the expiry on separate lines; store URL,
        /// downloadable flag, name and platform are left out. A null version prints as empty text,
        /// and the expiry shows as day, abbreviated month name and four-digit year in the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return $"ProductPlatformId:{ProductPlatformId} {System.Environment.NewLine}Latest:{LatestVersion} {System.Environment.NewLine}Recommended:{RecommendedVersion} {System.Environment.NewLine}Minimum:{MinimumVersion} {System.Environment.NewLine}InfoExpiry:{InfoExpiryDate.ToString("dd/MMM/yyyy")}";
        }
    }
}
