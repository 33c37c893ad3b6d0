// Stand-in for Android.App.ActivityAttribute of Mono.Android: how an activity is declared in the
// app's manifest. The host starts the activity marked MainLauncher (else the one named
// MainActivity).
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }

        public bool Exported { get; set; }

        public bool HardwareAccelerated { get; set; }

        public string Icon { get; set; }

        public string Label { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public bool MainLauncher { get; set; }

        public string Theme { get; set; }
    }
}
