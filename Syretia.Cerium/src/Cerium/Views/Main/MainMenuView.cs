/*
 * Fills the main menu's view model from the signed-in user and the tenant's configuration, then
 * binds the base view's name, details and menu items to it.
 */
using Syretia.Cerium.Contracts;
using Syretia.Samarium.ViewBases;
using Syretia.Samarium.ViewModels;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;

namespace Syretia.Cerium.Views.Main
{
    /// <summary>
    /// The main menu: the member's name and policy number above the tenant's menu entries.
    /// </summary>
    public class MainMenuView : MainMenuViewBase
    {
        public MainMenuView()
        {
            var viewModel = Container.Current.Resolve<MainMenuViewModel>();
            var user = Container.Current.Resolve<IUserManagementService>().GetUser();

            // A null user or name part becomes an empty string in the concatenation, so no user
            // gives " " trimmed to "", and a first name of Ann alone gives "Ann".
            viewModel.UserName = (user?.Firstname + " " + user?.Surname).Trim();
            // Null when there is no user or the user has no policy.
            viewModel.UserDetails = user?.Policy?.PolicyNumber;
            viewModel.MenuItems = CeriumAppBase.TenantConfig.GetMainMenuItems();

            // The three bindings below read their paths from this view model.
            BindingContext = viewModel;
            SetBinding(UserNameProperty, new Binding(nameof(MainMenuViewModel.UserName)));
            SetBinding(UserDetailsProperty, new Binding(nameof(MainMenuViewModel.UserDetails)));
            SetBinding(MenuItemsProperty, new Binding(nameof(MainMenuViewModel.MenuItems)));
        }
    }
}
