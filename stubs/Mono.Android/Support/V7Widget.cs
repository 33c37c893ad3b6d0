// Stand-in for Android.Support.V7.Widget of the Android support library's bindings
// (Xamarin.Android.Support.v7.CardView and its siblings). The effects import the namespace and call
// nothing of it; its card view stands for it here.
using Android.Content;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }
    }
}
