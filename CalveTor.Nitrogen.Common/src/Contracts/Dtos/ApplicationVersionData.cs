/*
 * Records one version check result against the installed app version, using string and date fields
 * so it can be XML serialized. The XmlIgnore properties parse the version strings back and derive
 * the status flags and freshness. IsValid decides whether a stored result can still be used.
 */
using System;
using System.Xml.Serialization;
using CalveTor.Helium.Contracts;

// ReSharper disable ExplicitCallerInfoArgument

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class ApplicationVersionData
	{
		// required for XML serialization
		public ApplicationVersionData()
		{
		}

		public ApplicationVersionData(AppVersionStatusData appVersionStatusData, Version currentAppVersion)
		{
			// Stamps the check with local now and the installed version, then stores each server
			// version as a string.
			LastCheckedDate = DateTime.Now;
			VersionCheckedAgainstString = currentAppVersion.ToString();
			InfoExpiryDate = appVersionStatusData.InfoExpiryDate;
			ProductPlatformId = appVersionStatusData.ProductPlatformId;
			StoreUrl = appVersionStatusData.StoreUrl;
			VersionStatus = appVersionStatusData.VersionStatus;
			LatestVersionNumberString = appVersionStatusData.LatestVersion.ToString();
			MinimumVersionNumberString = appVersionStatusData.MinimumVersion.ToString();
			RecommendedVersionNumberString = appVersionStatusData.RecommendedVersion.ToString();
		}

		public DateTime LastCheckedDate { get; set; }

		public string VersionCheckedAgainstString { get; set; }

		public DateTime InfoExpiryDate { get; set; }

		public Guid ProductPlatformId { get; set; }

		public string StoreUrl { get; set; }

		public VersionStatus VersionStatus { get; set; }

		public string LatestVersionNumberString { get; set; }

		public string MinimumVersionNumberString { get; set; }

		public string RecommendedVersionNumberString { get; set; }

		#region

		// code below is ignored by the XML serialization because of the attribute 'XmlIgnore'.

		[XmlIgnore]
		public bool IsLatestVersion => VersionStatus == VersionStatus.LatestVersion;

		[XmlIgnore]
		public bool IsUpdateAvailable => VersionStatus == VersionStatus.UpdateAvailable;

		[XmlIgnore]
		public bool IsUpdateRequired => VersionStatus == VersionStatus.UpdateRequired;

		[XmlIgnore]
		public bool IsExpired => InfoExpiryDate < DateTime.Now;

		[XmlIgnore]
		public bool IsRecentlyRefreshed => LastCheckedDate > DateTime.Now.AddHours(-24);

		/// <summary>
		/// Reads ApplicationInformation.Current, which throws if it is not registered. Version
		/// equality compares components, so 1.2 and 1.2.0 are unequal.
		/// </summary>
		[XmlIgnore]
		public bool CheckedAngainstCurrentInstalledVersion => VersionCheckedAgainst == ApplicationInformation.Current.ApplicationVersion;

		[XmlIgnore]
		public Version LatestVersion
		{
			get
			{
				// A null or unparsable string yields 0.0.0 instead of throwing; the three version
				// properties below do the same.
				if (!Version.TryParse(LatestVersionNumberString, out Version version))
				{
					return Version.Parse("0.0.0");
				}

				return version;
			}
		}

		[XmlIgnore]
		public Version VersionCheckedAgainst
		{
			get
			{
				if (!Version.TryParse(VersionCheckedAgainstString, out Version version))
				{
					return Version.Parse("0.0.0");
				}

				return version;
			}
		}

		[XmlIgnore]
		public Version MinimumVersion
		{
			get
			{
				if (!Version.TryParse(MinimumVersionNumberString, out Version version))
				{
					return Version.Parse("0.0.0");
				}

				return version;
			}
		}

		[XmlIgnore]
		public Version RecommendedVersion
		{
			get
			{
				if (!Version.TryParse(RecommendedVersionNumberString, out Version version))
				{
					return Version.Parse("0.0.0");
				}

				return version;
			}
		}

		#endregion

		public bool IsValid()
		{
			// Valid when checked against the installed version and either not expired, or expired
			// but checked within 24 hours. Example: info expired yesterday and last check was 3
			// hours ago gives valid; a last check 30 hours ago gives invalid.
			return CheckedAngainstCurrentInstalledVersion && (!IsExpired || (IsExpired && IsRecentlyRefreshed));
		}
	}
}
