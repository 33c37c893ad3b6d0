/*
 * Draws custom markers on a Google map for a MapControl: an assistance, a provider and a
 * completion location, each with its own scaled bitmap icon loaded at construction. The bound
 * control is captured when the element changes. A change to any of the three location properties,
 * or the first VisibleRegion change after construction or a layout change, clears the native map
 * and re-adds the markers. The icons are released when the renderer is disposed.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Syretia.Cerium.Contracts.Dtos;
using Syretia.Cerium.Controls;
using Xamarin.Forms.Maps;
using MapControl = Syretia.Cerium.Controls.MapControl;

[assembly: Xamarin.Forms.ExportRenderer(typeof(MapControl), typeof(Syretia.Cerium.Droid.Renderers.MapControlRenderer))]

namespace Syretia.Cerium.Droid.Renderers
{
    public class MapControlRenderer : global::Xamarin.Forms.Maps.Android.MapRenderer
    {
        /// <summary>
        /// False until the first VisibleRegion change after construction or a layout change has
        /// drawn the pins; later pan or zoom updates then skip redrawing.
        /// </summary>
        private bool _isDrawnDone = false;
        private MapControl _mapControl;
        private readonly Android.Graphics.Bitmap _assistancePinIcon;
        private readonly Android.Graphics.Bitmap _providerPinIcon;
        private readonly Android.Graphics.Bitmap _completedPinIcon;

        /// <summary>
        /// Icons are decoded once here and reused for every redraw; a failed load leaves that field
        /// null.
        /// </summary>
        public MapControlRenderer() 
        {
            _assistancePinIcon = ResizeMapIcon(Resource.Drawable.map_assistance_location);
            _providerPinIcon = ResizeMapIcon(Resource.Drawable.map_provider_icon);
            _completedPinIcon = ResizeMapIcon(Resource.Drawable.map_service_completed);

        }

        /// <summary>
        /// Decodes a drawable resource and scales it to width by height pixels, 120 by 120 by
        /// default, without filtering; logs and returns null on any exception.
        /// </summary>
        public Android.Graphics.Bitmap ResizeMapIcon(int res, int width = 120, int height = 120)
        {
            try
            {
                // The using block disposes the decoded source bitmap after the scaled bitmap is
                // created.
                using (var imageBitmap = Android.Graphics.BitmapFactory
                       .DecodeResource(this.Resources, res))
                {
                    var resized = Android.Graphics.Bitmap
                        .CreateScaledBitmap(imageBitmap, width, height, false);
                    return resized;
                }
            }
            catch (System.Exception x)
            {
                CalveTor.Nitrogen.Common.Diagnostic.Logger.LogException(x);
                return null;
            }

        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Null-conditional calls cover icons whose loading returned null.
            _assistancePinIcon?.Dispose();
            _providerPinIcon?.Dispose();
            _completedPinIcon?.Dispose();
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            // When NewElement is null, the previous control reference is kept.
            if (e.NewElement != null)
                _mapControl = (MapControl)e.NewElement;
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // VisibleRegion changes whenever the map moves; only the first one after layout
            // redraws, so pins appear once the map has a region.
            if (e.PropertyName.Equals("VisibleRegion"))
            {
                if (!_isDrawnDone)
                {
                    UpdatePins();

                    _isDrawnDone = true;
                }
            }
            else
            {
                // A change to any one of the three locations redraws all pins.
                if (e.PropertyName.Equals("AssistanceLocation"))
                    UpdatePins();
                else if (e.PropertyName.Equals("ProviderLocation"))
                    UpdatePins();

                else if (e.PropertyName.Equals("CompletionLocation"))
                    UpdatePins();
            }
        }

        private void UpdatePins()
        {
            // Clear removes every marker, so all present pins are re-added, not only the one that
            // changed.
            NativeMap.Clear();

            AddCustomPinsToMap();
        }

        private void AddCustomPinsToMap()
        {
            if (_mapControl?.AssistanceLocation != null)
                this.AddPinToMap(_mapControl.AssistanceLocation, _assistancePinIcon);

            if (_mapControl?.ProviderLocation != null)
                this.AddPinToMap(_mapControl.ProviderLocation, _providerPinIcon);

            if (_mapControl?.CompletionLocation != null)
                this.AddPinToMap(_mapControl.CompletionLocation, _completedPinIcon);
        }

        private void AddPinToMap(MapPin mapPin, Android.Graphics.Bitmap pinIcon)
        {
            // Pins with no position are skipped without a marker.
            if (mapPin?.Position is null)
                return;
            MarkerOptions m = new MarkerOptions();

            m.SetPosition(new LatLng(mapPin.Position.Latitude, mapPin.Position.Longitude));
            // A null, empty or whitespace label is shown as "-".
            m.SetTitle(string.IsNullOrWhiteSpace(mapPin.Label) ? "-" : mapPin.Label);

            // Apply pin icon
            try
            {
                m.SetIcon(BitmapDescriptorFactory.FromBitmap(pinIcon));

                NativeMap.AddMarker(m);
            }
            catch (System.Exception x)
            {
                CalveTor.Nitrogen.Common.Diagnostic.Logger.LogException(x);
                // If setting the custom icon or adding the marker throws, the pin is added again
                // with the default marker at hue 270.
                m.SetIcon(BitmapDescriptorFactory.DefaultMarker(270));

                NativeMap.AddMarker(m);
            }

        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // A changed layout resets the flag, so the next VisibleRegion change redraws the pins.
            if (changed)
                _isDrawnDone = false;
        }
    }
}
