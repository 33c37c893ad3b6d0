/*
 * The constructor picks the step to show from the stored user's registration state. `Register`
 * sends the details and, on success, switches to OTP entry. `SubmitOtp` sends the entered OTP with
 * the stored user's profile id. Both mark the view busy around their service call. Both clear
 * `Message` on success and set it to the response's `UiMessage` on failure.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Syretia.Cerium.Common;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// Registration: the member's details go to Cerium, which sends an OTP to the mobile number;
    /// the OTP entered here completes the registration.
    /// </summary>
    public class RegistrationViewModel : CeriumViewModelBase
    {
        private readonly IUserManagementService _userManagementService;
        private string _firstname;
        private string _surname;
        private string _mobileNumber;
        private string _identificationNumber;
        private string _otp;
        private string _message;
        private bool _isAwaitingOtp;

        public RegistrationViewModel()
        {
            _userManagementService = Container.Current.Resolve<IUserManagementService>();
            // A missing user, or any other state, starts the member on the details form.
            IsAwaitingOtp = _userManagementService.GetUser()?.RegistrationState == RegistrationState.AwaitingOtpVerfication;

            // The commands are created once, so every binding sees the same command instance.
            RegisterCommand = new RelayCommand(async () => await Register().ConfigureAwait(false));
            SubmitOtpCommand = new RelayCommand(async () => await SubmitOtp().ConfigureAwait(false));
        }

        public string Firstname { get => _firstname; set { _firstname = value; RaisePropertyChanged(nameof(Firstname)); } }

        public string Surname { get => _surname; set { _surname = value; RaisePropertyChanged(nameof(Surname)); } }

        public string MobileNumber { get => _mobileNumber; set { _mobileNumber = value; RaisePropertyChanged(nameof(MobileNumber)); } }

        public string IdentificationNumber { get => _identificationNumber; set { _identificationNumber = value; RaisePropertyChanged(nameof(IdentificationNumber)); } }

        public string Otp { get => _otp; set { _otp = value; RaisePropertyChanged(nameof(Otp)); } }

        /// <summary>
        /// Why the last step failed.
        /// </summary>
        public string Message { get => _message; set { _message = value; RaisePropertyChanged(nameof(Message)); } }

        public bool IsAwaitingOtp
        {
            get => _isAwaitingOtp;
            set
            {
                _isAwaitingOtp = value;
                RaisePropertyChanged(nameof(IsAwaitingOtp));
                // `IsEnteringDetails` is derived from this flag, so it is raised too and both
                // forms swap together.
                RaisePropertyChanged(nameof(IsEnteringDetails));
            }
        }

        public bool IsEnteringDetails => !IsAwaitingOtp;

        public RelayCommand RegisterCommand { get; }

        public RelayCommand SubmitOtpCommand { get; }

        private async Task Register()
        {
            IsBusy = true;
            var response = await _userManagementService.RegistrationUser(Firstname, Surname, MobileNumber, IdentificationNumber).ConfigureAwait(false);
            IsBusy = false;

            // Example: a failed call shows its `UiMessage`, and a later success clears it.
            Message = response.IsSuccessful ? null : response.UiMessage;
            // On failure the details form stays, with its fields as entered.
            IsAwaitingOtp = response.IsSuccessful;
        }

        /// <summary>
        /// Once the OTP is accepted the policy is read, and the landing gate takes the member on.
        /// </summary>
        private async Task SubmitOtp()
        {
            IsBusy = true;
            // The profile id comes from the stored user, not from this form's fields.
            var user = _userManagementService.GetUser();
            var response = await _userManagementService.SubmitOtp(user.ProfileId, Otp).ConfigureAwait(false);
            IsBusy = false;

            // `IsAwaitingOtp` is not changed here, so after a rejected OTP the OTP form stays open
            // with the message.
            Message = response.IsSuccessful ? null : response.UiMessage;
        }
    }
}
