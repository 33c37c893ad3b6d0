/*
 * Takes a registered user through a PIN reset: pick the user from the list, request an OTP, then
 * enter the OTP and the new PIN twice. The chosen user is held in _currentUserId, which the
 * SelectedItem setter fills and both commands read. The OTP button and the reset button each have
 * their own enable flag from the base class. Each command starts that button's timer after it
 * sends, and the event handlers show any error and turn the button back on. Refresh reloads the
 * users and empties the form for each new reset.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Dtos;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;
using Xamarin.Forms;

namespace CalveTor.Silicon.ViewModels.Login
{
    /// <summary>
    /// A registered user gets an OTP by SMS and sets a new PIN with it.
    /// </summary>
    public class UserResetPasswordViewModel : LoginViewModelBase
    {
        private readonly IUserManagementService _userManagementService;
        /// <summary>
        /// Guid.Empty means no user has been chosen. Only the SelectedItem setter fills it, and
        /// Refresh empties it.
        /// </summary>
        private Guid _currentUserId;
        private IEnumerable<User> _userList;
        /// <summary>
        /// Typed as object because the bound list hands back whatever item was picked. Only a User
        /// changes _currentUserId.
        /// </summary>
        private object _selectedItem;
        private int _choicesPadding;
        private string _otp;
        private string _pin;
        private string _confirmationPin;
        private bool _otpRequested;
        private RelayCommand _requestOtpCommand;
        private RelayCommand _resetCommand;
        private RelayCommand _cancelCommand;

        public UserResetPasswordViewModel()
        {
            _userManagementService = Container.Current.Resolve<IUserManagementService>();

            // Device.OnPlatform takes the iOS, Android and Windows Phone actions in that order, so
            // the padding is 10 only on Windows Phone and 0 on iOS and Android.
            Device.OnPlatform(
                () => { ChoicesPadding = 0; },
                () => { ChoicesPadding = 0; },
                () => { ChoicesPadding = 10; });
        }

        /// <summary>
        /// Each reset starts from an empty form, listing the users registered by then.
        /// </summary>
        public void Refresh()
        {
            // The list is read again on each reset, so users registered since the last one appear.
            UserList = _userManagementService.GetAllRegisteredUsers();
            SelectedItem = null;
            // Setting SelectedItem to null does not touch _currentUserId (the setter assigns it
            // only for a User), so it has to be emptied here directly.
            _currentUserId = Guid.Empty;
            Otp = Pin = ConfirmationPin = ErrorMessage = null;
            OtpRequested = false;
            // Both buttons are turned on, in case an earlier attempt left either one waiting on
            // its timer.
            IsOTPTimerButtonEnabled = IsTimerButtonEnabled = true;
        }

        public IEnumerable<User> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);

                // A null or non-User selection keeps the previous id. For example, after choosing
                // user A and then clearing the selection, the commands still use A's id.
                if (_selectedItem is User user)
                {
                    _currentUserId = user.UserId;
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

        public string Otp
        {
            get { return _otp; }
            set
            {
                _otp = value;
                RaisePropertyChanged(() => Otp);
            }
        }

        public string Pin
        {
            get { return _pin; }
            set
            {
                _pin = value;
                RaisePropertyChanged(() => Pin);
            }
        }

        public string ConfirmationPin
        {
            get { return _confirmationPin; }
            set
            {
                _confirmationPin = value;
                RaisePropertyChanged(() => ConfirmationPin);
            }
        }

        public bool OtpRequested
        {
            get { return _otpRequested; }
            set
            {
                _otpRequested = value;
                RaisePropertyChanged(() => OtpRequested);
                // The button label is derived from OtpRequested, so the binding is told to read it
                // again too.
                RaisePropertyChanged(() => RequestOtpButtonLabel);
            }
        }

        public string RequestOtpButtonLabel => OtpRequested ? "Resend OTP" : "Request OTP";

        public RelayCommand RequestOtpCommand
        {
            get
            {
                return _requestOtpCommand ?? (_requestOtpCommand = new RelayCommand(() =>
                {
                    ErrorMessage = null;
                    // No request goes out until a user is chosen. Otherwise the message is shown
                    // and the OTP button stays as it was.
                    if (_currentUserId == Guid.Empty)
                    {
                        ErrorMessage = "Select a user";
                        return;
                    }

                    Messaging.Send(new RequestPinResetOtpCommand(_currentUserId));
                    // Starts the timer on the OTP button. Both HandleRequestPinResetOtp handlers
                    // below turn it back on.
                    BeginOtpButtonDisabledTimer();
                }));
            }
        }

        public RelayCommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new RelayCommand(() =>
                {
                    ErrorMessage = null;
                    // The OTP is only checked for being blank here. Whether it is correct comes
                    // back as a ResetUserPinFailureEvent.
                    if (String.IsNullOrWhiteSpace(Otp))
                    {
                        ErrorMessage = "Enter the OTP";
                        return;
                    }

                    if (!IsNewPinValid(Pin, ConfirmationPin))
                    {
                        return;
                    }

                    // Sends the chosen user's id, the OTP and the new PIN, then starts the reset
                    // button's timer, which HandleResetUserPinFailureEvent turns back on.
                    Messaging.Send(new ResetUserPinCommand(_currentUserId, Otp, Pin));
                    BeginButtonDisabledTimer();
                }));
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => Messaging.Send(new CancelPasswordResetCommand())));
            }
        }

        /// <summary>
        /// Marks the OTP as requested, which changes the button label to "Resend OTP", and turns
        /// the OTP button back on.
        /// </summary>
        public void HandleRequestPinResetOtpSuccessEvent(RequestPinResetOtpSuccessEvent evt)
        {
            OtpRequested = true;
            IsOTPTimerButtonEnabled = true;
        }

        /// <summary>
        /// Shows the failure text and turns the OTP button back on. OtpRequested is left unchanged.
        /// </summary>
        public void HandleRequestPinResetOtpFailureEvent(RequestPinResetOtpFailureEvent evt)
        {
            ErrorMessage = evt.ErrorMessage;
            IsOTPTimerButtonEnabled = true;
        }

        /// <summary>
        /// Shows the failure text and turns the reset button back on. The OTP and PINs stay filled
        /// in for another try.
        /// </summary>
        public void HandleResetUserPinFailureEvent(ResetUserPinFailureEvent evt)
        {
            ErrorMessage = evt.ErrorMessage;
            IsTimerButtonEnabled = true;
        }
    }
}
