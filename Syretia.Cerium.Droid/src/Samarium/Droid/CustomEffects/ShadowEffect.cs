/*
 * An Android platform effect that calls UpdateShadow once when attached. Detaching runs no code.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Syretia.Samarium.Droid.CustomEffects
{
    public partial class ShadowEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            UpdateShadow();
        }

        protected override void OnDetached()
        {
            
        }
    }
}
