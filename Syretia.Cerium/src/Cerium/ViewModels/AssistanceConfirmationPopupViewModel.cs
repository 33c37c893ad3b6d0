/*
 * `SetData` has to run before the popup is used. It stores the request, vehicle and location, sets
 * the schedule to the current moment and resets the view flags. It also raises change
 * notifications for the display properties computed from those fields. Submitting hides the button
 * and shows the busy state while the case is created. Success closes every popup; failure shows
 * the error view, whose Try Again runs the same submit with the same stored data. Cancel closes
 * every popup without sending anything.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Services;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The confirmation of an assistance request: what, for which vehicle, where and (for a
    /// driver) when. Yes sends it to Cerium; when Cerium cannot be reached it can be tried again.
    /// </summary>
    public class AssistanceConfirmationPopupViewModel : CeriumViewModelBase
    {
        /// <summary>
        /// Resolved from the container once, when the view model is built.
        /// </summary>
        private readonly IRequestManagementService _requestManagementService;
        private RequestAssistanceActionItem _requestActionItem;
        private Vehicle _selectedVehicle;
        private AddressLocation _selectedLocation;
        private bool _isButtonVisible;
        private bool _isBusyCreatingCase;
        private bool _isServerErrorViewVisible;
        /// <summary>
        /// The date and the time are kept apart for their pickers and are joined only when the
        /// request is submitted.
        /// </summary>
        private DateTime _scheduledDate;
        private TimeSpan _scheduledTime;

        public AssistanceConfirmationPopupViewModel()
        {
            _requestManagementService = Container.Current.Resolve<IRequestManagementService>();
        }

        public void SetData(RequestAssistanceActionItem requestActionItem, Vehicle selectedVehicle, AddressLocation selectedLocation)
        {
            _requestActionItem = requestActionItem;
            _selectedVehicle = selectedVehicle;
            _selectedLocation = selectedLocation;

            // Example: called at 14:30 today, this gives today's date and a time of 14:30, plus
            // seconds.
            ScheduledDate = DateTime.Now.Date;
            ScheduledTime = DateTime.Now.TimeOfDay;
            IsButtonVisible = true;
            IsBusyCreatingCase = false;
            IsServerErrorViewVisible = false;

            // These properties only read fields and have no setters, so the view learns of the new
            // data only through these calls.
            RaisePropertyChanged(nameof(ServiceTypeDisplay));
            RaisePropertyChanged(nameof(VehicleDisplay));
            RaisePropertyChanged(nameof(HasVehicleSelection));
            RaisePropertyChanged(nameof(AddressDisplay));
            RaisePropertyChanged(nameof(ShouldSchedule));
        }

        public ImageSource LogoImage => AssetResourceHelper.GetImageSource("LogoImage.png");

        public ImageSource ExclamationMark => AssetResourceHelper.GetImageSource("ExclamationMark.png");

        /// <summary>
        /// Falls back to the item's own description when no service has been chosen.
        /// </summary>
        public string ServiceTypeDisplay => _requestActionItem?.SelectedService?.DisplayName ?? _requestActionItem?.Description;

        public string VehicleDisplay => _selectedVehicle?.LicensePlateNumberWithDescription;

        public bool HasVehicleSelection => _selectedVehicle != null;

        public string AddressDisplay => _selectedLocation?.Address;

        /// <summary>
        /// A driver is booked for a date and time; other help is sent now.
        /// </summary>
        public bool ShouldSchedule => _requestActionItem?.ServiceType == ServiceType.DriveAssist;

        public DateTime ScheduledDate { get => _scheduledDate; set { _scheduledDate = value; RaisePropertyChanged(nameof(ScheduledDate)); } }

        public TimeSpan ScheduledTime { get => _scheduledTime; set { _scheduledTime = value; RaisePropertyChanged(nameof(ScheduledTime)); } }

        public bool IsButtonVisible { get => _isButtonVisible; set { _isButtonVisible = value; RaisePropertyChanged(nameof(IsButtonVisible)); } }

        public bool IsBusyCreatingCase { get => _isBusyCreatingCase; set { _isBusyCreatingCase = value; RaisePropertyChanged(nameof(IsBusyCreatingCase)); } }

        public string BusyCreatingCaseState => IsBusyDescription;

        public bool IsServerErrorViewVisible { get => _isServerErrorViewVisible; set { _isServerErrorViewVisible = value; RaisePropertyChanged(nameof(IsServerErrorViewVisible)); } }

        public RelayCommand SubmitRequestCommand => new RelayCommand(async () => await SubmitRequest().ConfigureAwait(false));

        /// <summary>
        /// Retrying sends the same stored request, vehicle and location again, with the date and
        /// time as they stand now.
        /// </summary>
        public RelayCommand TryAgainCommand => SubmitRequestCommand;

        public RelayCommand CancelRequestCommand => new RelayCommand(async () => await PopupNavigation.Instance.PopAllAsync().ConfigureAwait(false));

        private async Task SubmitRequest()
        {
            // Hiding the button while the call runs keeps the member from sending a second
            // request.
            IsButtonVisible = false;
            IsServerErrorViewVisible = false;
            IsBusyCreatingCase = true;

            // Example: the date at midnight plus a time of 09:15 gives that day at 09:15. For help
            // other than a driver the value stays null, meaning send now.
            var scheduledDate = ShouldSchedule ? ScheduledDate.Date + ScheduledTime : (DateTime?)null;
            // Needs `SelectedService` to be set on the item. The vehicle key is null when no
            // vehicle was chosen.
            var response = await _requestManagementService.CreateRequestAssistance(_requestActionItem,
                _requestActionItem.SelectedService.ServiceDefinitionId, _selectedVehicle?.Key, _selectedLocation, scheduledDate).ConfigureAwait(false);

            // The busy state is cleared on both outcomes.
            IsBusyCreatingCase = false;

            if (response.IsSuccessful)
            {
                // Closes this popup together with any others on the popup stack.
                await PopupNavigation.Instance.PopAllAsync().ConfigureAwait(false);
                return;
            }

            // The submit button stays hidden, so the error view's Try Again is the only way to
            // send again.
            IsServerErrorViewVisible = true;
        }
    }
}
