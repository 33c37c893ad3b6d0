// Stand-in for Rg.Plugins.Popup.Pages.PopupPage of the Rg.Plugins.Popup package: a page shown over
// the current one. PopupNavigation shows it as a modal page of the application. A tap on the dimmed
// background is SendBackgroundClickedAsync; it closes the popup unless OnBackgroundClicked says no.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(ScaleAnimation), typeof(PopupPage), null);

        public ScaleAnimation Animation
        {
            get => (ScaleAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// What the platform does on a tap outside the popup's content: asks OnBackgroundClicked,
        /// and when it returns true takes this popup off the popup stack. Returns whether it was
        /// closed.
        /// </summary>
        public async Task<bool> SendBackgroundClickedAsync()
        {
            if (!OnBackgroundClicked())
                return false;
            return await PopupNavigation.Instance.RemoveAsync(this, true).ConfigureAwait(false);
        }

        /// <summary>Return false to keep the popup open when its background is tapped.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}
