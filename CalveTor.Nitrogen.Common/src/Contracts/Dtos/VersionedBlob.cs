using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CalveTor.Helium.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class VersionedBlob : IPersistable
	{
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public Guid Id { get; set; }

		// Not used;  
		public string State { get; set; }
		public string Type { get; set; }

		/// <summary>
		/// HTTP url to Helium's verified download store
		/// </summary>
		public string Url { get; set; }

		public string CurrentVersionString { get; set; }

		public DateTime? DateLastUpdated { get; set; }
		public DateTime? DateOfExpiry { get; set; }

		/// <summary>
		/// Not used
		/// </summary>
		public string RefreshStatus { get; set; }

		/// <summary>
		/// Generic json representation of a blob
		/// </summary>
		public string Blob { get; set; }

		public VersionedBlob() { }

		public VersionedBlob(Guid blobId) { Id = blobId; }

		public VersionedBlob(Guid blobId, string json) : this(blobId)
		{
			Blob = json;
		}

		/// <summary>
		/// Updates the version given info from the backend, call this to after initializing the object from its constructor or after calling BlobPersister.GetByGuid
		/// </summary>
		/// <returns>True if update succeeded.  False if no new update was found</returns>
		public async Task<bool> UpdateVersion(AppVersionStatusData heliumVersionData)
		{
			// The version is recorded before the early return, so it changes even when no download
			// happens. DateLastUpdated is set only by a successful refresh, so a blob never
			// fetched, or last fetched from another URL, is downloaded.
			CurrentVersionString = heliumVersionData.LatestVersion.ToString();

			//URL did not change since the blob was last refreshed
			if (this.DateLastUpdated != null && this.Url == heliumVersionData.StoreUrl)
			{
				return false;
			}

			return await RefreshBlob(
				heliumVersionData.StoreUrl,
				heliumVersionData.InfoExpiryDate)
				.ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Refreshes the blob directly from the url
		/// </summary>
		/// <returns>True if the blob was refreshed.</returns>
		/// <param name="url">URL.</param>
		public async Task<bool> RefreshBlob(string url, DateTime? dateOfExpiry)
		{
			if (string.IsNullOrWhiteSpace(url))
				return false;

			// Throws UriFormatException when the URL is not a valid absolute URI; only blank URLs
			// return false quietly.
			var uri = new Uri (url);

			var httpService =
				Container.Current.Resolve<IWebDownloader>();
				
			var blobResponseString =
				await httpService.GetBlobText(uri)
				.ConfigureAwait(continueOnCapturedContext: false);

			// An empty download leaves every field unchanged, so Url keeps its old value and the
			// next UpdateVersion tries again.
			if (string.IsNullOrWhiteSpace(blobResponseString))
				return false;

			this.Blob = blobResponseString;
			this.Url = url;
			// Local time, not UTC.
			this.DateLastUpdated = DateTime.Now;
			this.DateOfExpiry = dateOfExpiry;

			return true;
		}

		public T GetTypedBlob<T>()
		{
			return SerializationHelper.DeserializeFromJsonWithType<T>(Blob, SerializationType.JsonTypeNameHandlingAuto);
		}

		public Version GetParsedVersion()
		{
			// Returns null when no version was recorded; a malformed string makes Version.Parse
			// throw.
			if (string.IsNullOrWhiteSpace(CurrentVersionString))
				return null;

			return Version.Parse(CurrentVersionString);
		}
	}
	
	/// <summary>
	/// Settable key/value pair with a parameterless constructor so serializers can build it. Under
	/// DataContract only the DataMember properties are written.
	/// </summary>
	[DataContract]
	public class SerializableKeyValuePair<TKey, TValue>
	{
		public SerializableKeyValuePair()
		{
		}

		public SerializableKeyValuePair(TKey key, TValue value)
		{
			this.Key = key;
			this.Value = value;
		}
		
		[DataMember]
		public TKey Key { get; set; }

		[DataMember]
		public TValue Value { get; set; }
	}
}
