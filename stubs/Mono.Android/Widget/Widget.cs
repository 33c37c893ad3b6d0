// Stand-in for Android.Widget (Button, FrameLayout) of Mono.Android, for what the code calls.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class Button : View
    {
        public Button(Context context) : base(context)
        {
        }

        public event EventHandler Click;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}
