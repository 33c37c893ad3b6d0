// Stand-in for Xamarin.Forms.Platform.Android.FormsApplicationActivity of Xamarin.Forms: the
// activity that shows a Xamarin.Forms application. LoadApplication puts the application on the
// screen (see HeadlessScreen) and takes its modal pages (see HeadlessNavigation): a new main page
// replaces them, as on Android; the activity's first start starts the application (OnStart); the
// back key goes to the application's pages (OnBackPressed).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        readonly HeadlessNavigation _navigation = new HeadlessNavigation();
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
            application.NavigationProxy.Inner = _navigation;
            application.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                    _navigation.ClearModals();
            };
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
