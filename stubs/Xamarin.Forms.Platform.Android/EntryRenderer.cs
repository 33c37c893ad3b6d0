// Stand-in for Xamarin.Forms.Platform.Android.EntryRenderer of Xamarin.Forms: the renderer of an
// Entry, whose native control is an EditText made when the renderer gets its first element.
using Android.Content;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new EditText(Context));
        }
    }
}
