using Syretia.Cerium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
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
    }
}
