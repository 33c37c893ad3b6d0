using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Services;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    /// <summary>
    /// The shell of the Samarium screens: the main menu beside the view shown, home at first. The
    /// menu's navigation messages swap the view shown and open or close the menu.
    /// </summary>
    public class MasterPageBase : MasterDetailPage
    {
        private readonly ContentPage _detail;

        public MasterPageBase(MainMenuViewBase menu, HomeViewBase home)
        {
            Master = new ContentPage { Title = "Menu", Content = menu };
            _detail = new ContentPage { Content = home };
            Detail = _detail;
            home.Genisis();

            MessagingService.Subscribe<MainMenuNavigationMessage>(this, HandleMainMenuNavigationMessage);
        }

        private void HandleMainMenuNavigationMessage(MainMenuNavigationMessage message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (message.TargetView != null)
                {
                    _detail.Content = message.TargetView;
                    message.TargetView.Genisis();
                }

                IsPresented = message.ShowMenu;
            });
        }
    }
}
