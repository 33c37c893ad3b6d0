/*
 * Xamarin.Forms TimePicker subclass that adds no members and behaves as its base.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonTimePicker : TimePicker
    {
    }
}
