/*
 * Builds the menu footer from a hidden log-out button and a centred environment label, and passes
 * its three bindable properties on to those two children through change callbacks. Tapping the
 * label pushes the application information view modally.
 */
using System.Windows.Input;
using Syretia.Cerium.Views;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// The foot of the main menu: the environment the app runs in, which opens the application's
    /// information, and the log-out button.
    /// </summary>
    public class MainMenuFooter : SyretiaControl
    {
        /// <summary>
        /// Hidden until a non-null LogoutCommand arrives, so a footer with no command shows only
        /// the environment.
        /// </summary>
        private readonly Button _logoutButton = new Button { IsVisible = false };
        private readonly Label _environmentLabel = new Label { HorizontalOptions = LayoutOptions.Center };

        /// <summary>
        /// Each property defaults to null. Its callback runs only on a change, so a property that
        /// is never set leaves its child as it was constructed.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = CreateBindable<ImageSource>(nameof(IconSource), OnIconSourceChanged);
        public static readonly BindableProperty EnvironmentProperty = CreateBindable<string>(nameof(Environment), OnEnvironmentChanged);
        public static readonly BindableProperty LogoutCommandProperty = CreateBindable<ICommand>(nameof(LogoutCommand), OnLogoutCommandChanged);

        public MainMenuFooter()
        {
            // The environment opens the application's information, with its developer menu.
            _environmentLabel.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => NavigationHelper.PushModalAsync(new ApplicationInformationView())) });
            // The button goes in first, so it sits above the label in the vertical stack.
            Children.Add(_logoutButton);
            Children.Add(_environmentLabel);
        }

        public ImageSource IconSource
        {
            get => (ImageSource)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public string Environment
        {
            get => (string)GetValue(EnvironmentProperty);
            set => SetValue(EnvironmentProperty, value);
        }

        public ICommand LogoutCommand
        {
            get => (ICommand)GetValue(LogoutCommandProperty);
            set => SetValue(LogoutCommandProperty, value);
        }

        /// <summary>
        /// The image does not affect visibility: a button with an icon but no command stays hidden.
        /// </summary>
        private static void OnIconSourceChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuFooter)bindable)._logoutButton.ImageSource = (ImageSource)newValue;

        /// <summary>
        /// A null environment gives the label no text.
        /// </summary>
        private static void OnEnvironmentChanged(BindableObject bindable, object oldValue, object newValue)
            => ((MainMenuFooter)bindable)._environmentLabel.Text = (string)newValue;

        /// <summary>
        /// The button shows only while there is a log-out command to run.
        /// </summary>
        private static void OnLogoutCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var footer = (MainMenuFooter)bindable;
            footer._logoutButton.Command = (ICommand)newValue;
            // Setting the command back to null hides the button again.
            footer._logoutButton.IsVisible = newValue != null;
        }
    }
}
