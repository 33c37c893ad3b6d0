/*
 * Hosts one swappable child view in _mainLayout on the login page and picks it from the user
 * management service's state and from incoming messages: verification, registration, password
 * reset or login. OnNavigatingTo subscribes to the messages, toggles the connectivity panel, runs
 * CheckState and passes the call on to the child, and OnNavigatingFrom reverses this. Message
 * handlers and CheckState switch the child through SetMainView, which does its work on the main
 * thread, tears down the old child and clears feedback. Handlers are active only between
 * OnNavigatingTo and OnNavigatingFrom.
 */
using System;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using CalveTor.Silicon.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Common;

namespace CalveTor.Silicon.Views.Login
{
    public partial class LoginManagerView : ContentPage, IPageActions
    {
        /// <summary>
        /// Created in the constructor and used as the BindingContext; the feedback handlers and the
        /// connectivity toggle act on it.
        /// </summary>
        private readonly LoginManagerViewModel _viewModel;
        /// <summary>
        /// The one child in _mainLayout. It is null until the first queued SetMainView runs.
        /// </summary>
        private View _currentMainView;

        public LoginManagerView()
        {
            InitializeComponent();

            _viewModel = new LoginManagerViewModel();
            BindingContext = _viewModel;
        }

        #region Message Management

        private void SubscribeToMessages()
        {
            // Drops this page's existing registrations first, so a repeated OnNavigatingTo ends
            // with the same nine handlers.
            UnsubscribeFromMessages();

            Messaging.Subscribe<LoginManagerChangeViewToNewUserCommand>(this, HandleRegisterNewUserCommandMessage);
            Messaging.Subscribe<LoginManagerChangeViewToResetPasswordCommand>(
                this, HandleChangeViewToResetPasswordCommand);
            Messaging.Subscribe<ResetUserPinSuccessEvent>(this, HandleResetUserPinSuccessEvent);
            Messaging.Subscribe<CancelRegisteringUserSuccessEvent>(
                this, HandleCancelRegisteringUserSuccessEvent);
            Messaging.Subscribe<CancelPasswordResetSuccessEvent>(this, HandleCancelPasswordResetSuccessEvent);
            Messaging.Subscribe<RegisterUserSuccessEvent>(this, HandleRegisterUserSuccessEvent);
            Messaging.Subscribe<UserVerifiedEvent>(this, HandleUserVerifiedEventMessage);
            Messaging.Subscribe<LoginManagerShowFeedbackCommand>(this, HandleLoginManagerShowFeedbackCommand);
            Messaging.Subscribe<LoginManagerClearFeedbackCommand>(this, HandleLoginManagerClearFeedbackCommand);
        }

        private void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<LoginManagerChangeViewToNewUserCommand>(this);
            Messaging.Unsubscribe<LoginManagerChangeViewToResetPasswordCommand>(this);
            Messaging.Unsubscribe<ResetUserPinSuccessEvent>(this);
            Messaging.Unsubscribe<CancelRegisteringUserSuccessEvent>(this);
            Messaging.Unsubscribe<CancelPasswordResetSuccessEvent>(this);
            Messaging.Unsubscribe<RegisterUserSuccessEvent>(this);
            Messaging.Unsubscribe<UserVerifiedEvent>(this);
            Messaging.Unsubscribe<LoginManagerShowFeedbackCommand>(this);
            Messaging.Unsubscribe<LoginManagerClearFeedbackCommand>(this);
        }

        #endregion

        #region IPageActions

        public void OnNavigatingTo()
        {
            SubscribeToMessages();

            _viewModel.ToggleConnectivityPanel();

            // SetMainView queues its work, so the child notified on the next line is the one
            // present before any swap chosen here takes effect.
            CheckState();

            (_currentMainView as IPageActions)?.OnNavigatingTo();
        }

        public void OnNavigatingFrom()
        {
            // After this, completion events sent by the children no longer switch views.
            UnsubscribeFromMessages();

            (_currentMainView as IPageActions)?.OnNavigatingFrom();
        }

        #endregion

        #region Messages Handler

        /// <summary>
        /// Registration flow: a new-user command shows verification, this verified event shows
        /// registration, and registration success returns to login.
        /// </summary>
        private void HandleUserVerifiedEventMessage(UserVerifiedEvent obj)
        {
            SetMainView(typeof (UserRegistrationView));
        }

        private void HandleRegisterNewUserCommandMessage(LoginManagerChangeViewToNewUserCommand obj)
        {
            SetMainView(typeof (UserVerificationView));
        }

        private void HandleChangeViewToResetPasswordCommand(LoginManagerChangeViewToResetPasswordCommand obj)
        {
            SetMainView(typeof (UserResetPasswordView));
        }

        private void HandleRegisterUserSuccessEvent(RegisterUserSuccessEvent obj)
        {
            DisplayAlertHelper.DisplayAlertOnMainThread(
                this, new DisplayAlertData("User account", "User account linked successfully", "OK"));

            SetMainView(typeof (UserLoginView));
        }

        private void HandleResetUserPinSuccessEvent(ResetUserPinSuccessEvent obj)
        {
            DisplayAlertHelper.DisplayAlertOnMainThread(
                this, new DisplayAlertData("Pin reset", "Pin reset successfully", "OK"));

            SetMainView(typeof (UserLoginView));
        }

        /// <summary>
        /// Goes back through CheckState rather than to a fixed view, because the destination
        /// depends on whether any user is registered yet.
        /// </summary>
        private void HandleCancelRegisteringUserSuccessEvent(CancelRegisteringUserSuccessEvent obj)
        {
            CheckState();
        }

        private void HandleCancelPasswordResetSuccessEvent(CancelPasswordResetSuccessEvent obj)
        {
            SetMainView(typeof (UserLoginView));
        }

        /// <summary>
        /// The feedback text from the command is passed to the view model for display.
        /// </summary>
        private void HandleLoginManagerShowFeedbackCommand(LoginManagerShowFeedbackCommand obj)
        {
            _viewModel.SetFeedbackMessage(obj.FeedbackMessage);
        }

        private void HandleLoginManagerClearFeedbackCommand(LoginManagerClearFeedbackCommand obj)
        {
            _viewModel.ClearFeedbackMessage(true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks in priority order: a registering user first, then a user resetting a password,
        /// then the registered-user count. For example, with no registering user, no resetting
        /// user, a count of 3 and a login view already shown, the login view is only refreshed and
        /// not rebuilt.
        /// </summary>
        private void CheckState()
        {
            var userManagementService = Container.Current.Resolve<IUserManagementService>();
            var registeringUser = userManagementService.GetRegisteringUser();

            if (registeringUser == null)
            {
                var resettingPasswordUser = userManagementService.GetResettingPasswordUser();

                if (resettingPasswordUser == null)
                {
                    var count = userManagementService.GetRegisteredUserCount();

                    if (count == 0)
                    {
                        // Zero registered users sends the page to verification. An existing
                        // verification view is re-notified instead of being recreated.
                        if (!(_currentMainView is UserVerificationView))
                        {
                            SetMainView(typeof (UserVerificationView));
                        }
                        else
                        {
                            (_currentMainView as UserVerificationView).OnNavigatingTo();
                        }
                    }
                    else
                    {
                        // If the login view is already shown, it is refreshed so it keeps its
                        // instance.
                        if (_currentMainView is UserLoginView)
                        {
                            (_currentMainView as UserLoginView)?.Refresh();
                        }
                        else
                        {
                            SetMainView(typeof (UserLoginView));
                        }
                    }
                }
                else
                {
                    // An existing reset view is left untouched, with no re-notification.
                    if (!(_currentMainView is UserResetPasswordView))
                    {
                        SetMainView(typeof (UserResetPasswordView));
                    }
                }
            }
            else
            {
                // Only the Verified state moves on to registration. Every other registering state
                // stays on or returns to verification.
                if (registeringUser.RegisteringState == UserRegisteringState.Verified)
                {
                    if (!(_currentMainView is UserRegistrationView))
                    {
                        SetMainView(typeof (UserRegistrationView));
                    }
                }
                else
                {
                    if (!(_currentMainView is UserVerificationView))
                    {
                        SetMainView(typeof (UserVerificationView));
                    }
                    else
                    {
                        (_currentMainView as UserVerificationView).OnNavigatingTo();
                    }
                }
            }
        }

        private void SetMainView(Type viewType)
        {
            // Runs later on the UI thread, so _currentMainView does not change until the queued
            // action executes.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The view is built before the old one is removed. If construction throws, the
                    // exception is logged and the current child stays in place.
                    var mainView = (View) Activator.CreateInstance(viewType);

                    RemoveCurrentMainView();

                    _currentMainView = mainView;

                    _mainLayout.Children.Add(mainView);

                    (mainView as IPageActions)?.OnNavigatingTo();
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            });
        }

        private void RemoveCurrentMainView()
        {
            (_currentMainView as IPageActions)?.OnNavigatingFrom();
            // Clearing all children relies on _mainLayout holding only the current main view.
            _mainLayout.Children.Clear();

            // This page's own handler receives the command while subscribed, so every view swap
            // also clears the feedback message.
            Messaging.Send(new LoginManagerClearFeedbackCommand());
        }

        #endregion

        /// <summary>
        /// Returning true consumes the hardware back press, so Back cannot leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
