// Stand-in for Xamarin.Forms.Platform.Android.FormsApplicationActivity of Xamarin.Forms: the
// activity that shows a Xamarin.Forms application. LoadApplication puts the application on the
// screen (see HeadlessScreen); the activity's first start starts the application (OnStart); the
// back key goes to the application's pages (OnBackPressed).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        Application _application;
        bool _started;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            Xamarin.Forms.Application.Current = application;
            _application = application;
            HeadlessScreen.Attach(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null || _started)
                return;
            _started = true;
            _application.SendStart();
        }

        /// <summary>
        /// The back key goes to the page on top: a modal page that does not take it is closed;
        /// otherwise the main page may take it (a navigation page goes back a page). When no page
        /// takes it, the activity ends.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_application != null)
            {
                var modals = _application.NavigationProxy.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed())
                        _application.MainPage.Navigation.PopModalAsync();
                    return;
                }

                if (_application.MainPage != null && _application.MainPage.SendBackButtonPressed())
                    return;
            }

            base.OnBackPressed();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
