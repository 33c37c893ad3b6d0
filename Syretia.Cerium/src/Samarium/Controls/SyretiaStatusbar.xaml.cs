/*
 * Builds an image control from compiled XAML, then shows the statusbar background and applies a
 * vertical shadow effect.
 */
using Syretia.Samarium.CustomEffects;
using Syretia.Samarium.Resourcing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyretiaStatusbar : Image
    {
        public SyretiaStatusbar()
        {
            InitializeComponent();

            // Set after InitializeComponent, so it overrides any Source the XAML assigns.
            Source = SyretiaResources.Imaging.Statusbarbackground;

            this.ApplyEffect<Shadow>(EffectFlow.Vertical);
        }
    }
}
