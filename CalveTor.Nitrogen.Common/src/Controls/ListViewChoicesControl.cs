/*
 * A tappable field shows the chosen object and, when tapped, opens a modal popup list where a new
 * choice is made. The constructor builds a grid holding a label, a dropdown arrow and an
 * underline. Their look is bound to this control's own bindable properties. A tap runs OnTapped,
 * which awaits ShowList. ShowList creates the popup page once, caches it in a field and reuses it
 * on every later tap. The popup's SelectedItemChanged event writes back into SelectedItem, and the
 * label shows that choice only once DisplayMemberPath holds a non-empty value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Controls
{
    /// <summary>
    /// Besides the label and the cached popup, all state lives in bindable properties declared
    /// below, so styling can come from XAML, styles or bindings.
    /// </summary>
    public class ListViewChoicesControl : ContentView
    {
        /// <summary>
        /// Kept in a field because the DisplayMemberPath setter rebinds its Text after
        /// construction.
        /// </summary>
        private readonly Label _label;
        /// <summary>
        /// Null until the first tap; ShowList creates it then and reuses it afterwards, and
        /// IsFilterable forwards to it once it exists.
        /// </summary>
        private ListViewChoicesPopupPage _choicePopupListPage;

        public ListViewChoicesControl()
        {
            _label = GetLabel();

            var dropdownImage = GetDropdownImage();

            var line = GetLine();

            // Column 0 takes the remaining width for the label and column 1 is a fixed 50 units
            // for the arrow; for a 300-unit-wide control the label gets 250. Row 0 sizes to
            // content and row 1 is one unit tall for the underline.
            var container = new Grid();
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            container.HorizontalOptions = LayoutOptions.Fill;
            // Added without coordinates, so the label lands in column 0, row 0.
            container.Children.Add(_label);
            container.Children.Add(dropdownImage, 1, 0);

            // Padding and background follow EntryPadding and EntryBackgroundColor through bindings
            // with this control as source, so later changes to those properties restyle the grid.
            container.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding(EntryPaddingPropertyName, source: this));
            container.SetBinding(VisualElement.BackgroundColorProperty, new Binding(EntryBackgroundColorPropertyName, source: this));
            // The recognizer sits on the whole grid, so a tap on the label, the arrow or the
            // padding opens the popup.
            container.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });

            // The underline goes in row 1 and spans both columns, so it also runs under the arrow.
            container.Children.Add(line, 0, 1);
            Grid.SetColumnSpan(line, 2);

            Content = container;
        }

        /// <summary>
        /// Loads the arrow from a resource embedded in this assembly; its 50x50 request matches the
        /// fixed 50-unit column.
        /// </summary>
        private static Image GetDropdownImage()
        {
            return new Image
            {
                Source = ImageSource.FromResource("CalveTor.Nitrogen.Common.Assets.arrowdown.png"),
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.End
            };
        }

        /// <summary>
        /// Only the font size and text color are bound here; the Text binding is added later by the
        /// DisplayMemberPath setter.
        /// </summary>
        private Label GetLabel()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                BackgroundColor = Color.Transparent
            };
            label.SetBinding(Label.FontSizeProperty, new Binding(EntryFontSizePropertyName, source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(EntryTextColorPropertyName, source: this));
            return label;
        }

        private BoxView GetLine()
        {
            var line = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand };
            line.SetBinding(BoxView.ColorProperty, new Binding(LineColorPropertyName, source: this));
            // The fixed height of 1 is replaced by the binding on the next line, whose
            // LineHeightRequest default is also 1.
            line.HeightRequest = 1;
            line.SetBinding(VisualElement.HeightRequestProperty, new Binding(LineHeightRequestPropertyName, source: this));
            return line;
        }

        /// <summary>
        /// The items handed to the popup; ShowList reads this value each time the popup opens.
        /// </summary>
        public static BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable<object>), typeof(ListViewChoicesControl));

        public const string ItemsSourcePropertyName = "ItemsSource";

        /// <summary>
        /// OnSelectedItemChanged writes the popup's choice here, and ShowList passes it back to a
        /// reused popup before showing it.
        /// </summary>
        public static BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(object), typeof(ListViewChoicesControl));

        public const string SelectedItemPropertyName = "SelectedItem";

        /// <summary>
        /// Row template for the popup; when null, ShowList falls back to DefaultItemTemplate. It is
        /// read only when the popup is first created.
        /// </summary>
        public static BindableProperty ListItemTemplateProperty =
            BindableProperty.Create("ListItemTemplate", typeof(DataTemplate), typeof(ListViewChoicesControl));

        public const string ListItemTemplatePropertyName = "ListItemTemplate";

        public static readonly BindableProperty DisplayTemplateProperty = BindableProperty.Create(DisplayTemplatePropertyName,
            typeof(DataTemplate), typeof(ListViewChoicesControl));

        public const string DisplayTemplatePropertyName = "DisplayTemplate";

        private string _displayMemberPath;
        private bool _isFilterable;

        public static string DefaultHeader { get { return "Choose an item"; } }

        /// <summary>
        /// Each get returns a new DataTemplate. Every cell is a vertical stack with a word-wrapping
        /// large label and a gray one-unit separator. DisplayMemberPath is read inside the factory,
        /// so it takes its value when a cell is made. For example, "Name" shows each item's Name,
        /// while a null or empty path binds to "." and shows the item itself.
        /// </summary>
        public DataTemplate DefaultItemTemplate
        {
            get
            {
                return new DataTemplate(
                    () =>
                    {
                        var layout = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Vertical
                        };

                        var label = new Label
                        {
                            LineBreakMode = LineBreakMode.WordWrap,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Entry)),
                            BackgroundColor = Color.Transparent
                        };
                        label.SetBinding(Label.TextProperty, string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath);

                        var line = new BoxView
                        {
                            Color = Color.Gray,
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Center
                        };

                        layout.Children.Add(label);
                        layout.Children.Add(line);

                        return new ViewCell{ View = layout };
                    });
            }
        }

        /// <summary>
        /// Fires from the popup's event. Setting SelectedItem here is what carries the user's
        /// choice out of the popup.
        /// </summary>
        private void OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            SelectedItem = e.SelectedItem;
        }

        public IEnumerable<object> ItemsSource
        {
            get { return (IEnumerable<object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value);  }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public DataTemplate ListItemTemplate
        {
            get { return (DataTemplate)GetValue(ListItemTemplateProperty); }
            set { SetValue(ListItemTemplateProperty, value); }
        }

        public DataTemplate DisplayTemplate
        {
            get { return (DataTemplate)GetValue(DisplayTemplateProperty); }
            set { SetValue(DisplayTemplateProperty, value); }
        }

        /// <summary>
        /// A plain field, not a bindable property. A non-empty value binds the label's Text two-way
        /// to "SelectedItem." plus the path. The binding has no source, so it resolves against the
        /// label's inherited BindingContext, not against this control. A null or empty value leaves
        /// any earlier binding in place.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return _displayMemberPath; }
            set
            {
                _displayMemberPath = value;
                if (!string.IsNullOrEmpty(value))
                {
                    _label.SetBinding(Label.TextProperty, new Binding("SelectedItem." + value, BindingMode.TwoWay));
                }
            }
        }

        /// <summary>
        /// Before the popup exists, the stored value is passed to its constructor in ShowList;
        /// after that, each set is forwarded straight to the page.
        /// </summary>
        public bool IsFilterable
        {
            get { return _isFilterable; }
            set
            {
                _isFilterable = value;
                if (_choicePopupListPage != null)
                {
                    _choicePopupListPage.IsFilterable = value;
                }
            }
        }

        /// <summary>
        /// Defaults to a light gray, with each RGB channel at 0.9.
        /// </summary>
        public static readonly BindableProperty EntryBackgroundColorProperty =
            BindableProperty.Create(EntryBackgroundColorPropertyName, typeof(Color), typeof(ListViewChoicesControl), Color.FromRgb(0.9, 0.9, 0.9));

        public const string EntryBackgroundColorPropertyName = "EntryBackgroundColor";

        /// <summary>
        /// The default is the platform's Default named size for an Entry, computed once when the
        /// type is initialized.
        /// </summary>
        public static readonly BindableProperty EntryFontSizeProperty =
            BindableProperty.Create(EntryFontSizePropertyName, typeof(double), typeof(ListViewChoicesControl), Device.GetNamedSize(NamedSize.Default, typeof(Entry)));

        public Color EntryBackgroundColor
        {
            get { return (Color)GetValue(EntryBackgroundColorProperty); }
            set { SetValue(EntryBackgroundColorProperty, value); }
        }

        public const string EntryFontSizePropertyName = "EntryFontSize";

        public static readonly BindableProperty EntryTextColorProperty =
            BindableProperty.Create(EntryTextColorPropertyName, typeof(Color), typeof(ListViewChoicesControl), Color.Black);

        public double EntryFontSize
        {
            get { return (double)GetValue(EntryFontSizeProperty); }
            set { SetValue(EntryFontSizeProperty, value); }
        }

        public const string EntryTextColorPropertyName = "EntryTextColor";

        /// <summary>
        /// Defaults to 5 units left and right and 0 top and bottom.
        /// </summary>
        public static readonly BindableProperty EntryPaddingProperty =
            BindableProperty.Create(EntryPaddingPropertyName, typeof(Thickness), typeof(ListViewChoicesControl), new Thickness(5,0));
        public Color EntryTextColor
        {
            get { return (Color)GetValue(EntryTextColorProperty); }
            set { SetValue(EntryTextColorProperty, value); }
        }

        public const string EntryPaddingPropertyName = "EntryPadding";

        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create(LineColorPropertyName, typeof(Color), typeof(ListViewChoicesControl), Color.Black);

        public Thickness EntryPadding
        {
            get { return (Thickness)GetValue(EntryPaddingProperty); }
            set { SetValue(EntryPaddingProperty, value); }
        }

        public const string LineColorPropertyName = "LineColor";

        public static readonly BindableProperty LineHeightRequestProperty =
            BindableProperty.Create(LineHeightRequestPropertyName, typeof(double), typeof(ListViewChoicesControl), 1d);

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public double LineHeightRequest
        {
            get { return (double)GetValue(LineHeightRequestProperty); }
            set { SetValue(LineHeightRequestProperty, value); }
        }

        public const string LineHeightRequestPropertyName = "LineHeightRequest";

        /// <summary>
        /// The three popup header color defaults are resolved from Container.Current when the
        /// class's static fields initialize. IStylingResourceService must therefore be registered
        /// before this type is first touched. A throwing Resolve surfaces as a
        /// TypeInitializationException.
        /// </summary>
        public static readonly BindableProperty PopupHeaderBackgroundColorProperty =
            BindableProperty.Create(PopupHeaderBackgroundColorPropertyName, typeof (Color),
                typeof (ListViewChoicesControl),
                Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderBackgroundColor);

        public const string PopupHeaderBackgroundColorPropertyName = "PopupHeaderBackgroundColor";

        public static readonly BindableProperty PopupHeaderForegroundColorProperty =
            BindableProperty.Create(PopupHeaderForegroundColorPropertyName, typeof(Color), typeof(ListViewChoicesControl),
                Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderForegroundColor);

        public Color PopupHeaderBackgroundColor
        {
            get { return (Color)GetValue(PopupHeaderBackgroundColorProperty); }
            set { SetValue(PopupHeaderBackgroundColorProperty, value); }
        }

        public const string PopupHeaderForegroundColorPropertyName = "PopupHeaderForegroundColor";

        public static readonly BindableProperty PopupHeaderAccentColorProperty =
            BindableProperty.Create(PopupHeaderAccentColorPropertyName, typeof(Color), typeof(ListViewChoicesControl),
                Container.Current.Resolve<IStylingResourceService>().ListViewChoicesControlPopupHeaderAccentColor);

        public Color PopupHeaderForegroundColor
        {
            get { return (Color)GetValue(PopupHeaderForegroundColorProperty); }
            set { SetValue(PopupHeaderForegroundColorProperty, value); }
        }

        public const string PopupHeaderAccentColorPropertyName = "PopupHeaderAccentColor";

        /// <summary>
        /// Null by default; ShowList both assigns it to the new popup and binds the popup's header
        /// text to it.
        /// </summary>
        public static readonly BindableProperty PopupHeaderTextProperty =
            BindableProperty.Create(PopupHeaderTextPropertyName, typeof (string), typeof (ListViewChoicesControl), null);
        public Color PopupHeaderAccentColor
        {
            get { return (Color)GetValue(PopupHeaderAccentColorProperty); }
            set { SetValue(PopupHeaderAccentColorProperty, value); }
        }

        public const string PopupHeaderTextPropertyName = "PopupHeaderText";

        public string PopupHeaderText
        {
            get { return (string)GetValue(PopupHeaderTextProperty); }
            set { SetValue(PopupHeaderTextProperty, value); }
        }

        /// <summary>
        /// A Command callback cannot be awaited, so this async void wrapper awaits ShowList itself.
        /// </summary>
        private async void OnTapped()
        {
            await ShowList();
        }

        private async Task ShowList()
        {
            // The popup is built once and then reused. The item template and the initial filter
            // flag are copied only here, so later changes to ListItemTemplate do not reach an
            // existing popup. ItemsSource is handed over again on every reuse.
            if (_choicePopupListPage == null)
            {
                // IsFilterable goes in through the constructor, while items, template and header
                // text are set by the initializer.
                _choicePopupListPage = new ListViewChoicesPopupPage(IsFilterable)
                {
                    ItemSource = ItemsSource,
                    ItemTemplate = ListItemTemplate ?? DefaultItemTemplate,
                    HeaderText = PopupHeaderText
                };
                // These four bindings keep the popup header's colors and text following this
                // control's properties after creation.
                _choicePopupListPage.SetBinding(ListViewChoicesPopupPage.HeaderBackgroundColorProperty, new Binding(PopupHeaderBackgroundColorPropertyName, source: this));
                _choicePopupListPage.SetBinding(ListViewChoicesPopupPage.HeaderForegroundColorProperty, new Binding(PopupHeaderForegroundColorPropertyName, source: this));
                _choicePopupListPage.SetBinding(ListViewChoicesPopupPage.HeaderAccentColorProperty, new Binding(PopupHeaderAccentColorPropertyName, source: this));
                _choicePopupListPage.SetBinding(ListViewChoicesPopupPage.HeaderTextProperty, new Binding(PopupHeaderTextPropertyName, source: this));
                // Subscribed only in the creation branch, so reuse never adds a second handler.
                _choicePopupListPage.SelectedItemChanged += OnSelectedItemChanged;
            }
            else
            {
                // On reuse, the items are refreshed and the current selection is preselected; a
                // newly created popup does not get SelectedItem.
                _choicePopupListPage.ItemSource = ItemsSource;
                _choicePopupListPage.SelectedItem = SelectedItem;
            }

            // The cached page goes to NavigationHelper with false as the second argument. Once
            // that await completes, OnNavigatingTo is called on the page directly.
            await NavigationHelper.PushModalIfNotOnStackAsync<ListViewChoicesPopupPage>(_choicePopupListPage, false);
            _choicePopupListPage.OnNavigatingTo();
        }
    }
}
