// Stand-in for Android.App.Activity of Mono.Android: a screen of the app. The host plays the
// Android system: it drives the life cycle through PerformCreate and PerformStart, and hands the
// back key to OnBackPressed. As on Android, the base OnCreate and OnStart tell the application,
// which tells its life-cycle callbacks.
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Content.Context
    {
        public Activity()
        {
        }

        public Application Application => (Application)Application.Context;

        public Window Window { get; } = new Window();

        public ActionBar ActionBar { get; } = new ActionBar();

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public IWindowManager WindowManager { get; } = new DisplayWindowManager();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.DispatchActivityCreated(this, savedInstanceState);
        }

        protected virtual void OnStart()
        {
            Application?.DispatchActivityStarted(this);
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>The answer of an activity started for a result.</summary>
        protected virtual void OnActivityResult(int requestCode, [Runtime.GeneratedEnum] Result resultCode, Content.Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public bool IsFinishing { get; private set; }

        /// <summary>What the back key does when the activity does not take it: the activity ends.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart() => OnStart();

        /// <summary>The one display: a phone held upright.</summary>
        sealed class DisplayWindowManager : IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }
}
