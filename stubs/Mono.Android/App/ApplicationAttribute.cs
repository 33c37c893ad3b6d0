// Stand-in for Android.App.ApplicationAttribute of Mono.Android: how the app's Application class is
// declared in its manifest. The host creates the head's Application class (see AndroidHost).
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }
}
