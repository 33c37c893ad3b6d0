using System.Windows.Input;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// An entry of the main menu: its icon and text, running the command when tapped.
    /// </summary>
    public class MainMenuItem : SyretiaControl
    {
        public MainMenuItem(ImageSource icon, string text, ICommand command)
        {
            Children.Add(new Button
            {
                ImageSource = icon,
                Text = text,
                Command = command,
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 10)
            });
        }
    }
}
