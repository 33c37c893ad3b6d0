/*
 * Shows a menu page bound to a MenuViewModel taken from the shared container, and clears the menu
 * list's selection whenever a MasterViewMenuItemSelectedEvent is published. The constructor sets
 * up the binding and then the subscription.
 */
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Silicon.Common.Contracts.Messages;
using CalveTor.Silicon.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalveTor.Silicon.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentPage
    {
        public MenuView()
        {
            InitializeComponent();

            var viewModel = Container.Current.Resolve<MenuViewModel>();
            BindingContext = viewModel;

            SubscribeToMessages();
        }

        private void SubscribeToMessages()
        {
            // Removing this page's subscription before adding it keeps repeated calls from
            // stacking handlers.
            UnsubscribeFromMessages();

            Messaging.Subscribe<MasterViewMenuItemSelectedEvent>(this, HandleMasterViewMenuItemSelected);
        }

        private void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<MasterViewMenuItemSelectedEvent>(this);
        }

        private void HandleMasterViewMenuItemSelected(MasterViewMenuItemSelectedEvent evt)
        {
            // Nulling the selection leaves no menu row highlighted after a choice is made.
            menuItems.SelectedItem = null;
        }
    }
}
