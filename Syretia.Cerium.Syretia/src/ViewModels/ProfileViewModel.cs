using System.Collections.Generic;
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Syretia.ViewModels
{
    /// <summary>
    /// The member's profile: a welcome, the policy number and the vehicles on the policy, read
    /// afresh from the stored user on each Refresh.
    /// </summary>
    public class ProfileViewModel : CeriumViewModelBase
    {
        private string _welcomeMessage;
        private string _policyNumber;
        private List<Vehicle> _vehicles;

        public bool ShouldShowToolbar => true;

        public ImageSource MediumLogoImage => AssetResourceHelper.GetImageSource("MediumLogoImage.png");

        public string WelcomeMessage { get => _welcomeMessage; set { _welcomeMessage = value; RaisePropertyChanged(nameof(WelcomeMessage)); } }

        public string PolicyNumber { get => _policyNumber; set { _policyNumber = value; RaisePropertyChanged(nameof(PolicyNumber)); } }

        public List<Vehicle> Vehicles { get => _vehicles; set { _vehicles = value; RaisePropertyChanged(nameof(Vehicles)); } }

        public void Refresh()
        {
            // The stored user is read again on each Refresh, so the profile shows its latest
            // state.
            var user = Container.Current.Resolve<IUserManagementService>().GetUser();

            // With no user stored, the message reads "Welcome ", and the policy number and
            // vehicles are null.
            WelcomeMessage = $"Welcome {user?.Firstname}";
            PolicyNumber = user?.Policy?.PolicyNumber;
            Vehicles = user?.Policy?.Vehicles;
        }
    }
}
