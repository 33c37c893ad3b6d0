// Stand-in for Android.Runtime of Mono.Android: GeneratedEnumAttribute (marks an int of Java as a
// .NET enum), JniHandleOwnership (of the constructors Xamarin.Android makes objects with) and
// ResourceIdManager (with which Xamarin.Android fixes the resource ids of the libraries an app
// uses; here each assembly's Resource class holds its ids as constants, so there is nothing to
// fix).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Who owns the JNI handle given to a binding's constructor.</summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
