// Stand-in for what the Android renderers of Xamarin.Forms.Platform.Android do for page life
// cycles: the page on screen (top modal, else MainPage, then down through NavigationPage,
// TabbedPage and FlyoutPage) is marked platform-enabled and gets SendAppearing; pages that leave
// it get SendDisappearing. A platform-enabled page sends DisplayAlert and DisplayActionSheet on
// MessagingCenter (Page.AlertSignalName, Page.ActionSheetSignalName); before that, core keeps them
// pending and sends them when the page is first shown.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HeadlessScreen
    {
        static readonly ConditionalWeakTable<Application, HeadlessScreen> s_screens = new ConditionalWeakTable<Application, HeadlessScreen>();

        readonly Application _app;
        readonly object _gate = new object();
        readonly ConditionalWeakTable<Page, object> _watched = new ConditionalWeakTable<Page, object>();
        List<Page> _shown = new List<Page>();
        bool _refreshing;
        bool _again;

        HeadlessScreen(Application app)
        {
            _app = app;
        }

        internal static void Attach(Application app)
        {
            lock (s_screens)
            {
                if (s_screens.TryGetValue(app, out _))
                    return;
                var screen = new HeadlessScreen(app);
                s_screens.Add(app, screen);
                app.PropertyChanged += screen.OnApplicationPropertyChanged;
                app.ModalPushed += (sender, e) => screen.Refresh();
                app.ModalPopped += (sender, e) => screen.Refresh();
            }
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Refresh();
        }

        void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(NavigationPage.CurrentPage):
                case nameof(FlyoutPage.Detail):
                case nameof(FlyoutPage.Flyout):
                    Refresh();
                    break;
            }
        }

        void Refresh()
        {
            lock (_gate)
            {
                // A page's OnAppearing may change the screen again; that change is picked up by
                // the loop instead of running inside the current pass.
                if (_refreshing)
                {
                    _again = true;
                    return;
                }

                _refreshing = true;
                try
                {
                    do
                    {
                        _again = false;
                        List<Page> now = PagesOnScreen();
                        foreach (Page gone in Enumerable.Reverse(_shown).Where(p => !now.Contains(p)).ToList())
                            gone.SendDisappearing();
                        _shown = now;

                        foreach (Page page in now)
                        {
                            if (_again)
                                break;
                            Watch(page);
                            page.IsPlatformEnabled = true;
                            page.SendAppearing();
                        }
                    }
                    while (_again);
                }
                finally
                {
                    _refreshing = false;
                }
            }
        }

        void Watch(Page page)
        {
            if (_watched.TryGetValue(page, out _))
                return;
            _watched.Add(page, null);
            page.PropertyChanged += OnPagePropertyChanged;
        }

        List<Page> PagesOnScreen()
        {
            var pages = new List<Page>();
            IReadOnlyList<Page> modals = _app.NavigationProxy?.ModalStack;
            Page page = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : _app.MainPage;
            while (page != null && !pages.Contains(page))
            {
                pages.Add(page);
                if (page is FlyoutPage flyoutPage)
                {
                    // On a phone the flyout is a drawer of the same screen.
                    if (flyoutPage.Flyout != null)
                        pages.Add(flyoutPage.Flyout);
                    page = flyoutPage.Detail;
                }
                else if (page is IPageContainer<Page> container)
                {
                    page = container.CurrentPage;
                }
                else
                {
                    page = null;
                }
            }

            return pages;
        }
    }
}
