/*
 * Sets up and runs a Xamarin.Forms app. The constructor fixes the production environment and hooks
 * process-wide handlers for unhandled and unobserved task exceptions. It then registers
 * configuration, view models and services in the shared Container before building the root
 * navigation page. Order matters because later steps resolve what earlier steps registered.
 * Lifecycle overrides re-subscribe to kill and update messages and keep a resuming flag in the
 * shared application state. An update request asks the user to confirm, opens the store and ends
 * the process, while a kill request ends it only when it comes from a killer page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Camera.Services;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Location;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Potassium.Data;
using CalveTor.Silicon.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Services;
using CalveTor.Silicon.Common.TaskListeners;
using CalveTor.Silicon.ViewModels;
using CalveTor.Silicon.ViewModels.Login;
using CalveTor.Silicon.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalveTor.Silicon
{
    public partial class App : Application
    {
        #region Members

        /// <summary>
        /// Error code shared by both exception handlers. The first unobserved task exception
        /// creates it, and later ones reuse it, so their logs carry the same code and only the
        /// first raises an alert. It stays null until that happens, so earlier unhandled exceptions
        /// are logged without a code.
        /// </summary>
        private string _errorCodeForUnhandled;

        //time elapsed between the constructor and OnStart() or OnResume()
        private readonly DateTime _appCtorDateTime;

        /// <summary>
        /// Uses an 'as' cast, so this is null if the shared state is not a SiliconApplicationState;
        /// the lifecycle overrides dereference it without a check.
        /// </summary>
        public static SiliconApplicationState ApplicationState => ApplicationInformation.Current.ApplicationState as SiliconApplicationState;

        public static SiliconTenantConfig TenantConfig => ApplicationInformation.Current.TenantConfig as SiliconTenantConfig;
        #endregion

        #region Constructor

        public App(MobileApplicationEnum appType)
        {
            // Captured before any setup work, so the OnStart log measures construction plus the
            // wait until start.
            _appCtorDateTime = DateTime.UtcNow;
            ApplicationInformation.Current.Environment = AppEnvironment.Production;

            CalveTorInfrastructure.Environment = ApplicationInformation.Current.Environment;

            // Both handlers are attached before any registration runs, so failures during the
            // setup below are still logged.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += UnobservedTaskExceptionHandler;

            // Read only after CalveTorInfrastructure.Environment is assigned, so the URL belongs
            // to the same environment.
            ApplicationInformation.Current.ApplicationSettings.PotassiumUrl = CalveTorInfrastructure.PotassiumUrl;

            InitializeComponent();
            // Must run before SetWorkflowSources, which resolves this CarbonConfiguration and
            // fills in its workflow sources.
            RegisterCarbonConfig();
            RegisterSasTokenConfiguration();
            AddAllResourceDictionaries();
            RegisterViewModels();
            InitServices(appType);

            MainPage = new CustomNavigationPage(new MasterView());

            // Resolving right after registering creates the instance now, before the usability
            // check command is sent below.
            Container.Current.RegisterOnce<IApplicationUsabilityService, ApplicationUsabilityService>();
            Container.Current.Resolve<IApplicationUsabilityService>();

            SetWorkflowSources();

            // State is initialized before the usability check command goes out.
            App.ApplicationState.InitializeState();
            Messaging.Send(new CheckApplicationUsabilityCommand());

            // Started without waiting, so the constructor finishes while a conversion may still be
            // running.
            ConvertToNewWorkflowStorage();

            Logger.LogInfo("Yard App configured domain URLs", new List<LoggerAnnotation>
            {
                new LoggerAnnotation(nameof(CalveTorInfrastructure.HeliumHostUrlConfigurable), CalveTorInfrastructure.HeliumHostUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.OxigenUriConfigurable), CalveTorInfrastructure.OxigenUriConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.PotassiumUrlConfigurable), CalveTorInfrastructure.PotassiumUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.TokenGenerationClientUrlConfigurable), CalveTorInfrastructure.TokenGenerationClientUrlConfigurable),
                new LoggerAnnotation(nameof(CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable), CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable)
            });
        }

        /// <summary>
        /// Runs on the thread pool. It converts only when the legacy file exists in application
        /// data. Any failure is caught and logged inside the task, so it never reaches
        /// UnobservedTaskExceptionHandler.
        /// </summary>
        private void ConvertToNewWorkflowStorage()
        {
            Task.Run(async () =>
            {
                try
                {
                    var fileService = Container.Current.Resolve<IFileService>();
                    if (fileService.FileExists("WorkflowPacketStore.dat", StorageLocation.ApplicationData))
                    {
                        await Container.Current.Resolve<ICarbonWorkflowManagementService>().ConvertToSqlStore().ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException("Failed to convert xml store to sqlite", ex);
                }
            });
        }

        private void RegisterCarbonConfig()
        {
            Container.Current.Register<CarbonConfiguration>();
        }

        private void SetWorkflowSources()
        {
            var carbonConfiguration = Container.Current.Resolve<CarbonConfiguration>();
            var workflowSources = TenantConfig.CreateWorkflowSources();
            // Copies the tenant's sources into a new list, so the sequence is enumerated once and
            // the configuration holds its own list.
            carbonConfiguration.WorkflowSources = new List<WorkflowSource>(workflowSources);
        }

        /// <summary>
        /// Returns early if a configuration is already registered, so the first registration wins.
        /// The Resolve right after registering runs the tenant factory at once. Any exception from
        /// registering or running it is logged and swallowed rather than thrown out of the
        /// constructor.
        /// </summary>
        private void RegisterSasTokenConfiguration()
        {
            if (Container.Current.IsRegistered<SasTokenConfiguration>())
            {
                return;
            }

            try
            {
                Container.Current.Register(() =>
                {
                    return TenantConfig.CreateWorkflowDataSasTokenConfiguration();
                });

                Container.Current.Resolve<SasTokenConfiguration>();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Picks the visible page: the top page when MainPage is a NavigationPage, otherwise
        /// MainPage itself. It does nothing unless that page implements IPageActions.
        /// </summary>
        private void NavigateToMainPage()
        {
            var navigationPage = MainPage as NavigationPage;
            if ((navigationPage == null ? MainPage : navigationPage.CurrentPage) is IPageActions subscriber)
            {
                subscriber.OnNavigatingTo();
            }
        }

        /// <summary>
        /// Creates an error code only when none exists yet, for example on the first fault, and
        /// raises the alert only then. Later faults are logged under the same code without another
        /// alert. SetObserved marks the task exception as handled for the task scheduler.
        /// </summary>
        void UnobservedTaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            var alert = false;

            if (string.IsNullOrWhiteSpace(_errorCodeForUnhandled))
            {
                _errorCodeForUnhandled = RandomStringGenerator.GetErrorCode("T", 5, true);

                alert = true;
            }

            e.SetObserved();
            var exception = e.Exception;

            Logger.LogUnhandledException(_errorCodeForUnhandled, exception);

            if (alert)
            {
                var errorMessage = $"Something unexpected has happened which may cause the app to become unstable. \n" +
                    $"You may continue using the app but it is recommended that you restart it as soon as possible. \n\n" +
                    $"Please quote the following error code to support:  {_errorCodeForUnhandled}";

                Messaging.Send(new DisplayAlertMessage(new DisplayAlertData("Unexpected Error", errorMessage, "OK")));
            }
        }

        /// <summary>
        /// Logs every unhandled exception with the current error code, which may be null. It breaks
        /// into an attached debugger only when the runtime reports the process is terminating.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = (Exception)e.ExceptionObject;

            Logger.LogUnhandledException(_errorCodeForUnhandled, exception);

            if (!e.IsTerminating)
            {
                return;
            }

            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }


        /// <summary>
        /// Task listeners are registered before the services. The user management service is
        /// resolved once so its AppType can be set. Carbonite.Init runs after the registrations,
        /// and the model service is then resolved eagerly before OAuth is set up.
        /// </summary>
        static void InitServices(MobileApplicationEnum appType)
        {
            RegisterTaskListeners();

            Container.Current.Register<IVersionCheckingService, VersionCheckingService>();
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            Container.Current.Register<ICarbonModelService, CarbonModelService>();
            Container.Current.Register<ICameraService, CameraService>();
            Container.Current.Register<IUserManagementService, UserManagementService>();
            // Sets AppType on the instance the container returns for this interface.
            Container.Current.Resolve<IUserManagementService>().AppType = appType;

            Carbonite.Init();
            Container.Current.Resolve<ICarbonModelService>();

            InitOxide();
        }

        static void RegisterViewModels()
        {
            Container.Current.RegisterOnce<MenuViewModel>();
            Container.Current.RegisterOnce<UserLoginViewModel>();
            Container.Current.RegisterOnce<UserVerificationViewModel>();
            Container.Current.RegisterOnce<UserRegistrationViewModel>();
            Container.Current.RegisterOnce<UserResetPasswordViewModel>();
            Container.Current.RegisterOnce<LoginViewModel>();
            Container.Current.RegisterOnce<ApplicationInformationViewModel>();
            Container.Current.RegisterOnce<StatusBarViewModel>();
            Container.Current.RegisterOnce<SupportEnquiryViewModel>();
        }

        static void RegisterTaskListeners()
        {
            Container.Current.RegisterOnce<ILocationTaskListener, LocationTaskListener>();
            Container.Current.RegisterOnce<ICarboniteTaskListener, CarboniteTaskListener>();
        }

        static void InitOxide()
        {
            // The new Uri calls throw if an infrastructure URL is null or malformed. Automatic
            // token refresh runs every 3600 seconds (60 minutes). The offline_access scope
            // requests a refresh token under standard OAuth2/OpenID Connect.
            Oxide.Init(new OAuth2Settings
            {
                AuthorizeUri = new Uri(CalveTorInfrastructure.AuthorizeUrl),
                RedirectUri = new Uri(CalveTorInfrastructure.RedirectUrl),
                ClientId = "<client-id>",
                Scope = "openid silicon profile aluminumsasgenerator potassiumservice offline_access",
                StoreId = "si",
                TokenUri = new Uri(CalveTorInfrastructure.TokenUrl),
                ClientSecret = "<client-secret>",
                AutoRefreshToken = true,
                AutoRefreshTokenIntervalInSeconds = (int)TimeSpan.FromMinutes(60).TotalSeconds
            });
        }
        #endregion


        #region Lifecycle overrides
        /// <summary>
        /// Logs the time since construction, subscribes to messages, clears the resuming flag and
        /// asks for the application settings to be refreshed.
        /// </summary>
        protected override void OnStart()
        {
            Logger.LogInfo($"App Starting [StartupTime:{DateTime.UtcNow - _appCtorDateTime}]");
            SubscribeToMessages();
            ApplicationState.IsResuming = false;
            Messaging.Send(new RefreshApplicationSettingsCommand());
        }

        protected override void OnResume()
        {
            if (MainPage == null)
            {
                NavigateToMainPage();
            }

            // Re-subscribes and notifies the visible page before setting the flag, so handlers run
            // while IsResuming is still false.
            SubscribeToMessages();
            NavigateToMainPage();

            ApplicationState.IsResuming = true;
        }

        protected override void OnSleep()
        {
            // Cleared on sleep, so the flag is true only between a resume and the next sleep or
            // start.
            ApplicationState.IsResuming = false;
        }
        #endregion

        #region Resource loading

        private void AddAllResourceDictionaries()
        {
            // Styling entries are added first, then the localized strings dictionary under its own
            // key.
            AddStylingResources();
            AddLocalizedStringResources();


        }

        /// <summary>
        /// Creates the application resource dictionary if it is missing. It throws when the
        /// resource service cannot be resolved, because pages need the LocalizedStrings entry.
        /// </summary>
        public void AddLocalizedStringResources()
        {
            if (Current.Resources == null)
            {
                Current.Resources = new ResourceDictionary();
            }

            var globalResources = CalveTor.Nitrogen.Common.Data.Container.Container.Current.Resolve<IResourceService>();
            if (globalResources == null)
            {
                throw new Exception("Could not locate the ResourceService.");
            }

            Current.Resources.Add("LocalizedStrings", globalResources);
        }

        /// <summary>
        /// Copies each key and value from the styling dictionary into the application resources.
        /// Nothing is added when the service resolves to null.
        /// </summary>
        void AddStylingResources()
        {
            var stylingResourceService = Container.Current.Resolve<IStylingResourceService>();
            if (stylingResourceService != null)
            {
                var stylingresource = stylingResourceService.GetResourceDictionary();
                foreach (var resource in stylingresource)
                {
                    Current.Resources.Add(resource.Key, resource.Value);
                }
            }
        }

        #endregion

        #region Messaging

        void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<KillApplicationMessage>(this);
            Messaging.Unsubscribe<Common.Contracts.Messages.Command.UpdateApplicationVersionCommand>(this);
        }

        /// <summary>
        /// Unsubscribing first keeps handlers from stacking. OnStart and OnResume both call this,
        /// so each message type has a single handler.
        /// </summary>
        void SubscribeToMessages()
        {
            UnsubscribeFromMessages();

            Messaging.Subscribe<KillApplicationMessage>(this, KillApplication);
            Messaging.Subscribe<Common.Contracts.Messages.Command.UpdateApplicationVersionCommand>(this, UpdateApplicationVersion);
        }
        #endregion

        #region Update / Kill application

        /// <summary>
        /// Shows the confirmation on the main thread. If the user cancels, nothing else happens.
        /// Otherwise the store page opens, and then the process-kill command is sent. Exceptions
        /// are caught inside the lambda because nothing awaits it.
        /// </summary>
        void UpdateApplicationVersion(Common.Contracts.Messages.Command.UpdateApplicationVersionCommand command)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var globalResources = Container.Current.Resolve<IResourceService>();

                    var alertData = new DisplayAlertData("Confirm update", "Application will be closed for update. Are you sure you want to update the application now?",
                        globalResources.GlobalOkButtonText, globalResources.GlobalCancelButtonText);

                    var result = await DisplayAlertHelper.DisplayAlert(Current.MainPage, alertData).ConfigureAwait(false);
                    if (!result)
                    {
                        return;
                    }

                    var applicationService = Container.Current.Resolve<IApplicationService>();
                    applicationService.OpenStorefront(command.StoreUrl);

                    Messaging.Send(new KillApplicationProcessCommand());
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            });
        }

        void KillApplication(KillApplicationMessage message)
        {
            // Kill requests from pages that do not implement IApplicationKillerPage are ignored.
            // Allowed requests run cleanup before the process-kill command.
            if (message.RequestingPage is IApplicationKillerPage)
            {
                DoApplicationCleanup();
                Messaging.Send(new KillApplicationProcessCommand());
            }
        }

        /// <summary>
        /// Notifies only MainPage itself, and only when it implements IPageActions. Pages on the
        /// navigation stack are not notified directly.
        /// </summary>
        void DoApplicationCleanup()
        {
            (MainPage as IPageActions)?.OnNavigatingFrom();
        }
        #endregion
    }
}
