// Stand-in for Xamarin.Forms.Maps.Distance of the Xamarin.Forms.Maps package: a length on the map.
namespace Xamarin.Forms.Maps
{
    public readonly struct Distance
    {
        Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }
}
