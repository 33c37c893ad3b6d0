using System;
using Syretia.Cerium.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The member's details, as the binding context gives them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentView
    {
        public Profile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cerium sends the member the policy document; the member is told whether it will.
        /// </summary>
        private async void RequestPolicyDocument(object sender, EventArgs e)
        {
            var response = await Container.Current.Resolve<IUserManagementService>().SendRequestPolicyPdf();
            UserNotificationHelper.ShowAlert("Policy Document", response.IsSuccessful ? "Your policy document is on its way." : response.UiMessage);
        }
    }
}
