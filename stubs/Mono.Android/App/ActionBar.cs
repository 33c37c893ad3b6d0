// Stand-in for Android.App.ActionBar of Mono.Android: the bar at the top of an activity. It keeps
// what it is given; there is nothing to draw it on.
using Android.Graphics.Drawables;

namespace Android.App
{
    public class ActionBar
    {
        public Drawable Icon { get; private set; }

        public string Title { get; set; }

        public void SetIcon(Drawable icon)
        {
            Icon = icon;
        }
    }
}
