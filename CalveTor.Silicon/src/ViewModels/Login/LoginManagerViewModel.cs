/*
 * Drives the login screen's two message panels: a no-connectivity notice and a feedback notice,
 * each shown exactly when its text is not blank. SetFeedbackMessage marks an action as in
 * progress. ToggleConnectivityPanel reads the connectivity service to show or clear the notice.
 * Once the connection is back, it replaces the feedback with a retry prompt while that mark is
 * still set.
 */
using GalaSoft.MvvmLight.Command;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using System;

namespace CalveTor.Silicon.ViewModels.Login
{
    public class LoginManagerViewModel : LoginViewModelBase
    {
        private readonly IConnectivityService _connectivityService;
        /// <summary>
        /// Set by any non-blank SetFeedbackMessage and cleared only by ClearFeedbackMessage(true);
        /// while it is set, a return of connectivity swaps the feedback for a retry prompt.
        /// </summary>
        private bool _isBusyWithActionWhenNetworkConnectivityChanges;
        private string _noConnectivityMessage;
        private bool _isNoConnectivitySectionVisible;
        private bool _isFeedbackSectionVisible;
        private string _feedbackMessage;


        public LoginManagerViewModel()
        {
            _connectivityService = Container.Current.Resolve<IConnectivityService>();
        }

        public String NoConnectivityMessage
        {
            get { return _noConnectivityMessage; }
            set
            {
                _noConnectivityMessage = value;
                RaisePropertyChanged(() => NoConnectivityMessage);
                // Visibility follows the text, so assigning String.Empty or null is how the panel
                // is hidden.
                IsNoConnectivitySectionVisible = !String.IsNullOrWhiteSpace(_noConnectivityMessage);
            }
        }

        public bool IsNoConnectivitySectionVisible
        {
            get { return _isNoConnectivitySectionVisible; }
            set
            {
                _isNoConnectivitySectionVisible = value;
                RaisePropertyChanged(() => IsNoConnectivitySectionVisible);
            }
        }

        public bool IsFeedbackSectionVisible
        {
            get { return _isFeedbackSectionVisible; }
            set
            {
                _isFeedbackSectionVisible = value;
                RaisePropertyChanged(() => IsFeedbackSectionVisible);
            }
        }

        public String FeedbackMessage
        {
            get { return _feedbackMessage; }
            set
            {
                _feedbackMessage = value;
                RaisePropertyChanged(() => FeedbackMessage);
                IsFeedbackSectionVisible = !String.IsNullOrWhiteSpace(_feedbackMessage);
            }
        }

        public void SetFeedbackMessage(String message)
        {
            FeedbackMessage = message;
            if (!String.IsNullOrWhiteSpace(message))
            {
                // Assigning FeedbackMessage directly does not set this flag; only this method
                // does, and a blank message leaves the flag as it was.
                _isBusyWithActionWhenNetworkConnectivityChanges = true;
            }
        }

        public void ClearFeedbackMessage(Boolean clearBusyAction = false)
        {
            // With the default argument the flag stays set, so a later reconnection can still
            // bring back the retry prompt.
            FeedbackMessage = null;
            if (clearBusyAction)
            {
                _isBusyWithActionWhenNetworkConnectivityChanges = false;
            }
        }

        public void ToggleConnectivityPanel()
        {
            if (!_connectivityService.IsConnected)
            {
                NoConnectivityMessage = "No network connectivity";
            }
            else
            {
                NoConnectivityMessage = String.Empty;
                // Example: SetFeedbackMessage("Signing in") sets the flag, the network drops and
                // the notice appears, then on reconnection the notice clears and the feedback
                // becomes the retry text.
                if (_isBusyWithActionWhenNetworkConnectivityChanges)
                {
                    FeedbackMessage = "Previous attempt unsuccessful. Please try again.";
                }

            }
        }
    }
}
