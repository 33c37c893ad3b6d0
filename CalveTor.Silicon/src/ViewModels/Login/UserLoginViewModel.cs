/*
 * Runs the sign-in screen for users already registered on the device. It loads them from the user
 * management service, tracks which one is picked, and turns a sign-in tap into messages that other
 * code handles. The sign-in checks run in order, first a chosen user and then a non-blank PIN, and
 * each failure sets ErrorMessage, which the base setter also uses to show the error. A check that
 * passes sends a feedback message and a login command, then disables the sign-in button through
 * the base timer. HandleUserLoggedInFailureEvent later shows the reason and turns the button back
 * on. Registration, password reset and clearing all users change views by sending messages rather
 * than by navigating directly.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels.Login
{
    /// <summary>
    /// User choice and PIN sign-in for registered users, plus removal of all users.
    /// </summary>
    public class UserLoginViewModel : LoginViewModelBase
    {
        private readonly IUserManagementService _userManagementService;
        /// <summary>
        /// Guid.Empty means no user has been chosen yet.
        /// </summary>
        private Guid _currentUserId;
        private string _pin;
        private IEnumerable<Silicon.Common.Contracts.Dtos.User> _userList;
        /// <summary>
        /// Typed as object because the bound list can hand back any item; only User values update
        /// _currentUserId.
        /// </summary>
        private Object _selectedItem;
        private int _choicesPadding;
        private RelayCommand _signInCommand;
        private RelayCommand _registerUserCommand;
        private RelayCommand _resetPasswordCommand;
        private RelayCommand _clearAllUsersCommand;

        public UserLoginViewModel()
        {
            // Resolved before RefreshUserList runs, because that call reads from this service.
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
            RefreshUserList();

            // The third platform action sets 10 and the first two set 0.
            Device.OnPlatform(
                () => { ChoicesPadding = 0; },
                () => { ChoicesPadding = 0; },
                () => { ChoicesPadding = 10; });
        }

        public void RefreshUserList()
        {
            // Replaces the whole list and raises a change so a bound list redraws; the chosen id
            // in _currentUserId is not reset here.
            UserList = _userManagementService.GetAllRegisteredUsers();
        }

        public void ClearDetails()
        {
            Pin = null;
            // Setting null also hides the error, since the base setter sets ShowErrorMessage from
            // it; the chosen user is kept.
            ErrorMessage = null;
        }

        public String Pin
        {
            get { return _pin; }
            set
            {
                _pin = value;
                RaisePropertyChanged(() => Pin);
            }
        }

        public IEnumerable<Silicon.Common.Contracts.Dtos.User> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;              
                RaisePropertyChanged(() => UserList);
            }
        }

        public Object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);

                // A selection that is not a User, including null, keeps the previously chosen id.
                if (_selectedItem is Silicon.Common.Contracts.Dtos.User)
                {
                    _currentUserId = (_selectedItem as Silicon.Common.Contracts.Dtos.User).UserId;
                }
            }
        }

        public int ChoicesPadding
        {
            get { return _choicesPadding; }
            private set
            {
                _choicesPadding = value;
                RaisePropertyChanged(() => ChoicesPadding);
            }
        }

        public RelayCommand SignInCommand
        {
            get
            {
                return _signInCommand ?? (_signInCommand = new RelayCommand(() =>
                {
                    // The old error is cleared before the checks so that only the current problem
                    // is shown.
                    ErrorMessage = null;

                    // The user check comes first, so with no user chosen and no PIN entered only
                    // "Select a user" is shown.
                    if (_currentUserId == Guid.Empty)
                    {
                        ErrorMessage = "Select a user";
                        return;
                    }

                    if (String.IsNullOrWhiteSpace(Pin))
                    {
                        ErrorMessage = "Enter a PIN";
                        return;
                    }

                    Messaging.Send(new LoginManagerShowFeedbackCommand("Logging in user..."));
                    // The PIN goes out in the command as entered, and this command does not clear
                    // Pin afterwards.
                    Messaging.Send(new LoginUserCommand(_currentUserId, Pin));

                    // The button stays disabled for 30 seconds or until a login failure turns it
                    // back on.
                    BeginButtonDisabledTimer(30);
                }));
            }
        }

        public RelayCommand RegisterUserCommand
        {
            get
            {
                return _registerUserCommand ?? (_registerUserCommand = new RelayCommand(() =>
                {
                    // Registration is reached only through this message; the view model holds no
                    // navigation of its own.
                    Messaging.Send(new LoginManagerChangeViewToNewUserCommand());
                }));
            }
        }

        public RelayCommand ResetPasswordCommand
        {
            get
            {
                return _resetPasswordCommand ?? (_resetPasswordCommand = new RelayCommand(() =>
                {
                    Messaging.Send(new LoginManagerChangeViewToResetPasswordCommand());
                }));
            }
        }

        public RelayCommand ClearAllUsersCommand
        {
            get
            {
                // The async lambda runs as a fire-and-forget action, so its errors are handled by
                // the try block inside rather than by the caller.
                return _clearAllUsersCommand ?? (_clearAllUsersCommand = new RelayCommand(async () =>
                {
                    try
                    {
                        // Resolved only when the command runs, and used just for the cancel button
                        // text.
                        IResourceService resourceService = Container.Current.Resolve<IResourceService>();

                        var data = new DisplayAlertData("Remove All Users", 
                            "This will remove all registered users from this device. Users will have to go through the registration process again.", 
                            "Remove All", resourceService.GlobalCancelButtonText);

                        // If the user does not confirm, nothing is removed.
                        if (!await Nitrogen.Common.Helpers.DisplayAlertHelper.DisplayAlert(Xamarin.Forms.Application.Current.MainPage, data))
                        {
                            return;
                        }

                        // Runs only after the alert returns true, so a cancelled alert leaves
                        // every user in place.
                        _userManagementService.ClearAllUsers();
                        // With no users left, the view switches to registration.
                        Messaging.Send(new LoginManagerChangeViewToNewUserCommand());
                        
                    }
                    catch (Exception ex)
                    {
                        // A failure in the alert, the clearing or the message send ends up here
                        // and is shown as an error rather than thrown.
                        Logger.LogException(ex);
                        ErrorMessage = "Error clearing users. Please try again.";
                    }
                }));
            }
        }

        public void HandleUserLoggedInFailureEvent(UserLoggedInFailureEvent evt)
        {
            // The reason replaces any earlier error; a blank reason hides the error, because the
            // base setter checks for whitespace.
            ErrorMessage = evt.Reason;
            // Turns the sign-in button back on straight away instead of waiting for the timer.
            IsTimerButtonEnabled = true;
        }
    }
}
