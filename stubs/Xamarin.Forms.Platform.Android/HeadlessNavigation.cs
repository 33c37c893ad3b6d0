// Stand-in for the navigation model of Xamarin.Forms.Platform.Android's Platform (what the
// application's navigation goes to once an activity has loaded it): the modal pages over the main
// page. As on Android, a new main page replaces the whole screen, the modal pages on it included
// (see FormsApplicationActivity). Pages are pushed modally only: a page stack of its own is a
// NavigationPage's, as Android says.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HeadlessNavigation : INavigation
    {
        const string PushNotSupported = "PushAsync is not supported globally on Android, please use a NavigationPage.";

        readonly object _gate = new object();
        List<Page> _modals = new List<Page>();

        public IReadOnlyList<Page> ModalStack
        {
            get { lock (_gate) return _modals.ToArray(); }
        }

        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        /// <summary>The main page is replaced: the modal pages go with the old one.</summary>
        public void ClearModals()
        {
            lock (_gate)
                _modals = new List<Page>();
        }

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            lock (_gate)
                _modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            lock (_gate)
            {
                if (_modals.Count == 0)
                    throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
                Page modal = _modals[_modals.Count - 1];
                _modals.RemoveAt(_modals.Count - 1);
                return Task.FromResult(modal);
            }
        }

        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");

        public Task<Page> PopAsync() => throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");

        public Task<Page> PopAsync(bool animated) => PopAsync();

        public Task PopToRootAsync() => throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");

        public Task PopToRootAsync(bool animated) => PopToRootAsync();

        public Task PushAsync(Page page) => throw new InvalidOperationException(PushNotSupported);

        public Task PushAsync(Page page, bool animated) => PushAsync(page);

        public void RemovePage(Page page) => throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
    }
}
