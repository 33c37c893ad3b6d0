/*
 * Sets up and runs the Android side of a Xamarin.Forms app. MainActivity.OnCreate fixes the
 * environment, registers resource services, applies default settings and endpoint URLs, and then
 * runs the composition roots and UI plugins in a fixed order before loading the app. The activity
 * also logs unhandled exceptions under one error code, requests phone and location permissions,
 * and asks the user to turn on location settings. Permission results are broadcast through
 * Messaging. MainApplication listens to activity lifecycle callbacks so that CrossCurrentActivity
 * points at the activity that was most recently created, started or resumed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using System.Linq;
using Xamarin.Forms;
using Plugin.CurrentActivity;
using Android.Content;
using CalveTor.Nitrogen.Camera.Droid;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using Plugin.Permissions;
using System;
using Android.Views;
using System.Collections.Generic;
using System.Text;
using CalveTor.Nitrogen.Common.Helpers;
using Android.OS;
using Syretia.Cerium.Droid;
using Syretia.Cerium.VALDERO.Services;
using Syretia.Cerium.Contracts;
using Syretia.Samarium.Droid.Core;
using Rg.Plugins.Popup;
using CalveTor.Nitrogen.Camera.Droid;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Droid;
using CalveTor.Nitrogen.Droid.ExtensionMethods;
using CalveTor.Nitrogen.Oxide.Droid;
using ZXing.Mobile;
using ApplicationSettings = Syretia.Cerium.Common.CeriumSettings;

namespace Syretia.Cerium.VALDERO.Droid
{
    /// <summary>
    /// ConfigChanges.Orientation and ScreenSize make the activity handle rotation and size changes
    /// itself instead of being recreated. SingleTop reuses an instance already at the top of the
    /// stack rather than starting a new one.
    /// </summary>
    [Activity(Theme = "@style/materialTheme", Label = "Member App", Icon = "@drawable/icon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        #region Fields

        /// <summary>
        /// Empty until the first unhandled exception. After that, every later exception is logged
        /// under the same code.
        /// </summary>
        string _errorCodeForUnhandled;

        /// <summary>
        /// Request code passed to StartResolutionForResult and matched again in OnActivityResult.
        /// </summary>
        protected const int REQUEST_CHECK_SETTINGS = 1;
        protected const string TAG = "MainActivity";

        #endregion

        #region Methods
        protected override void OnCreate(Bundle bundle)
        {
            // Set first, before any of the initialization below runs.
            CalveTorInfrastructure.Environment = AppEnvironment.Production;

            this.StartupInit();

            // Hooked before Forms and the composition roots start, so exceptions thrown during the
            // rest of startup reach the handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Forms.Init(this, bundle);
            Xamarin.FormsMaps.Init(this, bundle);
            // The resource services, default settings and endpoint URLs are all set before the
            // composition root Init calls below.
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, VALDEROStylingResourceService>();
            global::CalveTor.Nitrogen.Droid.CompositionRoot.InitDBService();

            global::CalveTor.Nitrogen.Common.CompositionRoot.UpdateHeliumSettings(ApplicationSettings.DefaultSettings());

            CalveTorInfrastructure.HeliumHostUrlConfigurable = "https://host1.backend.example";
            CalveTorInfrastructure.OxigenUriConfigurable = "https://host2.backend.example";
            CalveTorInfrastructure.PotassiumUrlConfigurable = "https://host3.backend.example";
            CalveTorInfrastructure.TokenGenerationClientUrlConfigurable = "https://host4.backend.example";
            CalveTorInfrastructure.SignalRHubConnectionUrlConfigurable = "https://host5.backend.example/";

            global::CalveTor.Nitrogen.Common.CompositionRoot.Init();
            SyretiaUI.Init(this, bundle);
            Popup.Init(this, bundle);
            PlatformCompositionRoot.Init();
            global::CalveTor.Nitrogen.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Camera.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Oxide.Droid.CompositionRoot.Init();
            TenantCompositionRoot.Init();
            MobileBarcodeScanner.Initialize(Application);

            // Returns before the settings check completes; the outcome is handled later in the
            // result callback.
            DisplayLocationSettingsRequest();

            // Keeps the display awake while this window is visible.
            this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            base.OnCreate(bundle);

            // Runs after base.OnCreate and after every Init call above, so the app starts with its
            // services already registered.
            LoadApplication(new VALDEROApp());
            this.ActionBar.Title = "";
            CrossCurrentActivity.Current.Activity = this;

            // Any KillApplicationProcessCommand sent through Messaging ends the process; see
            // HandleKillApplicationProcessCommand.
            Messaging.Subscribe<KillApplicationProcessCommand>(this, HandleKillApplicationProcessCommand);
        }

        /// <summary>
        /// Shows the dialog only for the first unhandled exception. For example, the first
        /// exception gets a code from GetErrorCode("T", 5), is logged and shows the dialog. A
        /// second exception finds the code already set, so it is logged under that same code with
        /// no dialog.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = (Exception)e.ExceptionObject;
            bool displayUnexpectedErrorToUser = false;

            if (string.IsNullOrWhiteSpace(_errorCodeForUnhandled))
            {
                _errorCodeForUnhandled = RandomStringGenerator.GetErrorCode("T", 5);
                displayUnexpectedErrorToUser = true;
            }

            Logger.LogUnhandledException(_errorCodeForUnhandled, exception);

            if (displayUnexpectedErrorToUser)
            {
                var message = "Something unexpected has happened which may cause the app to become unstable. " +
                              "\nYou may continue using the app but it is recommended that you restart it as soon as possible. " +
                              "\n\nPlease quote the following error code to support:  " + _errorCodeForUnhandled;

                var builder = new AlertDialog.Builder(this);
                builder.SetTitle("Unexpected Error");
                builder.SetMessage(message);
                builder.Create().Show();
            }

            // Non-terminating exceptions stop here. Terminating ones break into an attached
            // debugger.
            if (!e.IsTerminating)
                return;

            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
        }

        /// <summary>
        /// Kills this app's own process, found through its pid.
        /// </summary>
        private void HandleKillApplicationProcessCommand(KillApplicationProcessCommand obj)
        {
            //          Not using the command passed in at present
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }


        protected override void OnDestroy()
        {
            // Removes the handler so the AppDomain event no longer holds a reference to this
            // destroyed activity.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            base.OnDestroy();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The request is not awaited. The user's answers come back through
            // OnRequestPermissionsResult.
            CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Phone, Plugin.Permissions.Abstractions.Permission.Location).ConfigureAwait(false); ;
        }

        /// <summary>
        /// Passes the result to the permissions plugin first, then broadcasts a name-to-granted
        /// map. For example, permissions ["a", "b"] with grantResults [Granted, Denied] give {a:
        /// true, b: false}. Array.IndexOf returns the first match, and Dictionary.Add throws if a
        /// permission name appears twice.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var results = new Dictionary<string, bool>();
            foreach (var permission in permissions)
                results.Add(permission,
                            grantResults[Array.IndexOf(permissions, permission)] == Permission.Granted ? true : false);

            Messaging.Send<RequestPermissionsResult>(new RequestPermissionsResult(results));

        }

        private void DisplayLocationSettingsRequest()
        {
            // Connect is called without waiting for the connection, and the settings check is
            // queued on this client.
            GoogleApiClient googleApiClient = new GoogleApiClient.Builder(this).AddApi(LocationServices.API).Build();
            googleApiClient.Connect();

            LocationRequest locationRequest = LocationRequest.Create();
            // Describes the location accuracy the app needs: high accuracy, updates every 10 s,
            // and no faster than every 5 s.
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            locationRequest.SetInterval(10000);
            locationRequest.SetFastestInterval(5000);

            LocationSettingsRequest.Builder locationSettingsBuilder = new LocationSettingsRequest.Builder()
                    .AddLocationRequest(locationRequest);
            locationSettingsBuilder.SetAlwaysShow(true);

            PendingResult result = LocationServices.SettingsApi.CheckLocationSettings(googleApiClient, locationSettingsBuilder.Build());
            result.SetResultCallback<LocationSettingsResult>((callback) =>
            {
                var apiResult = callback;
                // On Success nothing happens. ResolutionRequired shows the system dialog that lets
                // the user enable location, and a failure to show it is ignored. Any other status
                // opens the device's location settings screen instead.
                switch (apiResult.Status.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        break;
                    case LocationSettingsStatusCodes.ResolutionRequired:
                        try
                        {
                            // Show the dialog by calling startResolutionForResult(), and check the result
                            // in onActivityResult().
                            apiResult.Status.StartResolutionForResult(this, REQUEST_CHECK_SETTINGS);
                        }
                        catch (IntentSender.SendIntentException)
                        {
                            //failed to show
                        }
                        break;
                    default:
                        this.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
                        break;
                }
            });
        }

        /// <summary>
        /// Only the location-settings request code is checked. Both outcomes currently do nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == REQUEST_CHECK_SETTINGS)
            {
                if (resultCode == Result.Ok)
                {
                    //  All required changes were successfully made
                }
                else
                {
                    //  The user was asked to change settings, but chose not to
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Marks the application as not debuggable in its manifest entry.
    /// </summary>
    [global::Android.App.ApplicationAttribute(Debuggable = false)]
    public class MainApplication : global::Android.App.Application, global::Android.App.Application.IActivityLifecycleCallbacks
    {
        #region C'Tor

        /// <summary>
        /// Xamarin.Android uses this JNI constructor to build the managed wrapper for the
        /// Application that Java creates.
        /// </summary>
        public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transer)
          : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Registers this object for its own lifecycle callbacks so the handlers below can keep
            // CrossCurrentActivity up to date.
            RegisterActivityLifecycleCallbacks(this);
            CrossCurrentActivity.Current.Init(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Stops the lifecycle callbacks registered in OnCreate.
            UnregisterActivityLifecycleCallbacks(this);
        }

        #endregion

        #region IActivityLifecycleCallbacks implementation

        /// <summary>
        /// Created, started and resumed each set the current activity, so the latest of these wins.
        /// Paused, stopped, destroyed and save-state leave it unchanged.
        /// </summary>
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        #endregion






        /// <summary>
        /// Writes a multi-line startup entry with the device model, platform and version. If
        /// reading CrossDeviceInfo throws for any reason, a warning is logged instead of the
        /// details.
        /// </summary>
        private void LogDeviceDetails()
        {
            try
            {
                var deviceId = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
                Logger.LogInfo(new StringBuilder()
                    .AppendLine("App Startup:")
                    .AppendLine()
                    .Append("branerex_device_model: ").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Model)
                    .Append("branerex_platform").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString())
                    .Append("branerex_version").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Version)
                    .ToString());
            }
            catch
            {
                Logger.LogWarning("CrossDeviceInfo.Current is not setup, look into it");
            }
        }
    }
}
