/*
 * An Android platform effect whose attach step is a single UpdateElevation call. Nothing here
 * reruns it later, and detaching runs no code.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using GalaSoft.MvvmLight.Messaging;
using Messages = Syretia.Samarium.Messaging.Messages;

namespace Syretia.Samarium.Droid.CustomEffects
{
    public partial class ElevateEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            UpdateElevation();
        }

        protected override void OnDetached()
        {

        }
    }
}
