/*
 * Android entry activity that builds the app's service setup, hosts the shared Xamarin.Forms
 * application, and relays runtime permission results. OnCreate runs its setup in sequence before
 * calling the base OnCreate, then loads the Forms app with the fleet application value. Permission
 * answers go to the permissions plugin and are also sent as a name-to-granted map through
 * Messaging. A KillApplicationProcessCommand message ends the whole process.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Plugin.Permissions;
using CalveTor.Nitrogen.Camera.Droid;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Droid;
using CalveTor.Nitrogen.Droid.ExtensionMethods;
using CalveTor.Nitrogen.Oxide.Droid;
using CalveTor.Potassium.Data;
using CalveTor.Silicon;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Syretia.Silicon.Fleet.Services;

namespace Syretia.Silicon.Fleet.Droid
{
    /// <summary>
    /// MainActivity
    /// </summary>
    [Activity(Theme = "@style/materialTheme", Label = "Syretia Stock", Icon = "@drawable/icon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            this.StartupInit();
            // Forms.Init has to run before LoadApplication further down.
            Forms.Init(this, bundle);
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();
            // The environment is set before any of the composition root Init calls below run.
            CalveTorInfrastructure.Environment = AppEnvironment.Production;
            CalveTor.Nitrogen.Droid.CompositionRoot.InitDBService();
            // Settings are updated before CalveTor.Nitrogen.Common.CompositionRoot.Init is called
            // on the next line.
            CalveTor.Nitrogen.Common.CompositionRoot.UpdateHeliumSettings(SiliconSettings.DefaultSettings());
            CalveTor.Nitrogen.Common.CompositionRoot.Init();
            PlatformCompositionRoot.Init();
            CalveTor.Nitrogen.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Camera.Droid.CompositionRoot.Init();
            CalveTor.Nitrogen.Oxide.Droid.CompositionRoot.Init();
            TenantCompositionRoot.Init();
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Application);
            // KeepScreenOn stops the display from sleeping while this activity's window is
            // visible.
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            base.OnCreate(bundle);

            ActionBar.SetIcon(AndroidX.Core.Content.ContextCompat.GetDrawable(this, Resource.Drawable.icon));

            // The Forms app is created only after every registration and Init call above has
            // finished.
            LoadApplication(new CalveTor.Silicon.App(MobileApplicationEnum.SyretiaFleetApp));

            // Plugins that look up the current activity through CrossCurrentActivity will get this
            // instance.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;

            // This activity is the subscriber, so the handler lives as long as the activity's
            // subscription.
            Messaging.Subscribe<KillApplicationProcessCommand>(this, HandleKillApplicationProcessCommand);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // The permissions plugin gets the result so that its pending RequestPermissionsAsync
            // tasks can finish.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var resultDic = new System.Collections.Generic.Dictionary<string, bool>();

            foreach (var permission in permissions)
            {
                // Each name is paired with the grant at its index; for example, permissions [A, B]
                // with grants [Granted, Denied] give A=true and B=false.
                resultDic.Add(permission, grantResults[permissions.IndexOf(permission)] == Permission.Granted);
            }

            Messaging.Send<RequestPermissionsResult>(new RequestPermissionsResult(resultDic));
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The task is not awaited, so OnStart returns at once and the answer arrives later
            // through OnRequestPermissionsResult.
            CrossPermissions.Current.RequestPermissionsAsync(
                Plugin.Permissions.Abstractions.Permission.Phone,
                Plugin.Permissions.Abstractions.Permission.Location).ConfigureAwait(false);
        }

        /// <summary>
        /// Handles the kill application process command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void HandleKillApplicationProcessCommand(KillApplicationProcessCommand obj)
        {
            // Kills this app's own process by passing its own process id.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
