/*
 * Builds the resource dictionary that the Samarium controls read by key: sizes derived from the
 * screen, the palette's colours under their property names, and styles built from those colours.
 * The constructor adds sizes, then colours, then styles, and then merges another dictionary in.
 * The colour properties are virtual, and several of them return another colour property, so a
 * subclass that overrides one base colour also moves every accent or text colour that still refers
 * to it. Values are copied into entries once, so the dictionary holds the colours as they were at
 * construction.
 */
namespace Syretia.Samarium.Resourcing
{
    using Xamarin.Forms;

    /// <summary>
    /// The sizes, colours and styles the Samarium screens look up. A tenant gives its palette by
    /// overriding the colours; the sizes follow the screen the platform measured.
    /// </summary>
    public class SamariumResourceDictionary : ResourceDictionary
    {
        #region Palette
        /// <summary>
        /// The accent and text colours below refer back to these five base colours unless they are
        /// overridden themselves.
        /// </summary>
        public virtual Color SamariumPrimaryColor => Color.FromHex("1564AB");
        public virtual Color SamariumSecondaryColor => Color.FromHex("E7ECEF");
        public virtual Color SamariumTertiaryColor => Color.FromHex("3DADE2");
        public virtual Color SamariumQuaternaryColor => Color.FromHex("FF8000");
        public virtual Color SamariumQuinaryColor => Color.White;
        /// <summary>
        /// For example, overriding only SamariumTertiaryColor also changes this accent and
        /// SamariumQuaternaryTextColor.
        /// </summary>
        public virtual Color SamariumPrimaryAccentColor => SamariumTertiaryColor;
        public virtual Color SamariumSecondaryAccentColor => SamariumPrimaryColor;
        public virtual Color SamariumTertiaryAccentColor => SamariumSecondaryColor;
        public virtual Color SamariumQuaternaryAccentColor => SamariumQuinaryColor;
        public virtual Color SamariumQuinaryAccentColor => SamariumQuaternaryColor;
        public virtual Color SamariumPrimaryTextColor => Color.White;
        public virtual Color SamariumSecondaryTextColor => SamariumQuaternaryColor;
        public virtual Color SamariumTertiaryTextColor => SamariumPrimaryColor;
        public virtual Color SamariumQuaternaryTextColor => SamariumTertiaryColor;
        public virtual Color SamariumQuinaryTextColor => SamariumSecondaryColor;
        public virtual Color SamariumYesColor => Color.FromHex("44AF69");
        public virtual Color SamariumNoColor => Color.FromHex("C1292E");
        public virtual Color SamariumOkColor => Color.FromHex("1C77C8");
        #endregion

        /// <summary>
        /// The entries are added here, so the palette is read as the subclass's properties give
        /// it at construction. The given dictionary's entries are merged in; with none given, the
        /// application's current resources are, so that the styles the app set up stay available.
        /// </summary>
        public SamariumResourceDictionary(ResourceDictionary dictionaryToMergeWith = null)
        {
            // Colours and styles call the virtual properties, so a subclass's overrides are used
            // here. An override that depends on state set in a subclass constructor body sees that
            // state still unset.
            AddSizes();
            AddColors();
            AddStyles();

            // The dictionary's own keys are found before the merged dictionary's. With no
            // application and no dictionary given, nothing is merged.
            var merged = dictionaryToMergeWith ?? Application.Current?.Resources;
            if (merged != null)
                MergedDictionaries.Add(merged);
        }

        private void AddSizes()
        {
            // Without a UI system instance every screen size is 0. The sizes derived from them are
            // then 0 too, except SyretiaActionListHeight, which is 56.
            var screen = SyretiaUISystem.instance;
            double screenWidth = screen?.screenWidth ?? 0;
            double screenHeight = screen?.screenHeight ?? 0;
            double statusbarHeight = screen?.statusbarHeight ?? 0;

            Add("ScreenWidth", screenWidth);
            Add("ScreenHeight", screenHeight);
            Add("StatusbarHeight", statusbarHeight);
            // The fixed bar height used by SyretiaToolbar.
            Add("ToolbarSize", 56d);
            // For example, a screen 400 wide gives 320.
            Add("EightyPercentWidth", screenWidth * 0.8);
            Add("MapHeight", screenHeight / 2);
            Add("ActionListHeight", screenHeight / 3);
            // The action list's height plus one toolbar height: a screen 840 high gives 280 + 56 =
            // 336.
            Add("SyretiaActionListHeight", screenHeight / 3 + 56d);
            // Milliseconds, kept as uint for the animation that reads it.
            Add("AnimationDuration", 250u);
            // Absolute GridLength values, for grid rows and columns.
            Add("PopupHeaderHeight", new GridLength(50));
            Add("DefaultPadding", new GridLength(10));
        }

        private void AddColors()
        {
            // Keys are the property names, so the toolbar's lookup of "SamariumPrimaryColor" finds
            // this entry.
            Add(nameof(SamariumPrimaryColor), SamariumPrimaryColor);
            Add(nameof(SamariumSecondaryColor), SamariumSecondaryColor);
            Add(nameof(SamariumTertiaryColor), SamariumTertiaryColor);
            Add(nameof(SamariumQuaternaryColor), SamariumQuaternaryColor);
            Add(nameof(SamariumQuinaryColor), SamariumQuinaryColor);
            Add(nameof(SamariumPrimaryAccentColor), SamariumPrimaryAccentColor);
            Add(nameof(SamariumSecondaryAccentColor), SamariumSecondaryAccentColor);
            Add(nameof(SamariumTertiaryAccentColor), SamariumTertiaryAccentColor);
            Add(nameof(SamariumQuaternaryAccentColor), SamariumQuaternaryAccentColor);
            Add(nameof(SamariumQuinaryAccentColor), SamariumQuinaryAccentColor);
            Add(nameof(SamariumPrimaryTextColor), SamariumPrimaryTextColor);
            Add(nameof(SamariumSecondaryTextColor), SamariumSecondaryTextColor);
            Add(nameof(SamariumTertiaryTextColor), SamariumTertiaryTextColor);
            Add(nameof(SamariumQuaternaryTextColor), SamariumQuaternaryTextColor);
            Add(nameof(SamariumQuinaryTextColor), SamariumQuinaryTextColor);
            Add(nameof(SamariumYesColor), SamariumYesColor);
            Add(nameof(SamariumNoColor), SamariumNoColor);
            Add(nameof(SamariumOkColor), SamariumOkColor);
        }

        private void AddStyles()
        {
            // Each style is added under a key, so it applies only where it is referenced by that
            // key.
            Add("MainMenuList", Style<StackLayout>(VisualElement.BackgroundColorProperty, SamariumSecondaryColor));
            Add("PageTitleText", Style<Label>(Label.TextColorProperty, SamariumTertiaryTextColor));
            Add("HeaderText", Style<Label>(Label.TextColorProperty, SamariumPrimaryTextColor));
            Add("HeaderDetailText", Style<Label>(Label.TextColorProperty, SamariumPrimaryTextColor));
            Add("PopupHeaderText", Style<Label>(Label.TextColorProperty, SamariumPrimaryTextColor));
            Add("PopupBodyMainText", Style<Label>(Label.TextColorProperty, SamariumTertiaryTextColor));
            Add("BodyText", Style<Label>(Label.TextColorProperty, SamariumTertiaryTextColor));
            Add("PrimaryDivider", Style<BoxView>(BoxView.ColorProperty, SamariumPrimaryAccentColor));
            Add("SecondaryDivider", Style<BoxView>(BoxView.ColorProperty, SamariumSecondaryAccentColor));
            Add("PopupHeader", Style<BoxView>(BoxView.ColorProperty, SamariumPrimaryColor));
            Add("PopupDivider", Style<BoxView>(BoxView.ColorProperty, SamariumPrimaryAccentColor));
            Add("PopupBody", Style<BoxView>(BoxView.ColorProperty, SamariumQuinaryColor));
            Add("PopupContentDivider", Style<BoxView>(BoxView.ColorProperty, SamariumSecondaryColor));
            // Background images fill their bounds and crop; the profile image and logo fit inside
            // theirs.
            Add("BackgroundImage", Style<Image>(Image.AspectProperty, Aspect.AspectFill));
            Add("ProfileImage", Style<Image>(Image.AspectProperty, Aspect.AspectFit));
            Add("Logo", Style<Image>(Image.AspectProperty, Aspect.AspectFit));
            Add("ButtonBase", Style<Button>(VisualElement.BackgroundColorProperty, SamariumOkColor));
            Add("ButtonYes", YesNoButtonStyle(SamariumYesColor, "Yes"));
            Add("ButtonNo", YesNoButtonStyle(SamariumNoColor, "No"));
        }

        /// <summary>
        /// A style for T with a single setter; callers add further setters to it.
        /// </summary>
        private static Style Style<T>(BindableProperty property, object value)
        {
            return new Style(typeof(T)) { Setters = { new Setter { Property = property, Value = value } } };
        }

        /// <summary>
        /// The popup's Yes and No buttons take their word from their style.
        /// </summary>
        private static Style YesNoButtonStyle(Color color, string text)
        {
            // For example, ButtonNo gets SamariumNoColor as its background and No as its text.
            var style = Style<Button>(VisualElement.BackgroundColorProperty, color);
            style.Setters.Add(new Setter { Property = Button.TextProperty, Value = text });
            return style;
        }
    }
}
