/*
 * Builds Xamarin.Forms styles for the carbon controls and returns each one as a
 * StylingResourceItem that pairs the style with either a string key or a null key. The colours
 * come from two sources: fixed hex-based upload and grid colours exposed as virtual properties,
 * and a CarbonStylingPalette held in a read-only field that a constructor fills once. The
 * parameterless constructor derives that palette from the IStylingResourceService resolved from
 * the container, while the other constructor takes a palette as given. Each getter builds a fresh
 * Style on every call. The scrolling-header and page-title getters reuse the style from their
 * sticky-header counterpart, so overriding that counterpart changes them too.
 */
using GalaSoft.MvvmLight.Ioc;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Controls;
using CalveTor.Nitrogen.Common.Data.Container;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    /// <summary>
    /// ICarbonStylingResource implementation.
    /// Provides the default carbon style configuration.
    /// </summary>
    public class CarbonStylingResource : ICarbonStylingResource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CarbonStylingResource" /> class.
        /// </summary>
        [PreferredConstructor]
        public CarbonStylingResource()
        {
            // The MvvmLight PreferredConstructor attribute makes SimpleIoc pick this constructor
            // when it creates the class, so the styling service is resolved here. Its colour
            // values at that moment are stored in the palette, because Color is a struct; later
            // changes to the service are not seen.
            IStylingResourceService svc = Container.Current.Resolve<IStylingResourceService>();
            // Lowers the secondary colour's luminosity by 0.1 for the page title background. For
            // example, a luminosity of 0.5 gives 0.4, so the title bar comes out darker than both
            // the separator and the header.
            var pageTitleColor = svc.SecondaryColor.AddLuminosity(-0.1);
            // This lighter shade (0.5 becomes 0.55) becomes the header background. The separator
            // itself uses the unmodified secondary colour.
            var headerBackgroundColor = svc.SecondaryColor.AddLuminosity(.05);

            // The foreground, control and workflow colours are fixed here; only the title, header,
            // separator and button colours follow the styling service.
            this.Palette = new CarbonStylingPalette
            {
                PageTitleBackgroundColor = pageTitleColor,
                PageTitleForegroundColor = Color.White,

                HeaderBackgroundColor = headerBackgroundColor,
                HeaderForegroundColor = Color.White,

                ButtonBackgroundColor = svc.ButtonBackgroundColor,
                ButtonForegroundColor = svc.ButtonForegroundColor,

                ControlBackgroundColor = Color.White,
                ControlForegroundColor = Color.Black,

                SeparatorColor = svc.SecondaryColor,

                WorkflowBackgroundColor = Color.White,

                OuterWorkflowBackgroundColor = Color.White
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CarbonStylingResource" /> class.
        /// </summary>
        public CarbonStylingResource(CarbonStylingPalette palette)
        {
            // The palette is stored exactly as passed, so every palette-based style reflects these
            // colours, while the hex-based upload and grid colour properties are unaffected by it.
            this.Palette = palette;
        }

        #endregion

        #region Helper Properties

        /// <summary>
        /// Helper colours are parsed from their hex strings on every read. Each one feeds one or
        /// more of the virtual colour properties below rather than being used directly by a style
        /// method.
        /// </summary>
        private static Color DefaultGreen
        {
            get
            {
                return Color.FromHex("#00A864");
            }
        }

        private static Color DefaultOrange
        {
            get
            {
                return Color.FromHex("#F6BA00");
            }
        }

        private static Color DefaultBlue
        {
            get
            {
                return Color.FromHex("#0C91FF");
            }
        }

        private static Color DefaultGray
        {
            get
            {
                return Color.FromHex("#C6C6C6");
            }
        }
        #endregion

        #region Protected properties

        /// <summary>
        /// Gets the palette.
        /// </summary>
        /// <value>
        /// The palette.
        /// </value>
        protected readonly CarbonStylingPalette Palette;
        #endregion

        /// <summary>
        /// The upload state colours are virtual so that a subclass can replace any one of them; two
        /// states use inline hex values instead of the shared helpers.
        /// </summary>
        public virtual Color UploadItemPendingStateColor { get { return DefaultBlue; } }
        public virtual Color UploadItemInProgressStateColor { get { return Color.FromHex("#00A8A3"); } }
        public virtual Color UploadItemFailedStateColor { get { return DefaultOrange; } }
        public virtual Color UploadItemDoneStateColor { get { return DefaultGreen; } }
        public virtual Color UploadItemPendingUploadVerificationStateColor { get { return Color.FromHex("#00A87B"); } }
        /// <summary>
        /// The border, footer and toolbar colours start from the same helper but are separate
        /// virtual properties, so overriding one leaves the other two unchanged.
        /// </summary>
        public virtual Color CarbonUploadGridBorderColor { get { return DefaultGray; }}
        public virtual Color CarbonUploadGridFooterColor { get { return DefaultGray; } }
        public virtual Color CarbonToolbarGridBackgroundColor { get { return DefaultGray; } }

        /// <summary>
        /// Reads the border colour through the virtual property, so a subclass override changes
        /// this style without the method itself being overridden.
        /// </summary>
        public virtual StylingResourceItem GetCarbonUploadGrid()
        {
            const string Key = "CarbonUploadGrid";
            var style = new Style(typeof(Grid));
            // The grid's own background is the border colour. With a column spacing of 1, that
            // background shows as 1-unit lines between columns wherever the children paint their
            // own background.
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.CarbonUploadGridBorderColor });
            // A row spacing of 10 leaves wider bands of the same background between rows.
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 10 });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 1 });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 0 });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = 0 });
            return new StylingResourceItem ( Key, style );
        }

        /// <summary>
        /// The footer colour is read through its virtual property; the layout stretches
        /// horizontally, centres vertically and has no padding.
        /// </summary>
        public virtual StylingResourceItem GetCarbonUploadFooterStackLayout()
        {
            const string Key = "CarbonUploadFooterStackLayout";
            var style = new Style(typeof(StackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.CarbonUploadGridFooterColor });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 0 });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// The toolbar grid keeps 10 units both between its columns and around its edge.
        /// </summary>
        public virtual StylingResourceItem GetCarbonToolbarGrid()
        {
            const string Key = "CarbonToolbarGrid";
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.CarbonToolbarGridBackgroundColor });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 10 });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 10 });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Unlike its neighbours this method is not virtual, so a subclass cannot replace it. It
        /// uses the workflow background from the palette.
        /// </summary>
        public StylingResourceItem GetCarbonStackLayout()
        {
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.WorkflowBackgroundColor });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 0 });
            // The key is null here, as with the other control-typed styles below, while the layout
            // variants carry a string name.
            return new StylingResourceItem(null, style);
        }
 
        /// <summary>
        /// Maps palette colours onto the bindable properties declared on ListViewChoicesControl.
        /// The popup header reuses the page title colours and takes the separator colour as its
        /// accent, so it matches the title bar.
        /// </summary>
        public virtual StylingResourceItem GetCarbonListViewChoicesControl()
        {
            var style = new Style(typeof(CarbonListViewChoicesControl));
            style.Setters.Add(new Setter { Property = ListViewChoicesControl.EntryBackgroundColorProperty, Value = this.Palette.ControlBackgroundColor });
            style.Setters.Add(new Setter { Property = ListViewChoicesControl.LineColorProperty, Value = this.Palette.ControlForegroundColor });
            style.Setters.Add(new Setter { Property = ListViewChoicesControl.PopupHeaderAccentColorProperty, Value = this.Palette.SeparatorColor });
            style.Setters.Add(new Setter { Property = ListViewChoicesControl.PopupHeaderBackgroundColorProperty, Value = this.Palette.PageTitleBackgroundColor });
            style.Setters.Add(new Setter { Property = ListViewChoicesControl.PopupHeaderForegroundColorProperty, Value = this.Palette.PageTitleForegroundColor });
            return new StylingResourceItem(null, style);
        }

        /// <summary>
        /// Button colours come straight from the palette; with the default constructor these are
        /// the styling service's button colours.
        /// </summary>
        public virtual StylingResourceItem GetCarbonButton()
        {
            var style = new Style(typeof(CarbonButton));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.ButtonBackgroundColor });
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = this.Palette.ButtonForegroundColor });            
            return new StylingResourceItem(null, style);
        }

        /// <summary>
        /// The date and time pickers share one recipe: the control background, with the control
        /// foreground as the text colour.
        /// </summary>
        public virtual StylingResourceItem GetCarbonDatePicker()
        {
            var style = new Style(typeof(CarbonDatePicker));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.ControlBackgroundColor });
            style.Setters.Add(new Setter { Property = DatePicker.TextColorProperty, Value = this.Palette.ControlForegroundColor });            
            return new StylingResourceItem(null, style);
        }

        public virtual StylingResourceItem GetCarbonTimePicker()
        {
            var style = new Style(typeof(CarbonTimePicker));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.ControlBackgroundColor });
            style.Setters.Add(new Setter { Property = TimePicker.TextColorProperty, Value = this.Palette.ControlForegroundColor });
            return new StylingResourceItem(null, style);
        }

        /// <summary>
        /// Fills both directions and uses the outer workflow background, which the default palette
        /// sets to white.
        /// </summary>
        public virtual StylingResourceItem GetOuterWorkflowStackLayout()
        {
            const string Key = "OuterWorkflowStackLayout";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand});
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand});
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.OuterWorkflowBackgroundColor });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 0 });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Data items sit on the control background, are centred vertically and have a margin of 5
        /// on every side.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutDataItem()
        {
            const string Key = "CarbonStackLayout.DataItem";

            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.ControlBackgroundColor });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = 5 });
                   
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Detail text uses the control foreground on the workflow background rather than on the
        /// control background.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelDetailText()
        {
            const string Key = "CarbonLabel.DetailText";
            var style = new Style(typeof(CarbonLabel));
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this.Palette.ControlForegroundColor });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.WorkflowBackgroundColor });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Draws a bar 3 units tall in the separator colour, stretched horizontally, with 8 units
        /// of margin on every side.
        /// </summary>
        public virtual StylingResourceItem GetBoxViewHorizontalSeparator()
        {
            const string Key = "BoxView.HorizontalSeparator";
            var style = new Style(typeof(BoxView));
            style.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = this.Palette.SeparatorColor });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 3 });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(8) });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Sets only the background; layout options stay at the element's own values.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutItem()
        {
            const string Key = "CarbonStackLayout.Item";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.WorkflowBackgroundColor });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// A 60 by 60 transparent label with end horizontal and start vertical text alignment,
        /// which places the text at the end of the top edge, plus 10 units of margin.
        /// </summary>
        public virtual StylingResourceItem GetHeaderCloseLabel()
        {
            const string Key = "HeaderCloseLabel";
            var style = new Style(typeof(CarbonLabel));
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this.Palette.PageTitleForegroundColor });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 60 });
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 60 });
            // The small named size is looked up from the platform when this method runs, so the
            // value depends on the device rather than being a fixed number.
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10) });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Builds the sticky-header page title style and returns that same Style object under a
        /// different key. Both keys therefore carry identical setters, and overriding
        /// GetCarbonLabelPageTitleStickyHeader changes this style too.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelPageTitle()
        {
            var parent = this.GetCarbonLabelPageTitleStickyHeader();

            return new StylingResourceItem("CarbonLabel.PageTitle", parent.Style);
        }

        /// <summary>
        /// The page title container uses the darkened page title colour with 5 units of padding.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutPageTitle()
        {
            const string Key = "CarbonStackLayout.PageTitle";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.PageTitleBackgroundColor });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = 5 });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Images in the title bar get a fixed 40 by 40 size on the page title background.
        /// </summary>
        public virtual StylingResourceItem GetImagePageTitle()
        {
            const string Key = "Image.PageTitle";
            var style = new Style(typeof(Image));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.PageTitleBackgroundColor });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40 });
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40 });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// The base for the page title label styles: 60 units tall, with text centred vertically, a
        /// large named font and the page title colours.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelPageTitleStickyHeader()
        {
            const string Key = "CarbonLabel.PageTitle.StickyHeader";
            var style = new Style(typeof(CarbonLabel));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.PageTitleBackgroundColor });
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this.Palette.PageTitleForegroundColor });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 60 });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Reuses the sticky header in the same way as GetCarbonLabelPageTitle: the scrolling
        /// variant gets the sticky header's style unchanged, only under its own key.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelPageTitleScrollingHeader()
        {
            var parent = this.GetCarbonLabelPageTitleStickyHeader();

            return new StylingResourceItem("CarbonLabel.PageTitle.ScrollingHeader", parent.Style);
        }

        /// <summary>
        /// Uses the header background, which the default palette derives as the lighter shade of
        /// the secondary colour.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutDataItemStickyHeader()
        {
            const string Key = "CarbonStackLayout.DataItem.StickyHeader";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.HeaderBackgroundColor });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// The scrolling data item header shares the sticky style's setters through the returned
        /// Style object.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutDataItemScrollingHeader()
        {
            var parent = this.GetCarbonStackLayoutDataItemStickyHeader();

            return new StylingResourceItem("CarbonStackLayout.DataItem.ScrollingHeader", parent.Style);
        }

        /// <summary>
        /// Header labels pair the header foreground with the header background, so the text sits
        /// flush on the header colour.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelStickyHeader()
        {
            const string Key = "CarbonLabel.StickyHeader";
            var style = new Style(typeof(CarbonLabel));
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = this.Palette.HeaderForegroundColor });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.HeaderBackgroundColor });

            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Returns the sticky label style under the scrolling key, so the two header variants stay
        /// identical unless this method is overridden.
        /// </summary>
        public virtual StylingResourceItem GetCarbonLabelScrollingHeader()
        {
            var parent = this.GetCarbonLabelStickyHeader();

            return new StylingResourceItem("CarbonLabel.ScrollingHeader", parent.Style);
        }

        /// <summary>
        /// Paints the separator colour behind the sticky header and pads only the bottom, by 5;
        /// Thickness takes left, top, right, bottom in that order. A child with its own background
        /// therefore leaves a 5-unit separator strip beneath it.
        /// </summary>
        public virtual StylingResourceItem GetStickyHeaderStackLayout()
        {
            const string Key = "StickyHeaderStackLayout";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.SeparatorColor });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0,0,0,5) });
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Zero padding lets the header background fill the area with no inset.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutStickyHeader()
        {
            const string Key = "CarbonStackLayout.StickyHeader";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.HeaderBackgroundColor });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) });
            
            return new StylingResourceItem(Key, style);
        }

        /// <summary>
        /// Matches the sticky header layout but uses the page title background, which keeps the
        /// title strip distinct from the lighter data headers.
        /// </summary>
        public virtual StylingResourceItem GetCarbonStackLayoutPageTitleStickyHeader()
        {
            const string Key = "CarbonStackLayout.PageTitle.StickyHeader";
            var style = new Style(typeof(CarbonStackLayout));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = this.Palette.PageTitleBackgroundColor });
            style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) });

            return new StylingResourceItem(Key, style);
        }
    }
}
