using System;
using System.Text;
using Android.App;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.DeviceInfo;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace Syretia.Cerium.QuameDex.Droid
{
#if DEBUG
	[Application(Debuggable = true)]
#else
	[Application(Debuggable = false)]
#endif
	public class MainApplication : global::Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
	{
		/// <summary>
		/// Xamarin.Android needs this constructor to create the managed object for the Java
		/// Application instance.
		/// </summary>
		public MainApplication(IntPtr handle, JniHandleOwnership transer)
			: base(handle, transer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();

			// Registered before the plugin init so every later activity event keeps the plugin's
			// current activity up to date.
			RegisterActivityLifecycleCallbacks(this);

			CrossCurrentActivity.Current.Init(this);
		}

		public override void OnTerminate()
		{
			base.OnTerminate();

			UnregisterActivityLifecycleCallbacks(this);
		}

		/// <summary>
		/// Created, started and resumed all update the current activity, so after returning from
		/// another screen it points at the foreground one.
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

		void LogDeviceDetails()
		{
			// If the device-info plugin throws, only a warning is logged and startup continues.
			try
			{
				string deviceId = CrossDeviceInfo.Current.Id;
				var log = new StringBuilder(12)
					.AppendLine($"App Startup:")
					.AppendLine()
					.Append($"syretia_device_model: ").AppendLine($"{CrossDeviceInfo.Current.Model}")
					.Append($"syretia_platform").AppendLine($"{CrossDeviceInfo.Current.Platform.ToString()}")
					.Append($"syretia_version").AppendLine($"{CrossDeviceInfo.Current.Version}");
				Logger.LogInfo($"{log}");
			}
			catch
			{
				Logger.LogWarning("CrossDeviceInfo.Current is not setup, look into it");
			}
		}

	}
}
