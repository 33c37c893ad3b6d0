/*
 * Base view model for the login screens. It holds an error message whose visibility follows its
 * text, plus two button flag pairs in which the busy flag mirrors the enabled flag. It also has
 * helpers for checking a new PIN and for disabling a button for a set time. Setting a non-blank
 * error sends a LoginManagerClearFeedbackCommand through Messaging. The timer helpers disable a
 * button at once and hand DeviceTimerHelper a callback that re-enables it.
 */
using CalveTor.Nitrogen.Common.Helpers;
using System;
using CalveTor.Silicon.Common.Contracts.Messages.Command;

namespace CalveTor.Silicon.ViewModels.Login
{
    public class LoginViewModelBase : SiliconViewModelBase
    {
        private string _errorMessage;
        private bool _showErrorMessage;
        private bool _isTimerButtonEnabled = true;
        private bool _isTimerButtonBusy;
        private bool _isOTPTimerButtonEnabled = true;
        private bool _isOTPTimerButtonBusy;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
                ShowErrorMessage = !String.IsNullOrWhiteSpace(_errorMessage);

                // Only a non-blank error sends the command; clearing the error to null or
                // whitespace sends nothing.
                if (!String.IsNullOrWhiteSpace(_errorMessage))
                {
                    Messaging.Send(new LoginManagerClearFeedbackCommand());
                }
            }
        }

        public bool ShowErrorMessage
        {
            get { return _showErrorMessage; }
            set
            {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        public bool IsTimerButtonEnabled
        {
            get { return _isTimerButtonEnabled; }
            set
            {
                _isTimerButtonEnabled = value;
                // Busy is written before the enabled change is raised, so after any write here
                // Busy is the inverse of Enabled; Busy can still be set on its own.
                IsTimerButtonBusy = !value;
                RaisePropertyChanged(() => IsTimerButtonEnabled);
            }
        }

        public bool IsTimerButtonBusy
        {
            get { return _isTimerButtonBusy; }
            set
            {
                _isTimerButtonBusy = value;
                RaisePropertyChanged(() => IsTimerButtonBusy);
            }
        }

        /// <summary>
        /// The OTP request button, disabled on a timer of its own.
        /// </summary>
        public bool IsOTPTimerButtonEnabled
        {
            get { return _isOTPTimerButtonEnabled; }
            set
            {
                _isOTPTimerButtonEnabled = value;
                IsOTPTimerButtonBusy = !value;
                RaisePropertyChanged(() => IsOTPTimerButtonEnabled);
            }
        }

        public bool IsOTPTimerButtonBusy
        {
            get { return _isOTPTimerButtonBusy; }
            set
            {
                _isOTPTimerButtonBusy = value;
                RaisePropertyChanged(() => IsOTPTimerButtonBusy);
            }
        }

        /// <summary>
        /// The rule for a new PIN: one is entered and its confirmation matches it; otherwise the error
        /// says which.
        /// </summary>
        protected bool IsNewPinValid(string pin, string confirmationPin)
        {
            // Whitespace-only PINs count as missing. The checks run in order and stop at the first
            // failure, and each failure goes through ErrorMessage, so it also shows the error and
            // sends the clear-feedback command.
            if (String.IsNullOrWhiteSpace(pin))
            {
                ErrorMessage = "Enter a PIN";
                return false;
            }

            // Ordinal string equality; a null confirmation against a non-blank PIN fails here.
            if (pin != confirmationPin)
            {
                ErrorMessage = "The PINs do not match";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disables the OTP button straight away; it comes back only when the helper calls
        /// OtpTimerElapsed after the interval, which defaults to 20.
        /// </summary>
        protected void BeginOtpButtonDisabledTimer(int timerIntervalInSeconds = 20)
        {
            IsOTPTimerButtonEnabled = false;
            DeviceTimerHelper.StartTimerSafely(timerIntervalInSeconds, OtpTimerElapsed);
        }

        private bool OtpTimerElapsed()
        {
            IsOTPTimerButtonEnabled = true;
            return false;
        }

        /// <summary>
        /// Same pattern as the OTP timer but for the general timer button; the two flag pairs are
        /// independent, so both timers can run at once.
        /// </summary>
        protected void BeginButtonDisabledTimer(int timerIntervalInSeconds = 20)
        {
            IsTimerButtonEnabled = false;
            DeviceTimerHelper.StartTimerSafely(timerIntervalInSeconds, ButtonTimerElapsed);
        }

        private bool ButtonTimerElapsed()
        {
            IsTimerButtonEnabled = true;
            return false;
        }


    }
}
