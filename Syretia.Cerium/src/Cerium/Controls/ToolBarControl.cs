using Syretia.Cerium.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Cerium.Controls
{
    /// <summary>
    /// The bar at the top of a Cerium page, with the button that opens the master menu.
    /// </summary>
    public class ToolBarControl : ContentView
    {
        public ToolBarControl()
        {
            Content = new Button
            {
                Text = "\u2261",
                HorizontalOptions = LayoutOptions.Start,
                Command = new Command(() => Messaging.Send(new ShowMasterMenuCommand()))
            };
        }
    }
}
