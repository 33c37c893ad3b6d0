// Stand-in for Android.Runtime of Mono.Android: GeneratedEnumAttribute (marks an int of Java as a
// .NET enum) and ResourceIdManager (with which Xamarin.Android fixes the resource ids of the
// libraries an app uses; here each assembly's Resource class holds its ids as constants, so there
// is nothing to fix).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
