/*
 * Declares the app's theme for Xamarin.Forms: one resource dictionary, named colours for
 * complementary tones, inputs, buttons, labels, layouts, lists and the choices popup, and a
 * default page padding.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Contracts
{
    public interface IStylingResourceService
    {
        /// <summary>
        /// Returns the styling resources as a single Xamarin.Forms dictionary, apart from the
        /// individual colour properties.
        /// </summary>
        ResourceDictionary GetResourceDictionary();

        Color ComplementaryRed { get; }


        Color ComplementaryGrey { get; }


        Color ComplementaryGreen { get; }


        Color ComplementaryOrange { get; }


        Color PrimaryColor { get; }


        Color SecondaryColor { get; }


        Color AccentColor { get; }


        Color FourthColor { get; }


        Color InputBackgroundColor { get; }

        Color InputForegroundColor { get; }

        /// <summary>
        /// Text colour for an input in an error state, in place of InputForegroundColor.
        /// </summary>
        Color InputForegroundErrorColor { get; }


        Color ButtonForegroundColor { get; }


        Color ButtonBackgroundColor { get; }

        Color LabelColor { get; }

        Color LabelSecondaryColor { get; }

        Color ListItemBackgroundColor { get; }

        Color TabBackgroundColor { get; }

        Color ContentPageBackground { get; }

        /// <summary>
        /// Disabled button background; ButtonBackgroundColor covers the enabled state.
        /// </summary>
        Color ButtonDisabledBackgroundColor { get; }


        Color ButtonDisabledForegroundColor { get; }


        Color ActionButtonBackgroundColor { get; }

        Color EditorBackgroundColor { get; }

        Color EditorForegroundColor { get; }

        Color LabelBackgroundColor { get; }

        Color ActionButtonForegroundColor { get; }

        Color StacklayoutBackgroundColor { get; }

        Color GridBackgroundColor { get; }

        Color ScrollViewBackgroundColor { get; }

        Color CheckBoxBackgroundColor { get; }

        Color ChoicesControlBackgroundColor { get; }

        Color ListViewBackgroundColor { get; }

        /// <summary>
        /// Header colours for the popup of the list-view choices control.
        /// </summary>
        Color ListViewChoicesControlPopupHeaderBackgroundColor { get; }

        Color ListViewChoicesControlPopupHeaderForegroundColor { get; }

        Color ListViewChoicesControlPopupHeaderAccentColor { get; }

        /// <summary>
        /// A method rather than a property, so each call can compute the padding.
        /// </summary>
        Thickness GetDefaultPagePadding();
    }
}
