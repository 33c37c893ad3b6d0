using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// Phones the tenant's call centre; shown only where the tenant has one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactCallCentre : ContentView
    {
        public ContactCallCentre()
        {
            InitializeComponent();
            IsVisible = CeriumAppBase.TenantConfig.CallCentreNumber != null;
            _callButton.Command = new Command(() =>
                Device.OpenUri(new Uri("tel:" + CeriumAppBase.TenantConfig.CallCentreNumber.Replace(" ", string.Empty))));
        }
    }
}
