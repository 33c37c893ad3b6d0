// Stand-in for Xamarin.Forms.Platform.Android.PlatformEffect of Xamarin.Forms: the base of an
// Android effect. Its Container is the renderer of the element it is attached to, its Control the
// renderer's native view (none for a layout); see VisualElementRenderer.
namespace Xamarin.Forms.Platform.Android
{
    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View>
    {
    }
}
