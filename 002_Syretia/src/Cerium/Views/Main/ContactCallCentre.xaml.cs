using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// Phones the tenant's call centre.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactCallCentre : ContentView
    {
        public ContactCallCentre()
        {
            InitializeComponent();
            _callButton.Command = new Command(() =>
                Device.OpenUri(new Uri("tel:" + CeriumAppBase.TenantConfig.CallCentreNumber.Replace(" ", string.Empty))));
        }
    }
}
