// Stand-in for Android.Gms.Maps and Android.Gms.Maps.Model of the Google Play services binding
// (Xamarin.GooglePlayServices.Maps): the map view, the map and its markers. Nothing is drawn: the
// map keeps the markers added to it.
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Widget;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>The view that shows a map; its map is ready at once.</summary>
    public class MapView : FrameLayout
    {
        readonly GoogleMap _map = new GoogleMap();

        public MapView(Context context) : base(context)
        {
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            // The callback runs at once, inside this call; the real MapView calls it later, on the
            // main thread, once the map is ready.
            callback.OnMapReady(_map);
        }
    }

    public sealed class GoogleMap
    {
        readonly List<Marker> _markers = new List<Marker>();

        internal GoogleMap()
        {
        }

        /// <summary>
        /// This list belongs to the stub, for reading back the markers that were added; the real
        /// GoogleMap has no such list.
        /// </summary>
        public IReadOnlyList<Marker> Markers => _markers;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options.Position, options.Title, options.Icon);
            _markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            _markers.Clear();
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    /// <summary>A marker's image: a bitmap, or the default marker in a hue (0 to 360).</summary>
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(Bitmap bitmap, float? hue)
        {
            Bitmap = bitmap;
            Hue = hue;
        }

        public Bitmap Bitmap { get; }

        public float? Hue { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image)
        {
            if (image == null)
                throw new System.ArgumentNullException(nameof(image));
            return new BitmapDescriptor(image, null);
        }

        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor(null, hue);
    }

    public class MarkerOptions
    {
        public LatLng Position { get; private set; }

        public string Title { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public sealed class Marker
    {
        internal Marker(LatLng position, string title, BitmapDescriptor icon)
        {
            Position = position;
            Title = title;
            Icon = icon;
        }

        public LatLng Position { get; }

        public string Title { get; }

        public BitmapDescriptor Icon { get; }
    }
}
