/*
 * Supplies a colour palette and named Xamarin.Forms styles on top of StylingResourceBase. Colour
 * overrides and static colours are defined first. AddBaseStyles then calls the base implementation
 * and adds button, label, layout and image styles to ResourceDictionary under fixed keys, reading
 * those colours as each style is built. The button styles use paired IsEnabled triggers, so
 * disabled and enabled buttons each get their own background and text colours.
 */
using CalveTor.Nitrogen.Common;
using Xamarin.Forms;

namespace CalveTor.Silicon.Common
{
    public class SiliconStylingResourceBase : StylingResourceBase
    {
        /// <summary>
        /// Overrides the base complementary red, green and orange. ComplementaryRed also colours
        /// the RedButton and no-connectivity styles below.
        /// </summary>
        public override Color ComplementaryRed => Color.FromHex("#A71000");

        public override Color ComplementaryGreen => Color.FromHex("#00A864");

        public override Color ComplementaryOrange => Color.FromHex("#F6BA00");

        /// <summary>
        /// These are static rather than overrides, so subclasses cannot replace them and other code
        /// can read them without an instance.
        /// </summary>
        public static Color UserStatusBarStackColor => Color.FromHex("#494E54");

        public static Color RequestCardBorderColor => Color.FromHex("E3E3E3");

        public static Color RequestCardFooterColor => Color.FromHex("F6F6F6");

        /// <summary>
        /// Check boxes take whatever PrimaryColor resolves to, so overriding PrimaryColor changes
        /// them too.
        /// </summary>
        public override Color CheckBoxBackgroundColor => PrimaryColor;

        /// <summary>
        /// Calls the base implementation before adding these keys. Colour values are copied into
        /// each Setter at this moment, so changing a colour property afterwards does not update
        /// styles that are already added.
        /// </summary>
        protected override void AddBaseStyles()
        {
            base.AddBaseStyles();
            // The false trigger applies the disabled colours. The true trigger applies the enabled
            // text colour on a ComplementaryRed background, so the button switches between them
            // whenever IsEnabled changes.
            ResourceDictionary.Add("RedButton", new Style(typeof(Button))
            {
                Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        Property = IsEnabledProperty,
                        Value = false,
                        Setters =
                        {
                            new Setter {Property = BackgroundColorProperty, Value = ButtonDisabledBackgroundColor},
                            new Setter {Property = Button.TextColorProperty, Value = ButtonDisabledForegroundColor}
                        }
                    },
                    new Trigger(typeof(Button))
                    {
                        Property = IsEnabledProperty,
                        Value = true,
                        Setters =
                        {
                            new Setter {Property = Button.TextColorProperty, Value = ButtonForegroundColor},
                            new Setter {Property = BackgroundColorProperty, Value = ComplementaryRed}
                        }
                    }
                }
            });

            // A single setter pads the StackLayout by 10.
            ResourceDictionary.Add("PaddedStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                    {
                        new Setter { Property = PaddingProperty, Value = 10 }
                    }
            });

            // Large bold title text in LabelColor on a transparent background. The font size is
            // resolved once through Device.GetNamedSize when the style is built.
            ResourceDictionary.Add("ApplicationTitle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = LabelColor },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) },
                    new Setter { Property = BackgroundColorProperty, Value = Color.Transparent }
                }
            });

            // Icons are 50 by 50 on iOS and Android and 60 by 60 on Windows Phone, following
            // Device.OnPlatform's argument order.
            ResourceDictionary.Add("MenuIcon", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = Device.OnPlatform(50, 50, 60) },
                    new Setter { Property = WidthRequestProperty, Value = Device.OnPlatform(50, 50, 60) }
                }
            });

            // A red strip 50 high. NoConnectivityLabelStyle below gives its text the button
            // foreground colour on a transparent background.
            ResourceDictionary.Add("NoConnectivityPanelStyle", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = 50 },
                    new Setter { Property = BackgroundColorProperty, Value = ComplementaryRed },
                }
            });

            ResourceDictionary.Add("NoConnectivityLabelStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Label.TextColorProperty, Value = ButtonForegroundColor },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                }
            });


            // Same 50 height as the no-connectivity panel, but in ButtonBackgroundColor instead of
            // red. Its label style mirrors NoConnectivityLabelStyle.
            ResourceDictionary.Add("LoginManagerFeedbackPanelStyle", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = HeightRequestProperty, Value = 50 },
                    new Setter { Property = BackgroundColorProperty, Value = ButtonBackgroundColor }
                }
            });

            ResourceDictionary.Add("LoginManagerFeedbackLabelStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                    new Setter { Property = Label.TextColorProperty, Value = ButtonForegroundColor },
                }
            });


            // Dark status bar from the static UserStatusBarStackColor, with padding 5.
            ResourceDictionary.Add("StatusBarGrid", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = BackgroundColorProperty, Value = UserStatusBarStackColor},
                    new Setter { Property = PaddingProperty, Value = 5}
                }
            });

            // Small bold white text centred both ways, sized from the Label named size.
            ResourceDictionary.Add("StatusBarSmallText", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = Color.White },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = BackgroundColorProperty, Value = Color.Transparent}
                }
            });

            // Inherits its setters from the style keyed TitleLabel through BaseResourceKey and
            // only forces the text to white.
            ResourceDictionary.Add("StatusBarTitle", new Style(typeof(Label))
            {
                BaseResourceKey = "TitleLabel",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.White}
                }
            });

            // Small button text plus the same IsEnabled trigger pair as RedButton, except that the
            // enabled background is ButtonBackgroundColor.
            ResourceDictionary.Add("StatusBarChangeButton", new Style(typeof(Button))
               {
                   Setters =
                   {
                       new Setter{Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button))},
                   },
                   Triggers =
                    {
                        new Trigger(typeof(Button))
                        {
                            Property = IsEnabledProperty,
                            Value = false,
                            Setters =
                            {
                                new Setter { Property = BackgroundColorProperty, Value = ButtonDisabledBackgroundColor },
                                new Setter { Property = Button.TextColorProperty, Value = ButtonDisabledForegroundColor }
                            }
                        },
                        new Trigger(typeof(Button))
                        {
                            Property = IsEnabledProperty,
                            Value = true,
                            Setters =
                            {
                                new Setter { Property = Button.TextColorProperty, Value = ButtonForegroundColor },
                                new Setter { Property = BackgroundColorProperty, Value = ButtonBackgroundColor }
                            }
                        }
                    }
               });
        }
    }
}
