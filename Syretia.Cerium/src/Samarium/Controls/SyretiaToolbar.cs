/*
 * Lays out a horizontal bar with the ToolbarSize height and the primary colour, starting with the
 * icon button, whose command follows the IconAction bindable property.
 */
using System.Windows.Input;
using Syretia.Samarium.Resourcing;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// The bar at the top of a screen, with the button that opens the main menu.
    /// </summary>
    public class SyretiaToolbar : SyretiaControl
    {
        /// <summary>
        /// Added first in the constructor, so children added by subclasses follow it in the bar.
        /// </summary>
        protected readonly Button IconButton = new Button { Text = "\u2261", HorizontalOptions = LayoutOptions.Start };

        public static readonly BindableProperty IconActionProperty = CreateBindable<ICommand>(nameof(IconAction), OnIconActionChanged);

        public SyretiaToolbar()
        {
            Orientation = StackOrientation.Horizontal;
            // Subclasses may set their own height afterwards, as SyretiaMenubar does.
            HeightRequest = SyretiaResources.Get<double>("ToolbarSize");
            BackgroundColor = SyretiaResources.Get<Color>("SamariumPrimaryColor");
            Children.Add(IconButton);
        }

        public ICommand IconAction
        {
            get => (ICommand)GetValue(IconActionProperty);
            set => SetValue(IconActionProperty, value);
        }

        /// <summary>
        /// A null action leaves the button shown but with no command.
        /// </summary>
        private static void OnIconActionChanged(BindableObject bindable, object oldValue, object newValue)
            => ((SyretiaToolbar)bindable).IconButton.Command = (ICommand)newValue;
    }
}
