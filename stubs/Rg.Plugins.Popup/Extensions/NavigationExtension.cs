// Stand-in for the INavigation extensions (Rg.Plugins.Popup.Extensions) of the Rg.Plugins.Popup
// package. Popups do not belong to one page's navigation: they go on PopupNavigation's stack.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
