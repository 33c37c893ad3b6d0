/*
 * Hosts the Xamarin.Forms app in a portrait, single-top Android activity. OnCreate sets the
 * environment, registers services, initialises Forms, maps, popups, the composition roots and the
 * barcode scanner, starts a location-settings check, and only then loads QuameDexApp. AppDomain
 * unhandled exceptions are logged under one error code that is created on the first exception, and
 * only that first exception shows a dialog. Permission results are passed to the permissions
 * plugin and also sent over Messaging as a map from permission name to granted. A
 * KillApplicationProcessCommand message ends the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Droid;
using Syretia.Cerium.QuameDex.Services;
using Syretia.Samarium.Droid.Core;
using GalaSoft.MvvmLight.Ioc;
using Android.Gms.Location;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using CalveTor.Nitrogen.Camera.Droid;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Droid;
using CalveTor.Nitrogen.Droid.ExtensionMethods;
using CalveTor.Nitrogen.Oxide.Droid;
using Xamarin.Forms;
using Rg.Plugins.Popup;
using Android.Gms.Common.Apis;
using Android.Gms.Common;
using Android.Util;
using Xamarin.Forms.Internals;
using Syretia.Cerium.QuameDex;

namespace Syretia.Cerium.QuameDex.Droid
{
    /// <summary>
    /// Because ScreenSize and Orientation are declared as handled changes, rotation or resizing
    /// does not recreate the activity. SingleTop means a launch that targets this activity while it
    /// is on top reuses the existing instance instead of stacking a new one.
    /// </summary>
    [Activity(Theme = "@style/materialTheme", Label = "Syretia Assist", Icon = "@drawable/icon", ConfigurationChanges = (global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation), ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        /// <summary>
        /// Empty until the first unhandled exception, then kept for every later one, so all later
        /// exceptions are logged under the same code and no further dialog is shown.
        /// </summary>
        private string _errorCodeForUnhandled;

        /// <summary>
        /// Request code given to StartResolutionForResult and matched again in OnActivityResult.
        /// </summary>
        protected const int REQUEST_CHECK_SETTINGS = 1;
        protected const string TAG = "MainActivity";


        protected override void OnCreate(Bundle bundle)
        {
            // Set before StartupInit and every composition root below, so they all see the
            // development environment.
            CalveTorInfrastructure.Environment = AppEnvironment.Development;

            this.StartupInit();

            // Subscribed early so exceptions thrown during the rest of startup reach the handler.
            // OnDestroy removes the subscription.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            global::Xamarin.Forms.Forms.Init(this, bundle);
            global::Xamarin.FormsMaps.Init(this, bundle);


            // These registrations come before the composition roots are initialised further down.
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();

            CalveTor.Nitrogen.Droid.CompositionRoot.InitDBService();

            // The settings are applied before Init, so Init runs with them in place.
            CalveTor.Nitrogen.Common.CompositionRoot.UpdateHeliumSettings(CeriumSettings.DefaultSettings());
            CalveTor.Nitrogen.Common.CompositionRoot.Init();


            SyretiaUI.Init(this, bundle);

            Rg.Plugins.Popup.Popup.Init(this, bundle);

            Syretia.Cerium.Droid.PlatformCompositionRoot.Init();
            CalveTor.Nitrogen.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Camera.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Oxide.Droid.CompositionRoot.Init();
            TenantCompositionRoot.Init();


            ZXing.Mobile.MobileBarcodeScanner.Initialize(this.Application);

            // Returns at once. The settings check finishes later in a callback, which may show a
            // resolution dialog or open the system location settings.
            DisplayLocationSettingsRequest();


            var productPlatformId = ApplicationInformation.Current.ProductPlatformId;
            var url = CalveTorInfrastructure.OxigenUriConfigurable;

            // The same flag is used as both value and mask, so only KeepScreenOn is changed. The
            // screen stays on while this window is visible.
            Window.SetFlags(flags: WindowManagerFlags.KeepScreenOn, mask: WindowManagerFlags.KeepScreenOn);
            // base.OnCreate runs after all platform initialisation and before LoadApplication,
            // which needs Forms to be initialised.
            base.OnCreate(bundle);
            LoadApplication(new QuameDexApp());
            this.ActionBar.Title = "";

            // Set directly here as well as through the lifecycle callbacks in MainApplication.
            CrossCurrentActivity.Current.Activity = this;

            // Subscribed with this activity as the subscriber, so the kill command is handled only
            // while this subscription exists.
            CalveTor.Nitrogen.Common.Helpers.Messaging.Subscribe<KillApplicationProcessCommand>(this, HandleKillApplicationProcessCommand);

        }

        /// <summary>
        /// The first call creates the code with prefix "T" and length argument 5, logs it and shows
        /// it in a dialog. Every later call logs under that same code without a dialog.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;


            var displayUnexpectedErrorToUser = false;
            if (String.IsNullOrWhiteSpace(_errorCodeForUnhandled))
            {
                // A code is generated only while the field is null or whitespace, so this runs
                // once per activity instance.
                _errorCodeForUnhandled = RandomStringGenerator.GetErrorCode("T", 5, true);

                displayUnexpectedErrorToUser = true;
            }

            // Logging happens for every exception, whether or not a dialog follows.
            Logger.LogUnhandledException(_errorCodeForUnhandled, ex);

            if (displayUnexpectedErrorToUser)
            {
                string message =
"Something unexpected has happened which may cause the app to become unstable. " +
"\nYou may continue using the app but it is recommended that you restart it as soon as possible. " +
"\n\nPlease quote the following error code to support:  " + _errorCodeForUnhandled;

                // The dialog uses this activity as its context and sets no buttons.
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle("Unexpected Error");
                builder.SetMessage(message);
                Dialog dialog = builder.Create();
                dialog.Show();
            }

            // Breaks into an attached debugger only when the runtime is about to terminate.
            if (e.IsTerminating)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        private void HandleKillApplicationProcessCommand(KillApplicationProcessCommand obj)
        {
            // Kills the current process by its own pid, with no further lifecycle callbacks.
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
        }

        protected override void OnDestroy()
        {
            // Removing the handler stops a destroyed instance from receiving exceptions or showing
            // dialogs.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            base.OnDestroy();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Not awaited. The plugin's request comes back through OnRequestPermissionsResult.
            CrossPermissions.Current.RequestPermissionsAsync(Permission.Phone, Permission.Location).ConfigureAwait(false);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Passes the result on to the plugin so that its own pending permission request gets
            // the outcome.
            global::Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var dict = new Dictionary<string, bool>();

            foreach (var item in permissions)
            {
                // Each name maps to its matching grant result. For example, permissions [Phone,
                // Location] with results [Granted, Denied] give {Phone: true, Location: false}.
                dict.Add(item, grantResults[permissions.IndexOf(item)] == global::Android.Content.PM.Permission.Granted);
            }

            // Subscribers receive the same results as a dictionary, without depending on Android
            // types.
            Messaging.Send(new RequestPermissionsResult(dict));

        }



        /// <summary>
        /// Checks whether device settings allow high-accuracy location updates every 10000 ms, and
        /// as often as every 5000 ms. SetAlwaysShow asks for the resolution dialog to be shown
        /// whenever the settings can be fixed in place.
        /// </summary>
        void DisplayLocationSettingsRequest()
        {
            var googleApiClient = new GoogleApiClient.Builder(this)
                .AddApi(LocationServices.API).Build();
            googleApiClient.Connect();

            var locationRequest = LocationRequest.Create();
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            locationRequest.SetInterval(10000);
            locationRequest.SetFastestInterval(5000);

            var locationSettingsRequestBuilder = new LocationSettingsRequest.Builder()
                .AddLocationRequest(locationRequest);
            locationSettingsRequestBuilder.SetAlwaysShow(true);

            var result = LocationServices.SettingsApi
                .CheckLocationSettings(googleApiClient, locationSettingsRequestBuilder.Build());
            result.SetResultCallback<LocationSettingsResult>(callback =>
            {
                switch (callback.Status.StatusCode)
                {
                    case LocationSettingsStatusCodes.Success:
                        // All location settings are satisfied. The client can initialize location requests here.
                        break;

                    case LocationSettingsStatusCodes.ResolutionRequired:
                        // Location settings are not satisfied, but this can be fixed by showing the user a dialog
                        try
                        {
                            // Show the dialog by calling startResolutionForResult(), and check the result in onActivityResult().
                            callback.Status.StartResolutionForResult(this, REQUEST_CHECK_SETTINGS);
                        }
                        catch (IntentSender.SendIntentException)
                        {
                            // Ignore the error.
                        }
                        break;

                    default:
                        // Location settings cannot be resolved with a dialog, so open the system location settings instead.
                        var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        StartActivity(intent);

                        break;

                }
            });
        }

        /// <summary>
        /// The location-settings resolution dialog returns here under REQUEST_CHECK_SETTINGS. Other
        /// request codes fall through the outer switch.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case REQUEST_CHECK_SETTINGS:
                    switch (resultCode)
                    {
                        case Result.Ok:
                            // All required changes were successfully made
                            break;
                        case Result.Canceled:
                            // The user was asked to change settings, but chose not to
                            break;
                    }
                    break;
            }
        }

    }
}
