/*
 * Runs the verification step of a new registration: the user enters a cellphone number, asks for
 * an OTP, then submits it for checking. The OTP request carries the number and whether it is a
 * resend. The success event returns the user id, which Submit sends along with the OTP. Refresh
 * either takes up a registration already under way, reading its id, number and OTP state from the
 * user management service, or starts blank. The failure handlers show the message and turn the
 * matching button back on.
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
    /// A new user types the cellphone number, gets an OTP by SMS and sends it back.
    /// </summary>
    public class UserVerificationViewModel : LoginViewModelBase
    {
        private readonly IUserManagementService _userManagementService;
        /// <summary>
        /// Guid.Empty until Refresh finds a registering user or a
        /// ConfirmPersonExistanceSuccessEvent supplies one. Submit sends whatever it holds.
        /// </summary>
        private Guid _userId;
        private string _cellphone;
        private string _otp;
        private bool _otpRequested;
        private RelayCommand _requestOtpCommand;
        private RelayCommand _submitCommand;
        private RelayCommand _cancelCommand;

        public UserVerificationViewModel()
        {
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
        }

        public string Cellphone
        {
            get { return _cellphone; }
            set
            {
                _cellphone = value;
                RaisePropertyChanged(() => Cellphone);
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

        public bool OtpRequested
        {
            get { return _otpRequested; }
            set
            {
                _otpRequested = value;
                RaisePropertyChanged(() => OtpRequested);
                // The button label is derived from OtpRequested, so its change is raised here as
                // well.
                RaisePropertyChanged(() => RequestOtpButtonLabel);
            }
        }

        public string RequestOtpButtonLabel => OtpRequested ? "Resend OTP" : "Request OTP";

        /// <summary>
        /// Registration can be dropped only when a registered user is there to go back to.
        /// </summary>
        public bool CanCancel => _userManagementService.GetRegisteredUserCount() > 0;

        public RelayCommand RequestOtpCommand
        {
            get
            {
                return _requestOtpCommand ?? (_requestOtpCommand = new RelayCommand(() =>
                {
                    ErrorMessage = null;
                    // Only a blank check is made here. The number itself is judged by whatever
                    // handles the command, and a bad number comes back through
                    // HandlerConfirmPersonExistanceFailureEvent.
                    if (String.IsNullOrWhiteSpace(Cellphone))
                    {
                        ErrorMessage = "Enter a cellphone number";
                        return;
                    }

                    // The second argument marks a resend. For example, after the first success
                    // OtpRequested is true, so the next tap sends isResend true.
                    Messaging.Send(new ConfirmPersonExistanceCommand(Cellphone, OtpRequested));
                    BeginOtpButtonDisabledTimer();
                }));
            }
        }

        public RelayCommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new RelayCommand(() =>
                {
                    ErrorMessage = null;
                    // Only a blank OTP is caught here. A wrong one comes back as a
                    // ValidateOTPFailureEvent.
                    if (String.IsNullOrWhiteSpace(Otp))
                    {
                        ErrorMessage = "Enter the OTP";
                        return;
                    }

                    // Sends the id from the last success event or from Refresh, then starts the
                    // submit button's timer, which HandlerValidateOTPFailureEvent turns back on.
                    Messaging.Send(new ValidateOtpCommand(_userId, Otp));
                    BeginButtonDisabledTimer();
                }));
            }
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => Messaging.Send(new CancelRegisteringUserCommand())));
            }
        }

        /// <summary>
        /// Takes up a registration that is under way, or starts a new one.
        /// </summary>
        public void Refresh()
        {
            var user = _userManagementService.GetRegisteringUser();
            // With no registration under way, the id is Guid.Empty, the number is empty and
            // OtpRequested is false, so the page starts blank with "Request OTP".
            _userId = user?.UserId ?? Guid.Empty;
            Cellphone = user?.MobileNumber ?? string.Empty;
            // A registration that has already asked for an OTP comes back showing "Resend OTP", so
            // its next request is sent as a resend.
            OtpRequested = user?.HasRequestedOtp ?? false;
            Otp = null;
            ErrorMessage = null;
            IsTimerButtonEnabled = true;
            // CanCancel is computed and has no setter. Raising it here makes the binding read the
            // registered user count again.
            RaisePropertyChanged(() => CanCancel);
        }

        public void HandleConfirmPersonExistanceSuccessEvent(ConfirmPersonExistanceSuccessEvent evt)
        {
            // Keeps the id returned for this number, so the later ValidateOtpCommand names the
            // right user.
            _userId = evt.UserId;
            OtpRequested = true;
            IsOTPTimerButtonEnabled = true;
        }

        /// <summary>
        /// Shows the failure text and turns the OTP button back on. The number stays for
        /// correction.
        /// </summary>
        public void HandlerConfirmPersonExistanceFailureEvent(ConfirmPersonExistanceFailureEvent evt)
        {
            ErrorMessage = evt.ErrorMessage;
            IsOTPTimerButtonEnabled = true;
        }

        /// <summary>
        /// Shows the failure text and turns the submit button back on. The typed OTP is kept.
        /// </summary>
        public void HandlerValidateOTPFailureEvent(ValidateOTPFailureEvent evt)
        {
            ErrorMessage = evt.ErrorMessage;
            IsTimerButtonEnabled = true;
        }
    }
}
