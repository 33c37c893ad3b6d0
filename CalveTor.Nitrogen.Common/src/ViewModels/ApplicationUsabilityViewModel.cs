/*
 * Backs a screen that is shown while the app checks whether it can be used, and then shows why it
 * cannot. RefreshUi reads the current reason from the usability service resolved through Container
 * and updates the busy flag. It then raises change notifications for every bound property so that
 * the view rereads them. Title and message come from ApplicationUsabilityHelper for that reason.
 * The visibility of the update and retry actions is read live from ApplicationInformation, and
 * both commands delegate to ApplicationUsabilityHelper methods.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.ViewModels
{
    public class ApplicationUsabilityViewModel : NitrogenViewModelBase
    {
        /// <summary>
        /// Null until RefreshUi finds a reason; while it is null, Title and InfoMessage return
        /// empty strings.
        /// </summary>
        private ApplicationUnusableReason? _reason;
        private RelayCommand _updateAppVersionCommand;
        private RelayCommand _recheckAppVersionCommand;
        
        private bool _isBusyTesting;
        public ApplicationUsabilityViewModel()
        {
            // Starts busy, so the view shows the checking state until RefreshUi is first called.
            _isBusyTesting = true;
        }

        public void RefreshUi()
        {
            var usabilityService = Container.Current.Resolve<IApplicationUsabilityService>();
            _reason = usabilityService.ApplicationUnusableReason;
            // Busy exactly while no reason is known: a null reason keeps ApplicationUnusable false
            // and IsBusyTestingApplicationUsability true.
            _isBusyTesting = !_reason.HasValue;

            // These properties are computed on read and store nothing, so the view only picks up
            // new values when these notifications are raised.
            RaisePropertyChanged<bool>(() => ApplicationUnusable);
            RaisePropertyChanged<bool>(() => IsBusyTestingApplicationUsability);
            RaisePropertyChanged<string>(() => Title);
            RaisePropertyChanged<string>(() => InfoMessage);

            RaisePropertyChanged<string>(() => ConfirmingAppVersion);
            RaisePropertyChanged<bool>(() => IsUpdateApplicationVersionVisible);
            RaisePropertyChanged<bool>(() => IsRetryVersionCheckVisible);
            RaisePropertyChanged<RelayCommand>(() => UpdateAppVersionCommand);
            RaisePropertyChanged<RelayCommand>(() => RecheckAppVersionCommand);
        }

        public bool ApplicationUnusable
        {
            // The inverse of the busy flag, so it becomes true as soon as any reason is set.
            get {  return !_isBusyTesting; }
        }

        public bool IsBusyTestingApplicationUsability
        {
            get { return _isBusyTesting; }
        }

        public bool IsUpdateApplicationVersionVisible
        {
            get { return ApplicationInformation.Current.ApplicationState.CanApplicationVersionBeUpdated; }
        }

        public bool IsRetryVersionCheckVisible
        {
            // Retry is offered when no version data exists yet or the existing data has expired.
            get { return ApplicationInformation.Current.ApplicationState.VersionData == null || ApplicationInformation.Current.ApplicationState.VersionData.IsExpired; }
        }

        public string Title
        {
            get
            {
                if (!_reason.HasValue)
                {
                    return string.Empty;
                }
                return ApplicationUsabilityHelper.GetDefaultReasonTitle(_reason.Value);
            }
        }

        public string InfoMessage
        {
            get
            {
                if (!_reason.HasValue)
                {
                    return string.Empty;
                }
                return ApplicationUsabilityHelper.GetDefaultReasonInformationMessage(_reason.Value);
            }
        }

        public ImageSource WarningImage
        {
            get { return AssetResourceHelper.GetImageSource("application_usability_warning.png"); }
        }
        
        /// <summary>
        /// Built on each read, so it reflects the application version current at the time of the
        /// notification.
        /// </summary>
        public string ConfirmingAppVersion { get { return "Confirming application version [v " + ApplicationInformation.Current.ApplicationVersion + "] ...."; } }
        

        public RelayCommand UpdateAppVersionCommand
        {
            // Created on first access and reused after that; it has no CanExecute check, so it is
            // always enabled.
            get { return _updateAppVersionCommand ?? (_updateAppVersionCommand = new RelayCommand(ApplicationUsabilityHelper.SendOpenStoreFrontCommand)); }
        }

        public RelayCommand RecheckAppVersionCommand
        {
            get { return _recheckAppVersionCommand ?? (_recheckAppVersionCommand = new RelayCommand(ApplicationUsabilityHelper.SendCheckApplicationUsabilityCommand)); }
        }

    }
}
