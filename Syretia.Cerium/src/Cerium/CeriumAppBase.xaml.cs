/*
 * Boots the Xamarin.Forms application. The constructor sets the production environment and hooks
 * unobserved task exceptions. It then loads XAML and styling, shows a LandingView, and registers
 * configuration, listeners and services in the shared Container. Finally it fills workflow
 * sources, initializes application state and announces ApplicationLoadedEvent. Subclasses supply
 * the real main page, view model registrations and OAuth2 settings. The landing view stays until a
 * DismissLandingPageCommand arrives. The steps run in a fixed order: SetWorkflowSources resolves
 * the CarbonConfiguration that RegisterCarbonConfig registered, and ApplicationState is
 * initialized only after the sources are set.
 */
using System;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Camera.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syretia.Cerium.Contracts;

using Syretia.Cerium.Services;
using Syretia.Cerium.TaskListeners;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Services.MessageHandlers;

using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using System.Collections.Generic;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Tracking.Common;
using CalveTor.Nitrogen.Tracking.Common.Contracts.Interfaces;
using Syretia.Cerium.Views;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Potassium.Services;
using CalveTor.Potassium.Services.Contracts;
using Syretia.Cerium.Common;

using CalveTor.Nitrogen.Common.Converters;
using Syretia.Cerium.ViewModels;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Cerium.Contracts.Messages.Events;
using System.Diagnostics;

namespace Syretia.Cerium
{
    public abstract partial class CeriumAppBase : Application
    {
        /// <summary>
        /// Built in the constructor with the LandingView instance that is MainPage at that moment.
        /// </summary>
        private AppMessageHandler _messageHandler;
        /// <summary>
        /// Backing cache for the ICeriumClient factory, so every resolution after the first returns
        /// the same client.
        /// </summary>
        private ICeriumClient _ceriumClient;

        /// <summary>
        /// UTC time taken as the first step of construction.
        /// </summary>
        private readonly DateTime _appCtorDateTime;
        /// <summary>
        /// Set by the first unobserved task exception and reused for all later ones, so they share
        /// one code.
        /// </summary>
        private string _errorCodeForUnhandled;

        /// <summary>
        /// Called only when DismissLandingPageCommand is handled, to replace the landing view.
        /// </summary>
        protected abstract Page GetMainPage();
        protected abstract void RegisterViewModels();
        protected abstract OAuth2Settings GetOAuth2Settings();

        /// <summary>
        /// These use `as` casts, so they return null when ApplicationInformation.Current holds
        /// objects of other types; the code below dereferences TenantConfig and ApplicationState
        /// without checks.
        /// </summary>
        public static CeriumApplicationState ApplicationState => ApplicationInformation.Current.ApplicationState as CeriumApplicationState;
        public static CeriumTenantConfig TenantConfig => ApplicationInformation.Current.TenantConfig as CeriumTenantConfig;
        public static CeriumSettings CeriumSettings => ApplicationInformation.Current.ApplicationSettings as CeriumSettings;

        public CeriumAppBase()
        {
            _appCtorDateTime = DateTime.UtcNow;
            ApplicationInformation.Current.Environment = AppEnvironment.Production;
            CalveTorInfrastructure.Environment = ApplicationInformation.Current.Environment;

            // Hooked before any services start, so faults in tasks launched during startup are
            // still reported.
            TaskScheduler.UnobservedTaskException += UnobservedTaskExceptionHandler;

            // Subscribed before the landing view and services exist, so a dismiss command sent
            // during initialization is not missed.
            SubscribeToMessages();
            InitializeComponent();
            AddStylingResources();
            RegisterViewModels();

            // Shown first, until HandleDismissLandingPageCommand swaps in the subclass page.
            MainPage = new LandingView();

            _messageHandler = new AppMessageHandler(MainPage);

            // CarbonConfiguration must be registered here because SetWorkflowSources resolves it
            // below.
            RegisterCarbonConfig();
            RegisterSasTokenConfiguration();
            InitServices();

            SetWorkflowSources();
            // Runs after the workflow sources are assigned and all services are registered.
            ApplicationState.InitializeState();

            Messaging.Send(new ApplicationLoadedEvent());
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<DismissLandingPageCommand>(this, HandleDismissLandingPageCommand);
        }

        /// <summary>
        /// The command may be sent from any thread, so the page swap is marshalled to the main
        /// thread.
        /// </summary>
        private void HandleDismissLandingPageCommand(DismissLandingPageCommand obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MainPage = GetMainPage();
                
                // When WaitForPolicyRefresh is true, PolicyInformationUpdatedEvent is not sent
                // from this handler.
                if (!obj.WaitForPolicyRefresh)
                {
                    Messaging.Send(new PolicyInformationUpdatedEvent());
                }
            });
        }

        protected override void OnStart()
        {
            // Sent on every start, after the constructor has already registered the services.
            Messaging.Send(new RefreshApplicationSettingsCommand());
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }


        private void UnobservedTaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Pauses only when a debugger is attached; release runs continue straight to logging.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            // The value before assignment tells whether this is the first unobserved exception of
            // the app run.
            var previousErrorCode = _errorCodeForUnhandled;
            
            if (string.IsNullOrWhiteSpace(_errorCodeForUnhandled))
            {
                _errorCodeForUnhandled = RandomStringGenerator.GetErrorCode("T", 5, true);
            }

            // Marking the exception observed makes the runtime treat it as handled instead of
            // escalating it.
            e.SetObserved();
            var anyEx = e.Exception;
            Logger.LogUnhandledException(_errorCodeForUnhandled, anyEx);
            
            // Only the first exception shows an alert. For example, three faulted tasks produce
            // three log entries under one code and a single alert.
            if (string.IsNullOrWhiteSpace(previousErrorCode))
            {
                var errorMessage = $"Something unexpected has happened which may cause the app to become unstable. \nYou may continue using the app but it is recommended that you restart it as soon as possible. \n\nPlease quote the following error code to support:  {_errorCodeForUnhandled}";
                UserNotificationHelper.ShowAlert("Unexpected Error",  errorMessage);
            }
        }

        private void RegisterCarbonConfig()
        {
            Container.Current.Register<CarbonConfiguration>();
            var config = Container.Current.Resolve<CarbonConfiguration>();
        }


        /// <summary>
        /// Skips registration if a SasTokenConfiguration is already in the container; a failure
        /// while registering is logged and startup continues.
        /// </summary>
        private void RegisterSasTokenConfiguration()
        {
            if (Container.Current.IsRegistered<SasTokenConfiguration>()) return;

            try
            {
                Container.Current.Register(() =>
                {
                    // The lambda reads TenantConfig when the factory is invoked, not when it is
                    // registered.
                    return TenantConfig.CreateWorkflowDataSasTokenConfiguration();
                }, true);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Task listeners are registered before the services. Each Resolve directly after a
        /// registration constructs that service during startup rather than on first use.
        /// </summary>
        private void InitServices()
        {
            RegisterTaskListener();



            Container.Current.Register<IVersionCheckingService, VersionCheckingService>();
            Container.Current.Register<ICeriumClient>(() =>
            {
                // The null-coalescing assignment creates the client once, using the Potassium URL
                // current at first resolution.
                return _ceriumClient ?? (_ceriumClient = new CeriumClient(CalveTorInfrastructure.PotassiumUrl));
            });

            // Carbonite and Oxide are initialized before the services below are registered and
            // resolved.
            InitCarbonite();
            InitOxide();

            Container.Current.Register<IConnectivityService, ConnectivityService>();
            Container.Current.RegisterOnce<ITrackingService, TrackingService>();
            Container.Current.Resolve<ITrackingService>();
            Container.Current.RegisterOnce<IApplicationUsabilityService, ApplicationUsabilityService>();
            Container.Current.Resolve<IApplicationUsabilityService>();

            Container.Current.Register<ICameraService, CameraService>();

            Container.Current.RegisterOnce<IUserManagementService, UserManagementService>();
            Container.Current.RegisterOnce<IRequestManagementService, RequestManagementService>();
            Container.Current.Resolve<IRequestManagementService>();

            Container.Current.RegisterOnce<IWorkflowStateService, WorkflowStateService>();
            Container.Current.Resolve<IWorkflowStateService>();

            Container.Current.Register<ICarbonModelService, CarbonModelService>();
            Container.Current.Resolve<ICarbonModelService>();

            Container.Current.Register<CarbonMessageHandler, CarbonMessageHandler>();
            Container.Current.Resolve<CarbonMessageHandler>();
        }

        /// <summary>
        /// Any exception from reading the palette or from Carbonite.Init is caught without logging,
        /// and startup continues.
        /// </summary>
        private static void InitCarbonite()
        {
            try
            {
                var colors = TenantConfig.GetCarbonStylingPalette();
                var locationConfig = GetLocationConfig();

                Carbonite.Init(locationConfig, new CarbonStylingResource(colors));
            }
            catch (Exception)
            {
            }
        }

        private static void RegisterTaskListener()
        {
            Container.Current.RegisterOnce<ILocationTaskListener, LocationTaskListener>();
            Container.Current.RegisterOnce<ICarboniteTaskListener, CarboniteTaskListener>();
            Container.Current.RegisterOnce<ITrackingTaskListener, TrackingTaskListener>();
        }

        private void InitOxide()
        {
            try
            {
                // GetOAuth2Settings is the subclass hook; if it or Oxide.Init throws, the
                // exception is logged and the constructor goes on.
                var settings = GetOAuth2Settings();
                Oxide.Init(settings);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Builds the location settings passed to Carbonite.Init, including the prompt text and
        /// buttons shown to ask the user to turn on location services.
        /// </summary>
        private static LocationConfig GetLocationConfig()
        {
            return new LocationConfig(100)
            {
                Accuracy = 1,
                GoogleGeocoderApiKey = "YOUR_GOOGLE_GEOCODER_API_KEY",
                GpsPromptCaption = "GPS Disabled",
                GpsPromptText = "This application requires the use of location services. Please enable your location services",
                GpsPromptPositiveButtonText = "Enable",
                GpsPromptNegativeButtonText = "Cancel",
                MinTime = 4000,
            };
        }

        private void SetWorkflowSources()
        {
            var config = Container.Current.Resolve<CarbonConfiguration>();
            var sources = TenantConfig.CreateWorkflowSources();
            // Copies the tenant's sources into a new list that replaces any previous
            // WorkflowSources.
            config.WorkflowSources = new List<WorkflowSource>(sources);
        }

        private void AddStylingResources()
        {
            // If the container yields no styling service, no extra resources are added.
            var stylingResourceService = Container.Current.Resolve<IStylingResourceService>();

            if (stylingResourceService == null) return;

            if (Application.Current.Resources == null) Application.Current.Resources = new ResourceDictionary();

            var stylesDictionary = stylingResourceService.GetResourceDictionary();
            // ResourceDictionary.Add throws on a key that already exists, so keys from the styling
            // service must not repeat ones loaded by InitializeComponent.
            foreach (var element in stylesDictionary)
            {
                Application.Current.Resources.Add(element.Key, element.Value);
            }
        }

        /// <summary>
        /// A helper that subclasses can call from RegisterViewModels to register the view models
        /// shared by every app variant; RegisterOnce is used for each one.
        /// </summary>
        protected void RegisterSharedViewModels()
        {
            Container.Current.RegisterOnce<LandingViewModel>();
            Container.Current.RegisterOnce<TermsAndConditionsViewModel>();            
            Container.Current.RegisterOnce<ApplicationInformationViewModel>();
            Container.Current.RegisterOnce<RegistrationViewModel>();
            Container.Current.RegisterOnce<AssistanceConfirmationPopupViewModel>();
            Container.Current.RegisterOnce<PolicyVerficationErrorViewModel>();
        }
    }
}
