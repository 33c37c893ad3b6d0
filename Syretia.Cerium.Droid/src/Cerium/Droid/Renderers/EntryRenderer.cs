/*
 * Android renderer for Forms Entry controls: on each element change it resolves the styling
 * service from the shared container and paints the native text field's text and background with
 * the service's input colours.
 */
using Android.Content;
using Syretia.Cerium.Droid.Renderers;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Syretia.Cerium.Droid.Renderers
{
    public class EntryRenderer : global::Xamarin.Forms.Platform.Android.EntryRenderer
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            // The base call runs first because it sets up the native Control that is styled below.
            base.OnElementChanged(e);

            var stylingResources = Container.Current.Resolve<CalveTor.Nitrogen.Common.Contracts.IStylingResourceService>();
           
            Control.SetTextColor(stylingResources.InputForegroundColor.ToAndroid());
            Control.SetBackgroundColor(stylingResources.InputBackgroundColor.ToAndroid());
        }
    }
}
