using System;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using GalaSoft.MvvmLight.Messaging;
using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Location.Contracts.Messages;
using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;

namespace CalveTor.Nitrogen.Carbonite.Portable
{
	/// <summary>
	/// Used for initialization of Nitrogen.Carbonite.Portable library. This class must be instantiated after Nitrogen and before any
	/// 	any data bindings occur or page navigation commences.
	/// </summary>
	public static class Carbonite
	{
		static ILocationService _locationService;
		static ICarboniteTaskListener _carboniteTaskListener;
		static ILocationTaskListener _locationTaskListener;
        static ICarbonStylingResource _carbonStylingResource;

        internal static ICarbonStylingResource CarbonStlyingResource
        {
			get { return _carbonStylingResource; }
        }

		internal static ICarboniteSettings CarboniteSettings
		{
			get
			{
				return ApplicationInformation.Current.ApplicationSettings as ICarboniteSettings;
			}
		}
        
        /// <summary>
        /// Used for initialization of Nitrogen.Carbonite.Portable library. This must be done after Nitrogen.Init.
        /// Calling this will start the location listening service.
        /// </summary>
        /// <param name="locationConfig">LocationService configuration. If not set, it defaults to tracking entire lifespan of the application.</param>
		/// <param name="carbonStyling">Resource references that will be added to each page upon navigation.</param>
		public static void Init(LocationConfig locationConfig = null, ICarbonStylingResource carbonStyling = null)
		{
			// Fails fast before any service is registered, so the CarboniteSettings property can
			// cast ApplicationSettings without a null check later.
			ValidateApplicationSettingsType();

			// Setup the task listeners
			_carboniteTaskListener = Container.Current.Resolve<ICarboniteTaskListener>();
			// Resolved before the location factory is built because the factory captures
			// _locationTaskListener when it first runs.
			_locationTaskListener = Container.Current.Resolve<ILocationTaskListener>();

			// Register the style resource references to the Current application.
			RegisterCarbonStylingResource(carbonStyling);

			// Init is intended to be called only once per application instance - register all of our services for now.
			Container.Current.Register<ICarbonWorkflowManagementService, CarbonWorkflowManagementService>();
			Container.Current.Register<ICarbonModelService, CarbonModelService>();
			// RegisterOnce keeps an existing registration, unlike the two Register calls above,
			// which are repeated on every Init call.
			Container.Current.RegisterOnce<WorkflowDataUploader>();
            Container.Current.RegisterOnce<Carbon.Contracts.IWorkflowDataProvider, Services.WorkflowDataProvider>();

            
            Container.Current.RegisterOnce<SasService>();

			//register the location services
			Func<ILocationService> roleResolver = () =>
			{
				// The factory caches one LocationService in a static field, so later resolves and
				// repeated Init calls share the instance and the config from the first resolve.
				if (_locationService == null)
				{
					if (locationConfig == null)
					{
						// The 100 passed to LocationConfig is applied only when the caller
						// supplies no config.
						locationConfig = new LocationConfig(100)
						{
							GpsPromptCaption = "GPS Disabled",
							GpsPromptText = "This application requires the use of location services. Please enable your location services",
							GpsPromptPositiveButtonText = "Enable",
							GpsPromptNegativeButtonText = "Cancel",
						};
					}

					_locationService =
						new LocationService(locationConfig, _locationTaskListener);
				}
				return _locationService;
			};

			// A location service registered by the host app before Init is kept, and roleResolver
			// is then never used.
			if (!Container.Current.IsRegistered<ILocationService>())
			{
				Container.Current.Register<ILocationService>(roleResolver);
			}

			// Resolve the location service
			Container.Current.Resolve<ILocationService>();

			// Resolve the model service
			Container.Current.Resolve<ICarbonModelService>();

			// Start Listening for location changes immediately.
			CalveTor.Nitrogen.Common.Helpers.Messaging.Send(new StartLocationListeningCommand());
		}

		/// <summary>
		/// Used for initialization of Nitrogen.Carbonite.Portable library. This must be done after Nitrogen.Init.
		/// </summary>
		/// <param name="carbonStyling">Resource references that will be added to each page upon navigation.</param>
		public static void RegisterCarbonStylingResource(ICarbonStylingResource carbonStyling)
		{
            // A styling resource registered earlier wins over the carbonStyling argument, which is
            // then ignored.
            if (!Container.Current.IsRegistered<ICarbonStylingResource>())
            {
				if (carbonStyling == null)
				{
					// Default
					carbonStyling = new CarbonStylingResource();
				}
                _carbonStylingResource = carbonStyling;
                Container.Current.Register<ICarbonStylingResource>(() => _carbonStylingResource);
            }
            else
            {
                _carbonStylingResource = Container.Current.Resolve<ICarbonStylingResource>();
            }
			
			// Runs even when the resource was already registered, so calling this twice adds the
			// same keys again.
			AddStyleResourceDictionaries();
		}

		static void AddStyleResourceDictionaries()
		{
			// A failure while adding styles is logged and swallowed, so Init continues without
			// them.
			try
			{
				var styling = Container.Current.Resolve<ICarbonStylingResource>();

				if (Application.Current.Resources == null)
				{
					Application.Current.Resources = new ResourceDictionary();
				}

				foreach (var style in styling.GetResourceDictionary())
				{
					// ResourceDictionary.Add throws on a duplicate key, and the catch below then
					// stops adding the remaining styles.
					Application.Current.Resources.Add(style.Key, style.Value);
				}
			}
			catch(Exception e)
			{
				Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
			}
		}

		static void ValidateApplicationSettingsType()
		{
			if(!(ApplicationInformation.Current.ApplicationSettings is ICarboniteSettings))
			{
				throw new Exception("ApplicationSettings does not implement ICarboniteSettings");
			}
		}
	}
}
