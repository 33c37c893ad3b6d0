/*
 * Builds a Xamarin.Forms ResourceDictionary of implicit and keyed styles from a palette of
 * overridable colour properties. The base colours (PrimaryColor, SecondaryColor, AccentColor,
 * FourthColor and the complementary ones) feed derived properties. Those derived properties are
 * read when GetResourceDictionary runs AddBaseStyles and then AddCarbonStyles into a fresh
 * dictionary held in the ResourceDictionary field. Device.RuntimePlatform checks choose paddings
 * and some sizes. RemoveStyles works on that same field, so GetResourceDictionary must run before
 * it.
 */
using CalveTor.Nitrogen.Common.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// A subclass restyles the app by overriding the base colours. Each derived property reads them
    /// at call time, so overriding SecondaryColor also changes ButtonBackgroundColor,
    /// ActionButtonBackgroundColor, CheckBoxBackgroundColor and the popup header colours. Values
    /// are copied into setters when the dictionary is built, so a palette change shows only after
    /// GetResourceDictionary is called again.
    /// </summary>
    public abstract class StylingResourceBase : IStylingResourceService
    {
        /// <summary>
        /// The properties that the styles of a subclass set, under their short names.
        /// </summary>
        protected static readonly BindableProperty IsEnabledProperty = VisualElement.IsEnabledProperty;
        protected static readonly BindableProperty BackgroundColorProperty = VisualElement.BackgroundColorProperty;
        protected static readonly BindableProperty HeightRequestProperty = VisualElement.HeightRequestProperty;
        protected static readonly BindableProperty WidthRequestProperty = VisualElement.WidthRequestProperty;
        /// <summary>
        /// This one belongs to Layout, not VisualElement, so a setter using it suits only styles
        /// whose target type derives from Layout.
        /// </summary>
        protected static readonly BindableProperty PaddingProperty = Layout.PaddingProperty;

        /// <summary>
        /// Accent colour that stands out, used as complementary red.
        /// </summary>
        public virtual Color ComplementaryRed { get { return Color.FromHex("#A71000"); } }

        public virtual Color ComplementaryGrey { get { return Color.FromHex("#C6C6C6"); } }

        public virtual Color ComplementaryGreen { get { return Color.FromHex("#00A864"); } }

        public virtual Color ComplementaryOrange { get { return Color.FromHex("#F6BA00"); } }
        
        public virtual Color PrimaryColor { get { return Color.FromHex("#F6F3F0"); } }

        public virtual Color SecondaryColor { get { return Color.FromHex("#00AF60"); } }

        public virtual Color AccentColor { get { return Color.FromHex("#43413E"); } }
        
        public virtual Color FourthColor { get { return Color.FromHex("#4CC48D"); } }
                
        /// <summary>
        /// Default Entry background color.
        /// </summary>
        public virtual Color InputBackgroundColor 
        { 
            get 
            { 
                // The result comes from GetValueForPlatform, whose every branch returns
                // AccentColor, so iOS, Android and any other platform all get the same colour.
                return this.GetValueForPlatform();
            }
        }

        private Color GetValueForPlatform()
        {
            Color accentColor = this.AccentColor;
            Color primaryColor = this.PrimaryColor;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return accentColor;

                case Device.Android:
                    return accentColor;

                default:
                    return accentColor;
            }
        }

        /// <summary>
        /// Default Entry text color.
        /// </summary>
        public virtual Color InputForegroundColor { get { return FourthColor; } }
        
        /// <summary>
        /// Not virtual, unlike its neighbours, so a subclass cannot replace this error colour by
        /// overriding.
        /// </summary>
        public Color InputForegroundErrorColor { get { return Color.FromHex("#FF0000"); } }

        public virtual Color EditorBackgroundColor { get { return InputBackgroundColor; } }

        public virtual Color EditorForegroundColor { get { return InputForegroundColor; } }
        
        public virtual Color ButtonForegroundColor { get { return PrimaryColor; } }
        
        /// <summary>
        /// AddLuminosity shifts FourthColor's HSL luminosity up by 0.2 from its current value, so
        /// disabled text is a lighter shade of the normal input text colour.
        /// </summary>
        public virtual Color ButtonDisabledForegroundColor { get { return this.FourthColor.AddLuminosity(0.2); } }

        /// <summary>
        /// Not virtual; GetButtonPaddingValueForPlatform gives 5 on every side on iOS and 0 on
        /// Android and all other platforms.
        /// </summary>
        public Thickness ButtonPadding 
        {
            get 
            { 
                return GetButtonPaddingValueForPlatform();
            } 
        }

        private Thickness GetButtonPaddingValueForPlatform()
        {
            var accentColor = this.AccentColor;
            var primaryColor = this.PrimaryColor;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return new Thickness(5);

                case Device.Android:
                    return new Thickness(0);

                default:
                    return new Thickness(0);
            }
        }

        public virtual Color LabelColor { get { return AccentColor; } }

        public virtual Color LabelBackgroundColor { get { return PrimaryColor; } }

        public virtual Color LabelSecondaryColor { get { return SecondaryColor; } }

        /// <summary>
        /// Keeps SecondaryColor's red, green and blue channels and sets alpha to 0.5, giving a
        /// half-transparent tint of it.
        /// </summary>
        public virtual Color ListItemBackgroundColor { get { return new Color(this.SecondaryColor.R, this.SecondaryColor.G, this.SecondaryColor.B, 0.5); } }

        public virtual Color TabBackgroundColor { get { return PrimaryColor; } }

        public virtual Color ContentPageBackground { get { return PrimaryColor; } }
        
        /// <summary>
        /// WithLuminosity sets luminosity to an absolute 0.2 rather than shifting it, so the
        /// disabled background keeps SecondaryColor's hue and saturation but has the same low
        /// lightness whatever SecondaryColor's own.
        /// </summary>
        public virtual Color ButtonDisabledBackgroundColor { get { return this.SecondaryColor.WithLuminosity(0.2); } }
        
        public virtual Color ActionButtonBackgroundColor { get { return SecondaryColor; } }

        public virtual Color ActionButtonForegroundColor { get { return ButtonForegroundColor; } }

        public virtual Color ButtonBackgroundColor { get { return SecondaryColor; } }

        public virtual Color StacklayoutBackgroundColor { get { return PrimaryColor; } }

        public virtual Color GridBackgroundColor { get { return PrimaryColor; } }

        public virtual Color ScrollViewBackgroundColor { get { return PrimaryColor; } }

        public virtual Color CheckBoxBackgroundColor { get { return SecondaryColor; } }

        public virtual Color ChoicesControlBackgroundColor { get { return SecondaryColor; } }

        public virtual Color ListViewBackgroundColor { get { return Color.White; } }

        /// <summary>
        /// A luminosity shift of -0.1 makes the popup header a darker shade of SecondaryColor.
        /// </summary>
        public virtual Color ListViewChoicesControlPopupHeaderBackgroundColor { get { return SecondaryColor.AddLuminosity(-0.1); } }

        public virtual Color ListViewChoicesControlPopupHeaderForegroundColor { get { return Color.White; } }

        /// <summary>
        /// A shift of +0.05 makes the header accent a slightly lighter shade of SecondaryColor.
        /// </summary>
        public virtual Color ListViewChoicesControlPopupHeaderAccentColor { get { return SecondaryColor.AddLuminosity(0.05); } }

        /// <summary>
        /// Returns the default Content Page padding for the current platform.
        /// </summary>
        public virtual Thickness GetDefaultPagePadding()
        {
            return this.GetPagePaddingValueForPlatform();
        }

        private Thickness GetPagePaddingValueForPlatform()
        {
            var accentColor = this.AccentColor;
            var primaryColor = this.PrimaryColor;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Thickness takes left, top, right, bottom, so iOS pages get a 40-unit top
                    // inset only, while other platforms get no padding.
                    return new Thickness(0, 40, 0, 0);

                case Device.Android:
                    return new Thickness(0);

                default:
                    return new Thickness(0);
            }
        }

        /// <summary>
        /// Null until GetResourceDictionary runs; the style methods write to it, RemoveStyles reads
        /// it, and a subclass overriding AddBaseStyles adds to it too.
        /// </summary>
        protected ResourceDictionary ResourceDictionary;

        public virtual ResourceDictionary GetResourceDictionary()
        {
            // A new dictionary is made on every call: dictionaries returned earlier keep their
            // entries, and later RemoveStyles calls affect only this newest one.
            this.ResourceDictionary = new ResourceDictionary();

            // Both methods add to the same dictionary, and Add throws on a key already present. An
            // override that re-adds a key, or adds a second implicit style for the same type,
            // therefore fails here.
            this.AddBaseStyles();
            this.AddCarbonStyles();

            return this.ResourceDictionary;
        }

        #region style methods

        protected virtual void AddBaseStyles()
        {
            // Added without a key, so it becomes the implicit style for every StackLayout in
            // scope, while the keyed AccentStackLayout must be chosen explicitly.
            this.ResourceDictionary.Add(new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = this.StacklayoutBackgroundColor },
                }
            });

            this.ResourceDictionary.Add("AccentStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = this.AccentColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(TabbedPage))
            {
                Setters =
                {
                    new Setter { Property = TabbedPage.BackgroundColorProperty, Value = this.TabBackgroundColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(ContentPage))
            {
                Setters =
                {
                    new Setter { Property = ContentPage.BackgroundColorProperty, Value = this.ContentPageBackground },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = Grid.BackgroundColorProperty, Value = this.GridBackgroundColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(ScrollView))
            {
                Setters =
                {
                    new Setter { Property = ScrollView.BackgroundColorProperty, Value = this.ScrollViewBackgroundColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = this.LabelColor },
                    new Setter { Property = Label.BackgroundColorProperty, Value = this.LabelBackgroundColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(Entry))
            {
                Setters =
                {
                    new Setter { Property = Entry.TextColorProperty, Value = this.InputForegroundColor },
                    new Setter { Property = Entry.BackgroundColorProperty, Value = this.InputBackgroundColor },
                }
            });

            this.ResourceDictionary.Add(new Style(typeof(Editor))
            {
                Setters =
                {
                    new Setter { Property = Editor.TextColorProperty, Value = this.EditorForegroundColor },
                    new Setter { Property = Editor.BackgroundColorProperty, Value = this.EditorBackgroundColor },
                }
            });

            // Not added to the dictionary itself; it serves only as BasedOn for the implicit
            // Button style, which layers the disabled trigger over these colours.
            var buttonBaseStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.BackgroundColorProperty, Value = this.ButtonBackgroundColor },
                    new Setter { Property = Button.TextColorProperty, Value = this.ButtonForegroundColor },
                }
            };

            this.ResourceDictionary.Add(new Style(typeof(Button))
            {
                BasedOn = buttonBaseStyle,
                Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        // While IsEnabled is false, the trigger setters override the base
                        // background and text colours. Once it is true again they are withdrawn
                        // and the BasedOn colours apply.
                        Property = Button.IsEnabledProperty,
                        Value = false,
                        Setters =
                        {
                            new Setter { Property = Button.BackgroundColorProperty, Value = this.ButtonDisabledBackgroundColor },
                            new Setter { Property = Button.TextColorProperty, Value = this.ButtonDisabledForegroundColor },
                        }
                    },
                    new Trigger(typeof(Button))
                    {
                        Property = Button.IsEnabledProperty,
                        Value = true,
                    },
                }
            });

            // Each use of the template calls this factory, so every cell gets its own Grid and
            // Label. The label's text binds to a property named Data on the item shown in the
            // cell.
            ResourceDictionary.Add("CustomPickerItemTemplate", new DataTemplate(() =>
            {
                var grid = new Grid();
                var label = new Label { FontAttributes = FontAttributes.Bold };
                label.TextColor = Color.Red;
                label.SetBinding(Label.TextProperty, "Data");                

                grid.Children.Add(label);

                return new ViewCell { View = grid };
            }));

            // Named font sizes such as Small are resolved once here, when the dictionary is built.
            var actionButtonStyle = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = Button.BackgroundColorProperty, Value = this.ActionButtonBackgroundColor },
                    new Setter { Property = Button.TextColorProperty, Value = this.ActionButtonForegroundColor },
                    new Setter { Property = Button.BorderColorProperty, Value = this.AccentColor },
                    new Setter { Property = Button.BorderWidthProperty, Value = 1.5f },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                    new Setter { Property = VisualElement.ClassIdProperty, Value = "ActionButton" },
                }
            };

            // On iOS the action button is also fixed at 42 by 42; other platforms leave its size
            // to layout.
            if (Device.RuntimePlatform == Device.iOS)
            {
                actionButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 42 });
                actionButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 42 });
            }

            ResourceDictionary.Add("ActionButton", actionButtonStyle);

            // BaseResourceKey looks up its base style by key when the style is applied, so that
            // key must be reachable from the element. The chain is: TitleLabel from the platform
            // title style, MediumTitleLabel and InfoLabel from TitleLabel, RedInfoLabel and
            // BoldInfoLabel from InfoLabel, and ErrorLabel from RedInfoLabel.
            ResourceDictionary.Add("TitleLabel", new Style(typeof(Label))
            {
                BaseResourceKey = Device.Styles.TitleStyleKey,
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = this.LabelColor },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Xamarin.Forms.Color.Transparent },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            });

            // Inherits bold text, LabelColor, transparent background and centring from TitleLabel,
            // and changes only the font size to Medium.
            ResourceDictionary.Add("MediumTitleLabel", new Style(typeof(Label))
            {
                BaseResourceKey = "TitleLabel",
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) },
                }
            });

            // Turns off TitleLabel's bold and uses the Small size, while keeping its LabelColor
            // text.
            ResourceDictionary.Add("InfoLabel", new Style(typeof(Label))
            {
                BaseResourceKey = "TitleLabel",
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Xamarin.Forms.Color.Transparent },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            });

            ResourceDictionary.Add("RedInfoLabel", new Style(typeof(Label))
            {
                BaseResourceKey = "InfoLabel",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Xamarin.Forms.Color.Transparent },
                    new Setter { Property = Label.TextColorProperty, Value = this.ComplementaryRed }
                }
            });

            // Has no setters of its own, so it renders the same as RedInfoLabel but can be
            // restyled separately under its own key.
            ResourceDictionary.Add("ErrorLabel", new Style(typeof(Label))
            {
                BaseResourceKey = "RedInfoLabel",
            });

            ResourceDictionary.Add("BoldInfoLabel", new Style(typeof(Label))
            {
                BaseResourceKey = "InfoLabel",
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            });

            ResourceDictionary.Add("Loader", new Style(typeof(ActivityIndicator))
            {
                Setters =
                {
                    new Setter { Property = ActivityIndicator.ColorProperty, Value = this.PrimaryColor },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.PrimaryColor }
                }
            });

            // Uses BasedOn with an inline style rather than a key, so the LabelColor text colour
            // is fixed when the dictionary is built, with no lookup when applied.
            ResourceDictionary.Add("InputLabel", new Style(typeof(Label))
            {
                BasedOn = new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = this.LabelColor }
                    }
                },
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) }
                }
            });

            // Pads the header by 10 on every side over a PrimaryColor background.
            ResourceDictionary.Add("PageHeaderStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.PrimaryColor },
                    new Setter { Property = Layout.PaddingProperty, Value = 10 },
                }
            });
        }

        /// <summary>
        /// Private and not virtual, so a subclass cannot skip or replace these keyed button styles;
        /// they are always added after AddBaseStyles.
        /// </summary>
        private void AddCarbonStyles()
        {
            // Has no base setters, so both colours come from triggers. While enabled the button
            // has a ComplementaryRed background with ButtonForegroundColor text; while disabled it
            // uses the shared disabled colours.
            ResourceDictionary.Add("CarbonRedButton", new Style(typeof(Button))
            {
                Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        Property = Button.IsEnabledProperty,
                        Value = false,
                        Setters =
                        {
                            new Setter { Property = Button.BackgroundColorProperty, Value = this.ButtonDisabledBackgroundColor },
                            new Setter { Property = Button.TextColorProperty, Value = this.ButtonDisabledForegroundColor },
                        }
                    },
                    new Trigger(typeof(Button))
                    {
                        Property = Button.IsEnabledProperty,
                        Value = true,
                        Setters =
                        {
                            new Setter { Property = Button.TextColorProperty, Value = this.ButtonForegroundColor },
                            new Setter { Property = Button.BackgroundColorProperty, Value = this.ComplementaryRed },
                        }
                    },
                }
            });

            // A 40 by 40 button with the Micro font size that inherits the red trigger colours
            // from CarbonRedButton.
            ResourceDictionary.Add("VehicleDamageCloseButton", new Style(typeof(Button))
            {
                BaseResourceKey = "CarbonRedButton",
                Setters =
                {
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Button)) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40 },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 40 },
                }
            });

            ResourceDictionary.Add("VehicleDamageCheckBox", new Style(typeof(Button)));
        }
        #endregion

        /// <summary>
        /// Removes every entry, keyed or implicit, whose value is a Style targeting exactly this
        /// type; styles for subclasses and non-Style entries stay. For example,
        /// RemoveStyles(typeof(Label)) drops the implicit Label style plus TitleLabel,
        /// MediumTitleLabel, InfoLabel, RedInfoLabel, ErrorLabel, BoldInfoLabel and InputLabel, but
        /// leaves CustomPickerItemTemplate.
        /// </summary>
        public void RemoveStyles(Type type)
        {
            // Matching keys are gathered into a list first, so removal does not change the
            // dictionary while it is being enumerated. If GetResourceDictionary has not run, the
            // field is null and this throws.
            var toRemove = ResourceDictionary
                            .Where(o => (o.Value as Style) != null && ((Style)o.Value).TargetType == type)
                            .Select(o => new KeyValuePair<string, object>(o.Key, o.Key))
                            .ToList();

            foreach (var item in toRemove)
            {
                ResourceDictionary.Remove(item.Key);
            }
        }
    }
}
