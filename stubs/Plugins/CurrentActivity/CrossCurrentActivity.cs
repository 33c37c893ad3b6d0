// Stand-in for Plugin.CurrentActivity (CrossCurrentActivity, ICurrentActivity) of the
// Plugin.CurrentActivity package: the activity on screen, as the app tells it.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        /// <summary>
        /// The package follows the activities through the application's life-cycle callbacks;
        /// here the app sets Activity itself, so there is nothing to follow.
        /// </summary>
        public void Init(Application application)
        {
        }
    }
}
