using System;
using CalveTor.Nitrogen.Common.Contracts;
using Syretia.Cerium.Contracts.Messages.Commands;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Services;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    /// <summary>
    /// The shell of the Samarium screens: the main menu beside the view shown, home at first. The
    /// menu's navigation messages swap the view shown and open or close the menu. A page of its own
    /// (ChangePageCommand) is shown in the view's place, and a page's toolbar opens the menu.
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
            MessagingService.Subscribe<ChangePageCommand>(this, HandleChangePageCommand);
            MessagingService.Subscribe<ShowMasterMenuCommand>(this, cmd => Device.BeginInvokeOnMainThread(() => IsPresented = true));
        }

        private void HandleChangePageCommand(ChangePageCommand cmd)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var page = (Page)Activator.CreateInstance(cmd.TypeOfPage);
                (page as IPageActions)?.OnNavigatingTo();
                Detail = page;
                IsPresented = false;
            });
        }

        private void HandleMainMenuNavigationMessage(MainMenuNavigationMessage message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (message.TargetView != null)
                {
                    Detail = _detail;
                    _detail.Content = message.TargetView;
                    message.TargetView.Genisis();
                }

                IsPresented = message.ShowMenu;
            });
        }
    }
}
