/*
 * Fetches a product platform's version record over HTTP and classifies a caller's version against
 * it. GetVersionStatus downloads and deserializes the record, using VersionConverter for Version
 * fields, then MapInfoDtoToStatusDto picks the status. Every outcome, including HTTP errors and
 * exceptions, is returned as an AppVersionCheckedData rather than thrown.
 */
using Newtonsoft.Json;
using CalveTor.Helium.Contracts;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CalveTor.Helium.Client
{
	public sealed class HeliumClient
	{
		/// <summary>
		/// The platform id is resolved relative to this URL, so a trailing slash stops the id from
		/// replacing the URL's last path segment.
		/// </summary>
		private readonly string _serviceUrl;

		public HeliumClient(string serviceUrl)
		{
			_serviceUrl = serviceUrl;
		}

		public async Task<AppVersionCheckedData> GetVersionStatus(Guid productPlatformId, Version versionToCheck)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				{
					client.BaseAddress = new Uri(_serviceUrl);
					client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

					HttpResponseMessage response = await client.GetAsync(productPlatformId.ToString()).ConfigureAwait(false);
					if(response.IsSuccessStatusCode)
					{
						string jsonContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

						AppVersionData info = (AppVersionData)JsonConvert.DeserializeObject(jsonContent, typeof(AppVersionData), new VersionConverter());

						AppVersionStatusData statusData = MapInfoDtoToStatusDto(info, versionToCheck);

						AppVersionCheckedData status = new AppVersionCheckedData { AppVersionStatus = statusData };

						// This is null only when the body deserialized to null, such as a JSON
						// null, so the id is reported as unknown.
						if(statusData == null)
						{
							status.Status = $"Invalid product id supplied '{productPlatformId}'";
							status.IsSuccessful = false;
						}
						else
						{
							status.Status = "Success";
							status.IsSuccessful = true;
						}

						return status;
					}

					string errorContent = response.Content != null ? await response.Content.ReadAsStringAsync().ConfigureAwait(false) : string.Empty;

					return new AppVersionCheckedData
					{
						AppVersionStatus = null,
						IsSuccessful = false,
						Status = $"Server responded with the following status code: {response.StatusCode}{Environment.NewLine}and the following content: {errorContent}",
					};
				}
			}
			catch(Exception ex)
			{
				// This catches any failure, including a malformed service URL, a network error,
				// JSON that doesn't fit, or a null versionToCheck in mapping.
				return new AppVersionCheckedData
				{
					AppVersionStatus = null,
					IsSuccessful = false,
					Status = $"Failed to connect to service: {Environment.NewLine}{ex.Message}",
				};
			}
		}

		private AppVersionStatusData MapInfoDtoToStatusDto(AppVersionData info, Version versionToCheck)
		{
			if(info == null)
				return null;

			VersionStatus versionStatus;
			// Checks run from strictest: with minimum 2.0 and latest 2.3, version 1.9 needs an
			// update, 2.1 has one available, and 2.3 or later is latest. RecommendedVersion is
			// copied but not compared.
			if(versionToCheck.CompareTo(info.MinimumVersion) < 0)
			{
				versionStatus = VersionStatus.UpdateRequired;
			}
			else if(versionToCheck.CompareTo(info.LatestVersion) < 0)
			{
				versionStatus = VersionStatus.UpdateAvailable;
			}
			else
			{
				versionStatus = VersionStatus.LatestVersion;
			}

			return new AppVersionStatusData
			{
				ProductPlatformId = info.ProductPlatformId,
				LatestVersion = info.LatestVersion,
				InfoExpiryDate = info.InfoExpiryDate,
				MinimumVersion = info.MinimumVersion,
				RecommendedVersion = info.RecommendedVersion,
				StoreUrl = info.StoreUrl,
				VersionStatus = versionStatus,
				IsDownloadable = info.IsDownloadable,
			};
		}
	}
}
