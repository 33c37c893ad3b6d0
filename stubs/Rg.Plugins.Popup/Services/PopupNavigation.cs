// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation of the Rg.Plugins.Popup package: the stack
// of open popups. There is no popup layer here, so a popup is pushed as a modal page of the current
// application (Application.Current.MainPage.Navigation) and is on screen as any modal page is;
// PopupStack holds the popups still open, the newest last. A popup taken off the modal stack by
// other means leaves PopupStack too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation
    {
        readonly object _gate = new object();
        readonly List<PopupPage> _stack = new List<PopupPage>();

        PopupNavigation()
        {
        }

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_gate) return _stack.ToArray(); }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            INavigation navigation = AppNavigation();
            lock (_gate)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The popup is already open.");
                _stack.Add(page);
            }

            try
            {
                await navigation.PushModalAsync(page, animate).ConfigureAwait(false);
            }
            catch
            {
                Forget(page);
                throw;
            }
        }

        /// <summary>Closes the newest popup.</summary>
        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_gate)
            {
                if (_stack.Count == 0)
                    throw new InvalidOperationException("No popup is open.");
                top = _stack[_stack.Count - 1];
            }

            return RemoveAsync(top, animate);
        }

        /// <summary>Closes every open popup, the newest first.</summary>
        public async Task PopAllAsync(bool animate = true)
        {
            while (true)
            {
                PopupPage top;
                lock (_gate)
                {
                    if (_stack.Count == 0)
                        return;
                    top = _stack[_stack.Count - 1];
                }

                await RemoveAsync(top, animate).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Takes one popup off the screen and the stack. Returns false when it was not open. Only
        /// the top modal page can be popped, so a popup under a modal page that is not a popup
        /// cannot be closed until that page is gone.
        /// </summary>
        internal async Task<bool> RemoveAsync(PopupPage page, bool animate)
        {
            lock (_gate)
            {
                if (!_stack.Contains(page))
                    return false;
            }

            INavigation navigation = Application.Current?.MainPage?.Navigation;
            IReadOnlyList<Page> modals = navigation?.ModalStack;
            if (modals == null || !modals.Contains(page))
            {
                // Already off the screen (for example the application changed): only forget it.
                Forget(page);
                return true;
            }

            if (modals[modals.Count - 1] != page)
                throw new InvalidOperationException("The popup is under another modal page and cannot be closed.");

            await navigation.PopModalAsync(animate).ConfigureAwait(false);
            Forget(page);
            return true;
        }

        INavigation AppNavigation()
        {
            Application app = Application.Current
                ?? throw new InvalidOperationException("There is no application to show a popup in.");
            Page mainPage = app.MainPage
                ?? throw new InvalidOperationException("The application has no main page to show a popup over.");

            // Handlers are removed before they are added, so each application gets one.
            app.ModalPopped -= OnModalPopped;
            app.ModalPopped += OnModalPopped;
            return mainPage.Navigation;
        }

        void OnModalPopped(object sender, ModalPoppedEventArgs e)
        {
            if (e.Modal is PopupPage page)
                Forget(page);
        }

        void Forget(PopupPage page)
        {
            lock (_gate)
                _stack.Remove(page);
        }
    }
}
