/*
 * Holds release data for one app on one platform: a product-platform id, app name, three version
 * levels, an expiry date for the info, info and store links, and a downloadable flag.
 */
using System;

namespace CalveTor.Helium.Contracts
{
    public class AppInfoData
    {
        public Guid ProductPlatformId { get; set; }
        public string AppName { set; get; }
        public string Platform { get; set; }
        public Version LatestVersion { get; set; }
        public Version RecommendedVersion { get; set; }
        public Version MinimumVersion { get; set; }
        public DateTime InfoExpiryDate { get; set; }
        public string InfoUrl { get; set; }
        public string StoreUrl { get; set; }
        public bool IsDownloadable { get; set; }
    }
}
