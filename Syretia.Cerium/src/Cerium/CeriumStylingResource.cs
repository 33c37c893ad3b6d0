using CalveTor.Nitrogen.Common;
using Xamarin.Forms;

namespace Syretia.Cerium
{
    /// <summary>
    /// The Cerium apps' colours and the named styles their pages use, on top of the framework's
    /// styles. A tenant gives its palette by overriding the colours.
    /// </summary>
    public class CeriumStylingResource : StylingResourceBase
    {
        protected override void AddBaseStyles()
        {
            // The framework's styles come first. ResourceDictionary.Add throws on a duplicate key,
            // so no key here may repeat one of them.
            base.AddBaseStyles();

            // Each style is added under a key, so it applies only to views that name that key.
            Add("DefaultContentPage", typeof(ContentPage), VisualElement.BackgroundColorProperty, ContentPageBackground);
            Add("ApplicationTitle", typeof(Label), Label.TextColorProperty, LabelColor);
            Add("PolicyErrorSubtitleLabel", typeof(Label), Label.TextColorProperty, LabelColor);
            Add("PolicyErrorCallButtonLabel", typeof(Label), Label.TextColorProperty, AccentColor);
            Add("MainHomeMenuItem", typeof(Label), Label.TextColorProperty, LabelColor);
            Add("ArrowLabel", typeof(Label), Label.TextColorProperty, AccentColor);
            Add("SelectedActionItemLabel", typeof(Label), Label.TextColorProperty, ButtonForegroundColor);
            Add("AssistanceConfirmationTitle", typeof(Label), Label.TextColorProperty, ButtonForegroundColor);
            Add("HomeHeaderTitleLabel", typeof(Label), Label.TextColorProperty, ButtonForegroundColor);
            Add("HomeHeaderSubTitleLabel", typeof(Label), Label.TextColorProperty, ButtonForegroundColor);
            Add("HomeCallButtonLabel", typeof(Label), Label.TextColorProperty, AccentColor);
            Add("ProfileWelcomeMessageLabel", typeof(Label), Label.TextColorProperty, LabelColor);
            Add("ActionItemHeaderStackLayout", typeof(StackLayout), VisualElement.BackgroundColorProperty, SecondaryColor);
            Add("AssistanceConfirmationTitleBar", typeof(StackLayout), VisualElement.BackgroundColorProperty, SecondaryColor);
            Add("SecondaryColorStackLayout", typeof(StackLayout), VisualElement.BackgroundColorProperty, SecondaryColor);
            Add("HomeHeaderGrid", typeof(Grid), VisualElement.BackgroundColorProperty, SecondaryColor);
            // Targeting View lets any view take this style. A style whose type does not match the
            // view it is set on throws.
            Add("ToolbarStyle", typeof(View), VisualElement.BackgroundColorProperty, SecondaryColor);
            Add("AccentSeperator", typeof(BoxView), BoxView.ColorProperty, AccentColor);
            Add("AccentColorActivityIndicator", typeof(ActivityIndicator), ActivityIndicator.ColorProperty, AccentColor);
            Add("VehicleListView", typeof(ListView), VisualElement.BackgroundColorProperty, ListViewBackgroundColor);
            Add("RedButton", typeof(Button), VisualElement.BackgroundColorProperty, ComplementaryRed);
            Add("GreenButton", typeof(Button), VisualElement.BackgroundColorProperty, ComplementaryGreen);
            Add("MainHomeReturnHomeButton", typeof(Button), VisualElement.BackgroundColorProperty, ButtonBackgroundColor);
        }

        /// <summary>
        /// targetType must be the view's type or one of its bases.
        /// </summary>
        private void Add(string key, System.Type targetType, BindableProperty property, object value)
        {
            // The value is read when this runs. A tenant's overridden colour therefore applies,
            // but later changes to it do not reach a style already added.
            ResourceDictionary.Add(key, new Style(targetType) { Setters = { new Setter { Property = property, Value = value } } });
        }
    }
}
