/*
 * Routes app-wide messages into navigation for a Xamarin.Forms master-detail shell. It subscribes
 * to messages in its constructor and swaps the Detail page on request, reusing earlier instances
 * from _pages. It pushes and pops modals for the usability check, login, release notes and
 * stockyard selection. Startup runs in a set order: the first usable event pops the usability
 * view, shows the home page, then either asks for a login or restores the logged-in user. Most
 * handlers queue their work with Device.BeginInvokeOnMainThread and log exceptions instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Common.Views;
using CalveTor.Nitrogen.Oxide.Contracts.Messages;
using CalveTor.Silicon.Common.Common;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Contracts.Messages;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels;
using CalveTor.Silicon.Views.Login;
using Xamarin.Forms;

namespace CalveTor.Silicon.Views
{
  public class MasterView : MasterDetailPage
  {
    /// <summary>
    /// Built lazily on the main thread and then reused, so later unusable events refresh the same
    /// modal instead of creating another one.
    /// </summary>
    private ApplicationUsabilityView _applicationUsabilityView;
    /// <summary>
    /// Detail pages already created by ChangePage, at most one per page type; reusing a match lets
    /// a page keep its state between menu visits.
    /// </summary>
    private readonly List<Page> _pages = new List<Page>();
    /// <summary>
    /// Cleared by HandleFirstUsableEvent, so only the first usable event leads to the home page and
    /// the login check; later usable events only pop the usability view and may show the update
    /// alert.
    /// </summary>
    private bool _firstUsableEvent = true;
    /// <summary>
    /// Set on the main thread while a login modal push is in progress.
    /// </summary>
    private bool _loginPromptPending;

    /// <summary>
    /// Detail starts as an empty ContentPage until the first usable event; subscribing here means
    /// messages are handled even before the view appears.
    /// </summary>
    public MasterView()
    {
      Master = new MenuView();
      IsGestureEnabled = true;
      Detail = new ContentPage();
      SubscribeToMessages();
    }

    private void DisplayOptionalUpdateAvailble()
    {
      // Skips the alert when no main page can host it or the application information view is
      // already the detail page.
      if (Application.Current.MainPage == null || Detail is ApplicationInformationView)
        return;

      var resourceService = Container.Current.Resolve<IResourceService>();
      UserNotificationHelper.ShowAlert(resourceService.ApplicationUpdateInfoText, resourceService.ApplicationUpdateAvailable);
    }

    private void HandleFirstUsableEvent()
    {
      _firstUsableEvent = false;
      ChangePageOnUiThread(typeof(MainHomeView));
      var userManagementSvc = Container.Current.Resolve<IUserManagementService>();
      // Without a logged-in user, only the login prompt is requested; release notes and the
      // logged-in events are skipped.
      if (!userManagementSvc.HasLoggedInUser())
      {
        Messaging.Send(new PromptUserLoginCommand());
        return;
      }

      userManagementSvc.ShowLoggedInUserReleaseNotes();
      SendEventsForAlreadyLoggedInUser();
    }

    /// <summary>
    /// Announces the login and starts the workflow refresh and the data uploader for a user who was
    /// already logged in when the app became usable.
    /// </summary>
    private static void SendEventsForAlreadyLoggedInUser()
    {
      Messaging.Send(new UserLoggedInSuccessEvent());
      Messaging.Send(new RefreshWorkflowListCommand());
      Messaging.Send(new StartWorkflowDataUploaderCommand());
    }
   

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // Queued on the main thread; an exception from the page callback is logged so it does not
      // escape the queued action.
      Device.BeginInvokeOnMainThread(() =>
        {
          try
          {
            NavigateToPage();
          }
          catch (Exception ex)
          {
            Logger.LogException(ex);
          }
        });
    }

    protected override void OnDisappearing()
    {
      OnNavigatingFromPage();
      base.OnDisappearing();
    }

    private void SubscribeToMessages()
    {
      // Clears this instance's earlier registrations before adding them again.
      UnsubscribeFromMessages();

      Messaging.Subscribe<ApplicationUsabilityTestingStartedEvent>(this, HandleApplicationUsabilityTestingStartedEvent);
      Messaging.Subscribe<ApplicationUnusableEvent>(this, HandleApplicationUnusableEvent);
      Messaging.Subscribe<ApplicationUsableEvent>(this, HandleApplicationUsableEvent);
      Messaging.Subscribe<ChangePageCommand>(this, HandleChangePageCommand);
      Messaging.Subscribe<MasterViewMenuItemSelectedEvent>(this, HandleMasterViewMenuItemSelectedEvent);
      Messaging.Subscribe<DisplayReleaseNotesCommand>(this, HandleDisplayReleaseNotesCommand);
      Messaging.Subscribe<DisplayAlertMessage>(this, HandleDisplayAlertMessage);
      Messaging.Subscribe<LogoutUserCommand>(this, HandleLogoutUserCommand);
      Messaging.Subscribe<UserLoggedInSuccessEvent>(this, HandleUserLoggedInSuccessEvent);
      // An invalid access token and a missing user token both end in the same logout and login
      // prompt; the message itself is ignored.
      Messaging.Subscribe<InvalidAccessTokenMessage>(this, _ => HandleInvalidAccessToken());
      Messaging.Subscribe<NoOxideUserTokenEvent>(this, _ => HandleInvalidAccessToken());
      Messaging.Subscribe<DisplayModalViewCommand>(this, HandleDisplayModalViewCommand);
      Messaging.Subscribe<PromptUserLoginCommand>(this, HandlePromptUserLoginCommand);
      Messaging.Subscribe<PromptUserStockyardChangeCommand>(this, HandlePromptUserStockyardChangeCommand);
    }

    private void UnsubscribeFromMessages()
    {
      Messaging.Unsubscribe<ApplicationUsabilityTestingStartedEvent>(this);
      Messaging.Unsubscribe<ApplicationUnusableEvent>(this);
      Messaging.Unsubscribe<ApplicationUsableEvent>(this);
      Messaging.Unsubscribe<ChangePageCommand>(this);
      Messaging.Unsubscribe<MasterViewMenuItemSelectedEvent>(this);
      Messaging.Unsubscribe<DisplayReleaseNotesCommand>(this);
      Messaging.Unsubscribe<DisplayAlertMessage>(this);
      Messaging.Unsubscribe<LogoutUserCommand>(this);
      Messaging.Unsubscribe<UserLoggedInSuccessEvent>(this);
      Messaging.Unsubscribe<InvalidAccessTokenMessage>(this);
      Messaging.Unsubscribe<NoOxideUserTokenEvent>(this);
      Messaging.Unsubscribe<RefreshWorkflowListFailedEvent>(this);
      Messaging.Unsubscribe<RefreshWorkflowListSucceededEvent>(this);
      Messaging.Unsubscribe<OxideUserNotAuthenticatedEvent>(this);
      Messaging.Unsubscribe<DisplayModalViewCommand>(this);
      Messaging.Unsubscribe<PromptUserStockyardChangeCommand>(this);
    }

    private void HandleApplicationUsabilityTestingStartedEvent(ApplicationUsabilityTestingStartedEvent evt)
    {
      // Only the initial test shows the usability view; later tests leave it alone unless an
      // unusable event arrives.
      if (evt.IsInitialUsabilityTest)
        DisplayOrRefreshApplicationUsabilityView();
    }

    private void HandleApplicationUnusableEvent(ApplicationUnusableEvent evt)
    {
      DisplayOrRefreshApplicationUsabilityView();
    }

    private void HandleDisplayReleaseNotesCommand(DisplayReleaseNotesCommand cmd)
    {
      PushModalSafely(new ReleaseNotesView(null));
    }

    private void HandleDisplayAlertMessage(DisplayAlertMessage message)
    {
      DisplayAlertHelper.DisplayAlertOnMainThread(this, message.Data);
    }

    private void HandlePromptUserLoginCommand(PromptUserLoginCommand obj)
    {
      PromptForLogin();
    }

    private void HandleLogoutUserCommand(LogoutUserCommand msg)
    {
      LogOutUserAndPromptForLogin();
    }

    private void HandleUserLoggedInSuccessEvent(UserLoggedInSuccessEvent e)
    {
      // Checked before queuing, so nothing is popped when no login page is on the modal stack.
      if (!HasLoginPageOnStack())
        return;

      Device.BeginInvokeOnMainThread(async () =>
        {
          var loginPage = await Application.Current.MainPage.Navigation.PopModalAsync(App.TenantConfig.EnableAnimationOnNavigation).ConfigureAwait(true);
          // The popped login page stops listening, so a later login page answers alone.
          (loginPage as IPageActions)?.OnNavigatingFrom();
        });
    }

    private void HandleInvalidAccessToken()
    {
      LogOutUserAndPromptForLogin();
    }

    private void HandleDisplayModalViewCommand(DisplayModalViewCommand cmd)
    {
      PushModalSafely(cmd.Page);
    }

    private void HandleApplicationUsableEvent(ApplicationUsableEvent evt)
    {
      Device.BeginInvokeOnMainThread(async () =>
      {
        // The usability view is popped first, so the home page and the login prompt are not shown
        // beneath it.
        await PopApplicationUsabilityViewIfOnStack().ConfigureAwait(true);
        if (_firstUsableEvent)
          HandleFirstUsableEvent();

        // Unlike the first-usable handling, the optional update alert can follow every usable
        // event that has OptionalUpdate set.
        if (!evt.OptionalUpdate)
          return;
        DisplayOptionalUpdateAvailble();
      });
    }

    private void HandleChangePageCommand(ChangePageCommand message)
    {
      ChangePageOnUiThread(message.TypeOfPage);
    }

    private void HandleMasterViewMenuItemSelectedEvent(MasterViewMenuItemSelectedEvent selectedEventMenuItem)
    {
      // A null selection is ignored; a menu item whose type is NotSet or unknown throws.
      if (selectedEventMenuItem.SelectedMasterPageMenuItem == null)
        return;

      switch (selectedEventMenuItem.SelectedMasterPageMenuItem.TypeOfMenuItem)
      {
        case TypeOfMenuItem.Command:
          // Command items run their action and leave the detail page unchanged; a null action does
          // nothing.
          selectedEventMenuItem.SelectedMasterPageMenuItem.ActionToExecute?.Invoke();
          break;

        case TypeOfMenuItem.Screen:
          ChangePageOnUiThread(selectedEventMenuItem.SelectedMasterPageMenuItem.NewPageToDisplayType);
          break;

        case TypeOfMenuItem.NotSet:
        default:
          throw new ArgumentException("TypeOfMenuItem cannot be unset");
      }
    }

    private async void HandlePromptUserStockyardChangeCommand(PromptUserStockyardChangeCommand message)
    {
      var userService = Container.Current.Resolve<IUserManagementService>();
      var user = userService.GetLoggedInUser();
      // Returns without prompting when nobody is logged in or a stockyard refresh is already
      // running.
      if (user == null || userService.IsBusyRefreshingStockyards)
        return;

      // Stockyards are fetched only when the user has none; after ConfigureAwait(false) the code
      // may be off the main thread, so the prompt below is queued back onto it.
      if (user.Stockyards == null || user.Stockyards.Count == 0)
        await userService.RefreshStockyards().ConfigureAwait(false);

      Messaging.Send(new ChangeSelectedStockyardStartedEvent());
      
      Device.BeginInvokeOnMainThread(async () =>
        {
          // A null result (no main page, an error, or no matching name) leaves the selected
          // stockyard unchanged.
          var stockyard = await PromptForStockyardSelection(user).ConfigureAwait(false);
          if (stockyard != null)
            userService.SetSelectedStockyard(user.Id, stockyard.NodeId);
        });
    }

    private async System.Threading.Tasks.Task<Stockyard> PromptForStockyardSelection(User user)
    {
      if (Application.Current.MainPage == null)
        return null;

      try
      {
        // Buttons show display names, and the chosen text maps back by exact Equals, so with
        // duplicate names the first stockyard wins.
        var buttons = user.Stockyards.Select(s => s.DisplayName).ToArray();
        var selection = await Application.Current.MainPage.DisplayActionSheet("Select Location", null, null, buttons);
        // A dismissed sheet gives the current selection back, so the same stockyard is set again.
        if (string.IsNullOrEmpty(selection))
          return user.GetSelectedStockyard();

        return user.Stockyards.FirstOrDefault(s => s.DisplayName.Equals(selection));
      }
      catch (Exception ex)
      {
        Logger.LogException(ex);
        return null;
      }
    }

    private void LogOutUserAndPromptForLogin()
    {
      // The uploader is stopped before the log out and the login prompt.
      Messaging.Send(new StopWorkflowDataUploaderCommand());
      var authSvc = Container.Current.Resolve<IAuthenticationService>() as IAuthenticationPlatformService;
      authSvc.LogOut();
      PromptForLogin();
    }

    private void PromptForLogin()
    {
      // This early check only avoids queuing work; the check inside runs on the main thread
      // together with _loginPromptPending, because a login page whose push is still being awaited
      // may not yet be on the modal stack, and two quick requests could push two login pages.
      if (HasLoginPageOnStack())
        return;

      Device.BeginInvokeOnMainThread(async () =>
        {
          if (_loginPromptPending || HasLoginPageOnStack())
            return;
          _loginPromptPending = true;
          try
          {
            var loginView = new LoginManagerView();
            await NavigationHelper.PushModalAsync(loginView);
            // Runs only after the push completes; the matching OnNavigatingFrom comes when
            // HandleUserLoggedInSuccessEvent pops the page.
            loginView.OnNavigatingTo();
          }
          catch (Exception ex)
          {
            Logger.LogException(ex);
          }
          finally
          {
            // Cleared even when the push fails, so a later request can try again.
            _loginPromptPending = false;
          }
        });
    }

    /// <summary>
    /// Fire-and-forget: the caller gets no result, and a failed push is only logged.
    /// </summary>
    private static void PushModalSafely(Page page)
    {
      Device.BeginInvokeOnMainThread(async () =>
        {
          try
          {
            await NavigationHelper.PushModalAsync(page);
          }
          catch (Exception ex)
          {
            Logger.LogException(ex);
          }
        });
    }

    private static bool HasLoginPageOnStack()
    {
      return NavigationHelper.HasViewOnModalStack<LoginManagerView>();
    }

    private void ChangePageOnUiThread(Type newPageType)
    {
      Device.BeginInvokeOnMainThread(() =>
        {
          try
          {
            ChangePage(newPageType);
          }
          catch (Exception ex)
          {
            Logger.LogException(ex);
          }
        });
    }

    /// <summary>
    /// The current page is always told it is leaving, even when the same type is requested again;
    /// choosing the home page while it is shown gives it OnNavigatingFrom followed by
    /// OnNavigatingTo.
    /// </summary>
    private void ChangePage(Type newPageType)
    {
      NavigateAwayFromOldPage();

      // Matches the exact runtime type, so a subclass of the requested type is not reused.
      var existingPage = _pages.FirstOrDefault(p => p.GetType() == newPageType);
      if (existingPage != null)
      {
        Detail = existingPage;
        IsPresented = false;
        NavigateToPage();
        return;
      }

      Page newPage = null;
      // A null type leaves newPage null and throws below; Activator.CreateInstance needs a public
      // parameterless constructor.
      if (newPageType != null)
        newPage = (Page)Activator.CreateInstance(newPageType);

      if (newPage == null)
        throw new ArgumentException("Could not create page");
      _pages.Add(newPage);
      Detail = newPage;
      IsPresented = false;

      // New pages get InitViewModel once, when created; reused pages only get OnNavigatingTo.
      NavigateToAndInitNewPage();
    }

    /// <summary>
    /// Follows CurrentPage through nested NavigationPages: a NavigationPage whose current page is
    /// another NavigationPage showing X yields X; any other Detail is returned as it is.
    /// </summary>
    private Page GetCurrentDetailContentPage()
    {
      var currentDetailView = Detail;
      var detailAsNav = Detail as NavigationPage;
      while (detailAsNav != null)
      {
        currentDetailView = detailAsNav.CurrentPage;
        detailAsNav = detailAsNav.CurrentPage as NavigationPage;
      }

      return currentDetailView;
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

    private void InitNewPage()
    {
      // Only pages bound to a SiliconViewModelBase are initialised; other binding contexts are
      // skipped.
      var pageAsViewModelBase = GetCurrentDetailContentPage()?.BindingContext as SiliconViewModelBase;
      pageAsViewModelBase?.InitViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
      // Tests Detail itself, not the innermost page; any other detail page returns to the home
      // page.
      if (!(Detail is MainHomeView))
        ChangePageOnUiThread(typeof(MainHomeView));
      // The press is always reported as handled, so back never leaves the app from this view.
      return true;
    }

    private void DisplayOrRefreshApplicationUsabilityView()
    {
      Device.BeginInvokeOnMainThread(async () =>
        {
          if (_applicationUsabilityView == null)
            _applicationUsabilityView = new ApplicationUsabilityView();

          // When the view is already shown it is only refreshed; otherwise it is pushed first and
          // refreshed once the push completes.
          if (NavigationHelper.HasViewOnModalStack<ApplicationUsabilityView>())
            _applicationUsabilityView.RefreshUi();
          else
          {
            await Application.Current.MainPage.Navigation.PushModalAsync(_applicationUsabilityView,
              ApplicationInformation.Current.TenantConfig.EnableAnimationOnNavigation).ConfigureAwait(true);
            _applicationUsabilityView.RefreshUi();
          }
        });
    }

    private async System.Threading.Tasks.Task PopApplicationUsabilityViewIfOnStack()
    {
      // Does nothing when no usability view is on the modal stack, so usable events that arrive
      // without a prior unusable event are harmless.
      await NavigationHelper.PopIfOnStackAsync<ApplicationUsabilityView>();
    }
  }
}
