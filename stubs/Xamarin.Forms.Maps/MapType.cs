// Stand-in for Xamarin.Forms.Maps.MapType of the Xamarin.Forms.Maps package (the XAML sets
// MapType="Street").
namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street,
        Satellite,
        Hybrid,
    }
}
