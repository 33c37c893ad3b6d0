/*
 * Hosts the Xamarin.Forms application inside an Android activity. On creation it registers
 * resource services, sets the environment to production, runs each module's composition root,
 * prepares the barcode scanner and keeps the screen on, then loads the app. Android permission
 * results go to Xamarin.Essentials and are also re-sent through messaging as a map from permission
 * name to granted. A subscribed command ends the whole process.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using Plugin.CurrentActivity;
using CalveTor.Nitrogen.Camera.Droid;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Data;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Droid;
using CalveTor.Nitrogen.Droid.ExtensionMethods;
using CalveTor.Nitrogen.Oxide.Droid;
using CalveTor.Nitrogen.Sqlite.Droid;
using CalveTor.Potassium.Data;
using CalveTor.Silicon.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using Syretia.Silicon.Fleet;
using Syretia.Silicon.Fleet.Services;
using CalveTor.Silicon.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ZXing.Mobile;
using CommonCompositionRoot = CalveTor.Nitrogen.Common.CompositionRoot;
using DroidCompositionRoot = CalveTor.Nitrogen.Droid.CompositionRoot;
using CameraCompositionRoot = CalveTor.Nitrogen.Camera.Droid.CompositionRoot;
using OxideCompositionRoot = CalveTor.Nitrogen.Oxide.Droid.CompositionRoot;

namespace CalveTor.Silicon.Syretia.Droid
{
    /// <summary>
    /// SingleTop reuses an instance already at the top of the stack instead of creating another
    /// one. The listed configuration changes are handled in place rather than by restarting the
    /// activity.
    /// </summary>
    [Activity(Exported = true, Label = "Syretia Stock", Icon = "@drawable/icon", HardwareAccelerated = true, LaunchMode = LaunchMode.SingleTop, Theme = "@style/materialTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            this.StartupInit();
            // Forms.Init has to run before any Forms-dependent setup and before LoadApplication.
            Forms.Init(this, bundle);

            // IoC registrations.
            Container.Current.Register<IResourceService, ResourceService>();
            Container.Current.Register<IStylingResourceService, SyretiaStylingResourceService>();
            CalveTorInfrastructure.Environment = AppEnvironment.Production;

            // init.
            DroidCompositionRoot.InitDBService();
            CalveTor.Nitrogen.Common.CompositionRoot.UpdateHeliumSettings(SiliconSettings.DefaultSettings());
            CommonCompositionRoot.Init();
            PlatformCompositionRoot.Init();
            DroidCompositionRoot.Init();
            CameraCompositionRoot.Init();
            OxideCompositionRoot.Init();
            TenantCompositionRoot.Init();

            // now set up any platform stuff, e.g. barcode scanner.
            MobileBarcodeScanner.Initialize(Application);

            this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            base.OnCreate(bundle);
            ActionBar.SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.CalveTor_Syretia));
            base.LoadApplication(new CalveTor.Silicon.App(Potassium.Data.MobileApplicationEnum.SyretiaStockApp));
            CrossCurrentActivity.Current.Activity = this;

            // Subscribing with the activity as owner ties the kill handler to this instance.
            Messaging.Subscribe<KillApplicationProcessCommand>(this, HandleKillApplicationProcessCommand);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Matches only the bare name exactly, not a fully qualified android.permission name.
            if (permissions.ToList().Where(x => x == "WRITE_MEDIA_STORAGE").FirstOrDefault() != null)
            {
                // For such a request, Essentials gets a new one-element array holding the enum's
                // default value instead of the actual grant results.
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, new Permission[01]);
            }
            else
            {
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }

            // Maps each requested permission to whether Android reported it granted. A repeated
            // name would make Add throw.
            var results = new Dictionary<string, bool>();
            foreach (var item in permissions)
            {
                // IndexOf gives the first position of the name, which pairs it with the matching
                // entry in grantResults.
                results.Add(item, grantResults[permissions.IndexOf(item)] == Permission.Granted);
            }

            Messaging.Send(new RequestPermissionsResult(results));
        }

        private void HandleKillApplicationProcessCommand(KillApplicationProcessCommand obj)
        {
            // Kills the current process by its own pid, so later activity lifecycle callbacks are
            // not guaranteed to run.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
