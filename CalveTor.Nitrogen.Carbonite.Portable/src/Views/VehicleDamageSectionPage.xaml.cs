/*
 * Modal page for one damage section; whoever creates it sets its binding context.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Views
{
    public partial class VehicleDamageSectionPage : ContentPage
    {
        public VehicleDamageSectionPage()
        {
            InitializeComponent();
        }
    }
}
