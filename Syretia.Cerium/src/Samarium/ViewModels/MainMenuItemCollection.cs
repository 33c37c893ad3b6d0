using System.Collections.Generic;
using Syretia.Cerium;
using Syretia.Samarium.Controls;
using Syretia.Samarium.Messaging.Messages;
using Syretia.Samarium.Services;
using Syretia.Samarium.ViewBases;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// The entries of the main menu, in the order they are added.
    /// </summary>
    public class MainMenuItemCollection : List<MainMenuItem>
    {
        /// <summary>
        /// An entry that shows the tenant's view of the type and closes the menu.
        /// </summary>
        public void Add<TView>(ImageSource icon, string text) where TView : SyretiaViewBase, new()
        {
            Add(new MainMenuItem(icon, text, new Command(() =>
                MessagingService.Send(new MainMenuNavigationMessage((SyretiaViewBase)CeriumAppBase.TenantConfig.GetView<TView>(), false)))));
        }

        /// <summary>
        /// An entry that asks for confirmation and then runs the prompt's action.
        /// </summary>
        public void Add(ImageSource icon, string text, ActionPrompt prompt)
        {
            Add(new MainMenuItem(icon, text, UIService.GetPromptedCommand(prompt)));
        }
    }
}
