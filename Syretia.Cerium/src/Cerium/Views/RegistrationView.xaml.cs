using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views
{
    /// <summary>
    /// Registration of the member, then the OTP that completes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationView : ContentPage
    {
        public RegistrationView()
        {
            BindingContext = Container.Current.Resolve<RegistrationViewModel>();
            InitializeComponent();
        }

        /// <summary>
        /// Back here leaves the app, as it does on Home: the landing page under this page only
        /// waits for it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            KillApplicationHelper.BroadcastKillApplication(this);
            return true;
        }
    }
}
