/*
 * Android startup code for a Xamarin.Forms app: the activity sets the staging environment, hooks a
 * handler for unhandled exceptions, initialises Forms, maps, services, composition roots and
 * plugins, asks the user to turn on location, and then loads the app. All unhandled exceptions in
 * one activity instance are logged under a single generated error code, and the user sees an alert
 * only for the first one. Permission results go to the permissions plugin and are also broadcast
 * as a message, and a kill command message ends the process. The application class keeps the
 * CurrentActivity plugin pointing at the latest created, started or resumed activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Droid;
using Syretia.Cerium.Syretia.Services;
using ResourceService = Syretia.Cerium.QuameDex.Services.ResourceService;
using Syretia.Samarium.Droid.Core;
using Rg.Plugins.Popup;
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
using Xamarin.Forms.Internals;

namespace Syretia.Cerium.Syretia.Droid
{
  /// <summary>
  /// SingleTop reuses the instance already on top instead of stacking a new one, and the declared
  /// orientation and screen size changes are handled without recreating the activity, which is
  /// locked to portrait anyway.
  /// </summary>
  [Activity(Label = "Syretia Assist",
      Icon = "@drawable/icon",
      LaunchMode = LaunchMode.SingleTop,
      ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
      ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/materialTheme")]
  public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity
  {
    /// <summary>
    /// Stays null until the first unhandled exception, then holds that exception's code for the
    /// rest of this instance's life.
    /// </summary>
    private string _errorCodeForUnhandled;
    /// <summary>
    /// Passed to StartResolutionForResult and compared again in OnActivityResult to recognise the
    /// location settings dialog.
    /// </summary>
    protected const int REQUEST_CHECK_SETTINGS = 1;
    protected const string TAG = "MainActivity";

    protected override void OnCreate(Bundle bundle)
    {
      // Set before StartupInit runs, and set again to the same value before the composition roots
      // start.
      CalveTorInfrastructure.Environment = AppEnvironment.Staging;
      this.StartupInit();

      // Subscribed here and removed in OnDestroy, so the handler lives only as long as this
      // activity.
      AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;

      Forms.Init(this, bundle);
      Xamarin.FormsMaps.Init(this, bundle);

      // Both services are registered in the container before any of the composition roots below
      // run.
      Container.Current.Register<IResourceService, ResourceService>();
      Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();
      CalveTorInfrastructure.Environment = AppEnvironment.Staging;
      global::CalveTor.Nitrogen.Droid.CompositionRoot.InitDBService();
      global::CalveTor.Nitrogen.Common.CompositionRoot.UpdateHeliumSettings(CeriumSettings.DefaultSettings());
      global::CalveTor.Nitrogen.Common.CompositionRoot.Init();
      SyretiaUI.Init(this, bundle);
      Popup.Init(this, bundle);
      global::Syretia.Cerium.Droid.PlatformCompositionRoot.Init();
      global::CalveTor.Nitrogen.Droid.CompositionRoot.Init();
      global::CalveTor.Nitrogen.Camera.Droid.CompositionRoot.Init();
      global::CalveTor.Nitrogen.Oxide.Droid.CompositionRoot.Init();
      TenantCompositionRoot.Init();
      ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);

      // Runs before base.OnCreate, but any dialog appears later from the asynchronous settings
      // callback.
      this.DisplayLocationSettingsRequest();

      var productPlatformId = ApplicationInformation.Current.ProductPlatformId;
      var url = CalveTorInfrastructure.OxigenUriConfigurable;
      Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
      base.OnCreate(bundle);
      LoadApplication(new SyretiaApp());
      ActionBar.Title = "";

      // The activity also sets itself here, besides the application's lifecycle callbacks.
      Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;

      // The handler ends the whole process, not only this activity.
      Messaging.Subscribe<KillApplicationProcessCommand>(this, this.HandleKillApplicationProcessCommand);
    }

    /// <summary>
    /// The first call sets the code with GetErrorCode("T", 5) and sets display, so only that call
    /// shows the dialog. Later exceptions find the code set, so they are logged under the same code
    /// with no new alert.
    /// </summary>
    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      var exception = (Exception)e.ExceptionObject;

      bool display = false;
      if (string.IsNullOrWhiteSpace(this._errorCodeForUnhandled))
      {
        this._errorCodeForUnhandled = RandomStringGenerator.GetErrorCode("T", 5);
        display = true;
      }

      Logger.LogUnhandledException(this._errorCodeForUnhandled, exception);

      if (display)
      {
        var message = $"Something unexpected has happened which may cause the app to become unstable. \nYou may continue using the app but it is recommended that you restart it as soon as possible. \n\nPlease quote the following error code to support:  {this._errorCodeForUnhandled}";
        var builder = new AlertDialog.Builder(this);
        builder.SetTitle("Unexpected Error");
        builder.SetMessage(message);
        builder.Create().Show();
      }

      // Exceptions that don't end the process stop here; terminating ones break into an attached
      // debugger.
      if (!e.IsTerminating)
      {
        return;
      }

      if (System.Diagnostics.Debugger.IsAttached)
      {
        System.Diagnostics.Debugger.Break();
      }
    }

    private void HandleKillApplicationProcessCommand(KillApplicationProcessCommand obj)
    {
      Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
    }

    protected override void OnDestroy()
    {
      // Without this the AppDomain event would keep a reference to the destroyed activity and keep
      // calling its handler.
      AppDomain.CurrentDomain.UnhandledException -= this.CurrentDomain_UnhandledException;
      base.OnDestroy();
    }

    protected override void OnStart()
    {
      base.OnStart();
     
      // The task is not awaited; the user's answers come back through OnRequestPermissionsResult.
      Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Phone, Plugin.Permissions.Abstractions.Permission.Location).ConfigureAwait(false);
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
    {
      base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
      Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
      // Maps each permission name to whether it was granted. For example, permissions [a, b] with
      // grantResults [Granted, Denied] give {a: true, b: false}. IndexOf returns the first
      // matching position, and Add throws if the same name appears twice.
      var requestData = new Dictionary<string, bool>();
      foreach (var permission in permissions)
      {
        requestData.Add(permission, grantResults[permissions.IndexOf(permission)] == Permission.Granted);
      }
      Messaging.Send(new RequestPermissionsResult(requestData));
    }

    /// <summary>
    /// Builds a high-accuracy location request with a 10000 ms interval and 5000 ms fastest
    /// interval, and asks Play services whether the device settings allow it. SetAlwaysShow makes
    /// the resolution dialog appear even if the user turned it down before.
    /// </summary>
    private void DisplayLocationSettingsRequest()
    {
      var googleApiClient = new Android.Gms.Common.Apis.GoogleApiClient.Builder(this)
        .AddApi(Android.Gms.Location.LocationServices.API).Build();
      googleApiClient.Connect();

      var locationRequest = Android.Gms.Location.LocationRequest.Create();
      locationRequest.SetPriority(Android.Gms.Location.LocationRequest.PriorityHighAccuracy);
      locationRequest.SetInterval(10000);
      locationRequest.SetFastestInterval(5000);
      var builder = new Android.Gms.Location.LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);

      builder.SetAlwaysShow(true);

      var result =
          Android.Gms.Location.LocationServices.SettingsApi.CheckLocationSettings(googleApiClient, builder.Build());
      Android.Gms.Common.Apis.IPendingResultExtensions.SetResultCallback<Android.Gms.Location.LocationSettingsResult>(result, (callback) =>
      {
        var status = callback.Status;
        // Success needs no action. ResolutionRequired shows the system dialog, whose result comes
        // back to OnActivityResult. Any other status opens the system location settings screen
        // instead.
        switch (status.StatusCode)
        {
          case Android.Gms.Common.Apis.CommonStatusCodes.Success:
            // ignored
            break;
          case Android.Gms.Common.Apis.CommonStatusCodes.ResolutionRequired:
            try
            {
              // Show the dialog by calling startResolutionForResult(), and check the result in onActivityResult().
              status.StartResolutionForResult(this, REQUEST_CHECK_SETTINGS);
            }
            catch (IntentSender.SendIntentException e)
            {
              // ignored
            }
            break;
          default:
            this.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            break;
        }
      });
    }

    /// <summary>
    /// Receives the outcome of the location dialog started with REQUEST_CHECK_SETTINGS; no action
    /// is taken for either outcome.
    /// </summary>
    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      if ((requestCode == REQUEST_CHECK_SETTINGS) && (resultCode != Result.Ok))
      {
      }
    }
  }

  #region Application

  /// <summary>
  /// Application-level object that exists for the whole process, so it sees every activity's
  /// lifecycle.
  /// </summary>
  [Android.App.Application(Debuggable = false)]
  public class MainApplication : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
  {
    /// <summary>
    /// Constructor the Xamarin.Android runtime uses to wrap the Java application object.
    /// </summary>
    public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
    {
    }

    /// <summary>
    /// Registers itself for activity callbacks before any activity runs, then initialises the
    /// current-activity plugin with this application.
    /// </summary>
    public override void OnCreate()
    {
      base.OnCreate();
      this.RegisterActivityLifecycleCallbacks(this);
      Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this);

    }

    public override void OnTerminate()
    {
      base.OnTerminate();
      this.UnregisterActivityLifecycleCallbacks(this);
    }

    /// <summary>
    /// Created, started and resumed all set the current activity, so the plugin follows whichever
    /// activity last reached one of these states.
    /// </summary>
    public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
    {
      Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityDestroyed(Activity activity)
    {

    }

    public void OnActivityPaused(Activity activity)
    {

    }

    public void OnActivityResumed(Activity activity)
    {
      Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {

    }

    public void OnActivityStarted(Activity activity)
    {
      Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityStopped(Activity activity)
    {

    }
    /// <summary>
    /// Builds a multi-line startup log from device model, platform and version; any failure while
    /// reading device info logs a warning instead.
    /// </summary>
    private void LogDeviceDetails()
    {
      try
      {
        string deviceId = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
        Logger.LogInfo(new StringBuilder().AppendLine("App Startup:")
            .AppendLine()
            .Append("syretia_device_model: ").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Model)
            .Append("syretia_platform").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString())
            .Append("syretia_version").AppendLine(Plugin.DeviceInfo.CrossDeviceInfo.Current.Version).ToString());
      }
      catch
      {
        Logger.LogWarning("CrossDeviceInfo.Current is not setup, look into it");
      }
    }
  }

  #endregion
}
