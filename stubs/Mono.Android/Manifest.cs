// Stand-in for Android.Manifest of Mono.Android: the names of the permissions.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}
