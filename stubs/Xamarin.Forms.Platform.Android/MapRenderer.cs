// Stand-in for Xamarin.Forms.Maps.Android.MapRenderer of the Xamarin.Forms.Maps package (its
// Android assembly): the renderer of a Map, whose native control is a MapView and whose NativeMap
// is the view's Google map, ready as soon as the renderer gets its first element. As in the
// package, it is exported as the renderer of Map.
using System;
using global::Android.Content;
using global::Android.Gms.Maps;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Map), typeof(Xamarin.Forms.Maps.Android.MapRenderer))]

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        public MapRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Xamarin.Forms gives this obsolete constructor the activity that Forms.Init was given;
        /// here it is the application's context.
        /// </summary>
        [Obsolete("This constructor is obsolete as of version 2.5. Please use MapRenderer(Context) instead.")]
        public MapRenderer() : base(global::Android.App.Application.Context)
        {
        }

        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new MapView(Context));
                Control.GetMapAsync(this);
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            NativeMap = googleMap;
        }
    }
}
