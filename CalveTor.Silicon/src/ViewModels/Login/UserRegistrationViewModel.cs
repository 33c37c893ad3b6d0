/*
 * Lets a user whose registration is under way choose and confirm a PIN, then sends a
 * RegisterUserCommand over the messenger. Submit checks the two PINs, looks up the registering
 * user through the user management service, sends the command and starts the base class's timer on
 * its button. HandleRegisterUserFailureEvent shows the returned message and turns that button back
 * on. Refresh clears the form between uses.
 */
using System;
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts;
using CalveTor.Silicon.Common.Contracts.Messages.Command;
using CalveTor.Silicon.Common.Contracts.Messages.Event;

namespace CalveTor.Silicon.ViewModels.Login
{
    /// <summary>
    /// A verified user chooses the PIN of the new login.
    /// </summary>
    public class UserRegistrationViewModel : LoginViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used only to find the user whose registration is
        /// under way.
        /// </summary>
        private readonly IUserManagementService _userManagementService;
        private string _pin;
        private string _confirmationPin;
        private RelayCommand _submitCommand;
        private RelayCommand _cancelCommand;

        public UserRegistrationViewModel()
        {
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
        }

        /// <summary>
        /// Each person registering finds the form empty and its button on.
        /// </summary>
        public void Refresh()
        {
            Pin = ConfirmationPin = null;
            IsTimerButtonEnabled = true;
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

        public RelayCommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new RelayCommand(() =>
                {
                    ErrorMessage = null;
                    // When the PINs fail the base class check, nothing is sent and no timer is
                    // started.
                    if (!IsNewPinValid(Pin, ConfirmationPin))
                    {
                        return;
                    }

                    var user = _userManagementService.GetRegisteringUser();
                    // With no registration under way, the tap does nothing and shows no message,
                    // because ErrorMessage was cleared just above.
                    if (user == null)
                    {
                        return;
                    }

                    // The command is sent before the timer starts. A failure comes back through
                    // HandleRegisterUserFailureEvent below.
                    Messaging.Send(new RegisterUserCommand(user.UserId, Pin));
                    BeginButtonDisabledTimer();
                }));
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                // Cancelling needs no check and sends the command with no data.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => Messaging.Send(new CancelRegisteringUserCommand())));
            }
        }

        /// <summary>
        /// Shows the failure text and turns the submit button back on, so the user can try again
        /// with another PIN.
        /// </summary>
        public void HandleRegisterUserFailureEvent(RegisterUserFailureEvent evt)
        {
            ErrorMessage = evt.ErrorMessage;
            IsTimerButtonEnabled = true;
        }
    }
}
