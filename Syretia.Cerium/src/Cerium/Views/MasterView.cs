/*
 * Acts as a master-detail shell that swaps its detail page in response to messenger messages, menu
 * selections and the back button, keeping one cached instance per page type. The constructor sets
 * the menu and home pages, records the home type, seeds the cache with home and subscribes to
 * messages. Every page change is queued onto the main thread. The old page gets OnNavigatingFrom,
 * a cached or newly created page becomes Detail and the menu closes. Only newly created pages also
 * get their view model initialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Rg.Plugins.Popup.Extensions;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts.Messages;
using Syretia.Cerium.Contracts.Messages.Commands;



namespace Syretia.Cerium.Views
{
    public class MasterView : MasterDetailPage
    {
        /// <summary>
        /// Holds every detail page shown so far. ChangePage reuses an entry by exact type match, so
        /// revisiting a page brings back the same instance and its state.
        /// </summary>
        private readonly List<Page> _pages;

        /// <summary>
        /// The page type that command menu items and the back button return to.
        /// </summary>
        private readonly Type _homePageType;

        public MasterView(Page menu, Page home)
        {
            Master = menu;
            IsGestureEnabled = true;
            Detail = home;

            _homePageType = home.GetType();
            // Seeding the cache with home means a later change to the home type reuses this
            // instance instead of constructing a new one.
            _pages = new List<Page> { home };

            SubscribeToMessages();
        }

        public MasterView(Page home) : this(new MenuView(), home)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // need to load the initial HomeView
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Runs each time the view appears and notifies whatever detail page is current
                    // at that moment, not only the initial home page.
                    NavigateToPage();
                }

                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            });
        }

        protected override void OnDisappearing()
        {
            // Runs before the base call so the current detail page hears about leaving while it is
            // still Detail.
            OnNavigatingFromPage();
            base.OnDisappearing();
        }

        private void SubscribeToMessages()
        {
            // Clears any earlier registrations for this instance before adding the handlers below.
            UnsubscribeFromMessages();

            Messaging.Subscribe<DisplayAlertMessage>(this, DisplayAlert);
            Messaging.Subscribe<ChangePageCommand>(this, HandleChangePageCommand);
            Messaging.Subscribe<MasterViewMenuItemSelected>(this, RespondToMenuItemSelected);
                  
            Messaging.Subscribe<DisplayAssistanceConfirmationPopupViewCommand>(this, HandleDisplayAssistanceConfirmationPopupView);
            Messaging.Subscribe<ShowMasterMenuCommand>(this, HandleShowMasterMenuCommand);
        }

        private void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<DisplayAlertMessage>(this);
            Messaging.Unsubscribe<ChangePageCommand>(this);
            Messaging.Unsubscribe<MasterViewMenuItemSelected>(this);
            Messaging.Unsubscribe<DisplayAssistanceConfirmationPopupViewCommand>(this);
            Messaging.Unsubscribe<ShowMasterMenuCommand>(this);
        }

        private void DisplayAlert(DisplayAlertMessage message)
        {
            // Shows the alert on the application's main page rather than on this view.
            DisplayAlertHelper.DisplayAlertOnMainThread(Application.Current.MainPage, message.Data);
        }

        private void HandleChangePageCommand(ChangePageCommand message)
        {
            ChangePageOnUiThread(message.TypeOfPage);
        }

        private void RespondToMenuItemSelected(MasterViewMenuItemSelected selectedMenuItem)
        {
            // A message without a selected item is ignored.
            if (selectedMenuItem.SelectedMasterPageMenuItem == null)
                return;

            switch (selectedMenuItem.SelectedMasterPageMenuItem.TypeOfMenuItem)
            {
                case TypeOfMenuItem.Screen:
                    ChangePageOnUiThread(selectedMenuItem.SelectedMasterPageMenuItem.NewPageToDisplayType);
                    break;
                case TypeOfMenuItem.Command:

                    // The item is flagged busy before its action runs, then the view returns to
                    // home. Any other menu item type throws.
                    selectedMenuItem.SelectedMasterPageMenuItem.ActionIsBusy = true;
                    selectedMenuItem.SelectedMasterPageMenuItem.ActionToExecute?.Invoke();
                    ChangePageOnUiThread(_homePageType);
                    break;
                default:
                    throw new ArgumentException("TypeOfMenuItem cannot be unset");
            }
        }

        private async void HandleDisplayAssistanceConfirmationPopupView(DisplayAssistanceConfirmationPopupViewCommand cmd)
        {
            try
            {
                var page = new AssistanceConfirmationPopupView(cmd.RequestActionItem, cmd.SelectedVehicle, cmd.SelectedLocation);
                // This is an async void handler, so failures are logged here. Only the catch can
                // run after the awaited push.
                await Navigation.PushPopupAsync(page).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void HandleShowMasterMenuCommand(ShowMasterMenuCommand cmd)
        {
            IsPresented = true;
        }

        private void ChangePageOnUiThread(Type newPageType)
        {
            // Page changes are posted to the main thread. Failures, such as an uncreatable page
            // type, are logged and not rethrown.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ChangePage(newPageType);
                }

                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            });
        }

        private void ChangePage(Type newPageType)
        {
            // The outgoing page is notified before Detail is replaced, while
            // GetCurrentDetailContentPage still resolves to it.
            NavigateAwayFromOldPage();

            // look for an existing page or create new
            var existingPage = _pages.FirstOrDefault(p => p.GetType() == newPageType);
            if (existingPage != null)
            {
                Detail = existingPage;
                IsPresented = false;

                NavigateToPage();
            }
            else
            {
                Page newPage = null;
                if (newPageType != null)
                {
                    // The type needs a parameterless constructor and must derive from Page, or the
                    // cast fails. A null type reaches the exception below.
                    newPage = (Page)Activator.CreateInstance(newPageType);
                }
                if (newPage == null)
                    throw new ArgumentException("Could not create page");

                _pages.Add(newPage);
                Detail = newPage;
                IsPresented = false;

                // Only new pages get InitViewModel. Reused pages get OnNavigatingTo alone.
                NavigateToAndInitNewPage();
            }
        }

        private Page GetCurrentDetailContentPage()
        {
            var page = Detail;
            // Unwraps nested navigation pages. For example, a NavigationPage whose CurrentPage is
            // another NavigationPage showing a content page resolves to that content page.
            while (page is NavigationPage navPage)
            {
                page = navPage.CurrentPage;
            }
            return page;
        }

        private void NavigateAwayFromOldPage()
        {
            (GetCurrentDetailContentPage() as IPageActions)?.OnNavigatingFrom();
        }

        private void NavigateToAndInitNewPage()
        {
            NavigateToPage();
            InitNewPage();
        }

        private void NavigateToPage()
        {
            (GetCurrentDetailContentPage() as IPageActions)?.OnNavigatingTo();
        }

        private void OnNavigatingFromPage()
        {
            (GetCurrentDetailContentPage() as IPageActions)?.OnNavigatingFrom();
        }

        /// <summary>
        /// Initialises the view model only when the page's binding context derives from
        /// NitrogenViewModelBase.
        /// </summary>
        private void InitNewPage()
        {
            (GetCurrentDetailContentPage().BindingContext as NitrogenViewModelBase)?.InitViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Compares Detail's own type, not the unwrapped content page. Pressing back away from
            // home goes to home, and pressing it on home broadcasts the kill request.
            if (Detail.GetType() != _homePageType)
                ChangePageOnUiThread(_homePageType);
            else
                KillApplicationHelper.BroadcastKillApplication(Detail);

            // Returning true marks the press as handled, so the default back navigation never
            // runs.
            return true;
        }
    }
}
