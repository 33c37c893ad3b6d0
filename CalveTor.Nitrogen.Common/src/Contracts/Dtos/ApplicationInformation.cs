/*
 * Holds app-wide data shared through the container: tenant configuration, application state,
 * installed version, device identity and application settings. Register puts a factory in the
 * container and Current resolves it. The constructor loads the settings from the stored versioned
 * blob and then subscribes to messages. A refresh command asks the blob service to refresh. A
 * blob-changed event for the settings id reloads the blob and merges it into the existing
 * settings. Device id and environment come from a locally persisted settings file.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
// ReSharper disable UnusedParameter.Local

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class ApplicationInformation
	{
		private readonly IVersionedBlobService _versionBlobService;

		private string _deviceType;

		// This stores the persisted application settings
		// See Persisted property
		private LocalItemDataStore<PersistedApplicationSettings> _persistedStore;

		/// <summary>
		/// Registers only when the container does not report an already created instance.
		/// Exceptions are logged and swallowed, so the caller is not told of a failure.
		/// </summary>
		static public void Register(Func<ApplicationInformation> globalAppInfo)
		{
			try
			{
				if (!Container.Current.ContainsCreated<ApplicationInformation>())
				{
					Container.Current.Register(globalAppInfo);
				}
			}
			catch (Exception)
			{
				Logger.LogException("Could not register instance of Global App Info");
			}
		}

		static public ApplicationInformation Current
		{
			get
			{
				// Throws when Resolve returns null, so anything reading Current, including
				// ApplicationVersionData, needs Register to have run.
				ApplicationInformation globalAppInfo = Container.Current.Resolve<ApplicationInformation>();
				if (globalAppInfo == null)
				{
					throw new Exception("ApplicationInformation is not registered in the container");
				}

				return globalAppInfo;
			}
		}

		public ApplicationInformation(TenantConfig tenantConfig, ApplicationState state, Guid applicationSettingsId, string applicationVersion)
		{
			_versionBlobService = Container.Current.Resolve<IVersionedBlobService>();
			TenantConfig = tenantConfig;
			ApplicationState = state;
			// Version.Parse throws for a malformed string; for example "1" fails because at least
			// major.minor is required.
			ApplicationVersion = Version.Parse(applicationVersion);
			// This must be set before FetchApplicationSettingsBlob runs, because that method reads
			// it.
			_applicationSettingsId = applicationSettingsId;
			ApplicationSettings = FetchApplicationSettingsBlob();
			// Subscribing last means the handlers never find ApplicationSettings still null.
			SubscribeToMessages();
		}

		public Version ApplicationVersion { get; private set; }

		public TenantConfig TenantConfig { get; private set; }

		public ApplicationState ApplicationState { get; private set; }

		public string ProductPlatformId => TenantConfig?.ProductPlatformId;

		public string DeviceType
		{
			get
			{
				// Recomputed on every read. Platforms other than iOS or Android give "Unknown".
				_deviceType = GetValueForPlatform();
				return _deviceType;
			}
		}

		private string GetValueForPlatform() =>
			Device.RuntimePlatform switch
			{
				Device.iOS => DeviceTypes.iOS,
				Device.Android => DeviceTypes.Droid,
				_ => "Unknown"
			};

		private PersistedApplicationSettings Persisted
		{
			get
			{
				// The store is created on first access, so _persistedStore stays null until
				// something reads Persisted.
				_persistedStore ??= new LocalItemDataStore<PersistedApplicationSettings>("PersistedApplicationSettings.dat");

				PersistedApplicationSettings settings = _persistedStore.Item;
				// An empty Guid means no id has been assigned yet. A new one is generated and
				// saved once, and later reads return that id.
				if (settings.LogicalDeviceId == default(Guid))
				{
					settings.LogicalDeviceId = Guid.NewGuid();
					_persistedStore.Save();
				}

				return settings;
			}
		}

		public string DeviceId
		{
			get
			{
				IHardwareService hardwareService = Container.Current.Resolve<IHardwareService>();
				string deviceId = hardwareService.DeviceId;
				// When the hardware service has no id, falls back to the logical id in "N" format:
				// 32 hex digits without hyphens.
				if (deviceId == null)
				{
					// specific device not available
					deviceId = LogicalDeviceId.ToString("N");
				}

				return deviceId;
			}
		}

		public Guid LogicalDeviceId => Persisted.LogicalDeviceId;

		public AppEnvironment Environment
		{
			get => Persisted.Environment;

			set
			{
				// Reading Persisted creates _persistedStore if needed, so the Save below has a
				// store.
				Persisted.Environment = value;
				_persistedStore.Save();
			}
		}

		public ApplicationSettings ApplicationSettings { get; private set; }

		private void SubscribeToMessages()
		{
			Messaging.Subscribe<VersionedBlobChangedEvent>(this, HandleVersionedBlobChangedEvent);
			Messaging.Subscribe<RefreshApplicationSettingsCommand>(this, HandleRefreshApplicationSettingsCommand);
		}

		private async void HandleRefreshApplicationSettingsCommand(RefreshApplicationSettingsCommand cmd)
		{
			// Only asks for a refresh. ApplicationSettings changes only in
			// HandleVersionedBlobChangedEvent.
			await _versionBlobService.RefreshVersionedBlob(_applicationSettingsId).ContinueWithSafely().ConfigureAwait(false);
		}

		private void HandleVersionedBlobChangedEvent(VersionedBlobChangedEvent evt)
		{
			if (evt.Id != _applicationSettingsId)
			{
				return;
			}

			try
			{
				ApplicationSettings newApplicationSettings = FetchApplicationSettingsBlob();
				// Updates the existing instance instead of reassigning the property, so references
				// already handed out stay current. Failures are logged, not rethrown.
				ApplicationSettings.UpdateSettings(newApplicationSettings);
			}
			catch (Exception exception)
			{
				Logger.LogException(exception);
			}
		}

		private ApplicationSettings FetchApplicationSettingsBlob()
		{
			// Reads the locally stored blob, deserializes it, fills missing settings with defaults
			// and stamps the blob's current version string.
			var versionedBlob = _versionBlobService.GetStoredVerionedBlob(_applicationSettingsId);
			var newSettings =versionedBlob.GetTypedBlob<ApplicationSettings>();
			newSettings.SetDefaultsForMissingSettings();
			newSettings.Version = versionedBlob.CurrentVersionString;
			return newSettings;
		}

		private readonly Guid _applicationSettingsId;
	}
}
