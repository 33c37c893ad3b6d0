/*
 * Turns icon and separator presentations into Xamarin.Forms views and appends each one to the page
 * container the visitor was built with. An icon becomes a horizontal stack of an image and an
 * optional caption, ordered by the icon's alignment. Its style ids come from "PageTitle" in the
 * scrolling header and from the icon's Uri elsewhere. A separator becomes a BoxView styled by its
 * direction.
 */
using System;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
    /// <summary>
    /// Item presentation visitor.
    /// </summary>
    public class ItemPresentationVisitor : CarbonVisitor
	{
		/// <summary>
		/// Container that each visit appends its one view to.
		/// </summary>
		readonly IViewContainer<View> _page;
		private readonly string _styleModifier;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalveTor.Nitrogen.Carbonite.Portable.Visitors.ItemPresentationVisitor"/> class.
		/// </summary>
        /// <param name="page">Page.</param>
        /// <param name="styleModifier">Style modifier.</param>
		public ItemPresentationVisitor (IViewContainer<View> page, string styleModifier = null)
		{
			_page = page;
			_styleModifier = styleModifier;
		}

		/// <summary>
		/// Visit the specified carbonClass.
		/// </summary>
		/// <param name="carbonClass">Carbon class.</param>
		public override void Visit (IconPresentation carbonClass)
		{
			PresentIcon (carbonClass);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (SeparatorPresentation carbonObject)
		{
			PresentSeparator (carbonObject);
		}

		private void PresentIcon (IconPresentation presentation)
		{
			string uri = presentation.Uri;

			var stack = new CarbonStackLayout { Orientation = StackOrientation.Horizontal };
			if (presentation.DisplayArea.HasFlag (PageArea.ScrollingHeader)) {
				stack.ApplyTypeAndCarbonNameAsStyleId ("PageTitle", _styleModifier);
			} else {
				stack.ApplyTypeAndCarbonNameAsStyleId (uri, _styleModifier);
			}
			stack.Spacing = 10;
			stack.Padding = 10;

			// Determine image source type
			string fileSourceType = "file";
			string uriString;
			int protocolIndex = presentation.Uri.IndexOf ("://", StringComparison.CurrentCultureIgnoreCase);
			if (protocolIndex > 0) {
                fileSourceType = presentation.Uri.Substring(0, protocolIndex);
                uriString = presentation.Uri.Substring (protocolIndex + 3);
			} else {
				uriString = presentation.Uri;
			}

		    // An empty Uri, or one with nothing after its scheme, returns before anything is
		    // added, so the stack built above is dropped.
		    if (string.IsNullOrEmpty(uriString)) return;

		    var icon = new Image ();
		    if (presentation.DisplayArea.HasFlag(PageArea.ScrollingHeader))
		    {
                icon.ApplyTypeAndCarbonNameAsStyleId("PageTitle", _styleModifier);
		    }
		    else
		    {
		        // Outside the header the style id is the full Uri, scheme included.
		        icon.ApplyTypeAndCarbonNameAsStyleId(presentation.Uri, _styleModifier);
		    }

            // "file" loads a local asset; "http" and any other scheme, e.g. "https", load the
            // image from its Uri.
            switch (fileSourceType)
            {
                case "file":
                    icon.Source = AssetResourceHelper.GetImageSource(uriString);
                    break;
                case "http":
                default:
                    // Builds from the full Uri, not from the path split off above.
                    icon.Source = ImageSource.FromUri(new Uri(presentation.Uri));
                    break;
            }

            if (presentation.HorizontalAlignment == ImageAlignment.Right)
            {
                // Caption first so that the icon appears to the right
                AddIconCaption(presentation, stack);
                AddIcon(presentation, icon, stack);
            }
            else
            {
                AddIcon(presentation, icon, stack);
                AddIconCaption(presentation,stack);
            }
            
			_page.Children.Add (stack);
		}

		/// <summary>
		/// Alignment values other than the four handled leave the icon's default horizontal
		/// options.
		/// </summary>
		private void AddIcon (IconPresentation presentation, Image icon, StackLayout stack)
		{
			switch (presentation.HorizontalAlignment) {
			case ImageAlignment.Left:
				icon.HorizontalOptions = LayoutOptions.Start;
				break;
			case ImageAlignment.Center:
				icon.HorizontalOptions = LayoutOptions.CenterAndExpand;
				break;
			case ImageAlignment.Right:
				icon.HorizontalOptions = LayoutOptions.End;
				break;
			case ImageAlignment.Stretch:
				icon.HorizontalOptions = LayoutOptions.FillAndExpand;
				break;
			}

			stack.Children.Add (icon);
		}

		private void AddIconCaption (IconPresentation presentation, StackLayout stack)
		{
			// No caption label is created for a null or empty caption, so the stack then holds
			// only the icon.
			if (string.IsNullOrEmpty (presentation.Caption))
				return;

			var caption = new CarbonLabel ();
			caption.Text = presentation.Caption;
			caption.HorizontalOptions = LayoutOptions.FillAndExpand;
			caption.VerticalOptions = LayoutOptions.Center;
			caption.FontSize = Device.GetNamedSize (NamedSize.Large, typeof(Label));

			string presentationStyleId = presentation.Uri;
			// Header captions take the "PageTitle" style id and keep regular weight; other
			// captions use the Uri as style id and are bold.
			if (presentation.DisplayArea.HasFlag (PageArea.ScrollingHeader)) {
				presentationStyleId = "PageTitle";
			} else {
				caption.HorizontalOptions = LayoutOptions.FillAndExpand;
				caption.VerticalOptions = LayoutOptions.Center;
				caption.FontSize = Device.GetNamedSize (NamedSize.Large, typeof(Label));
				caption.FontAttributes = FontAttributes.Bold;
			}

			caption.ApplyTypeAndCarbonNameAsStyleId (presentationStyleId, _styleModifier);

			stack.Children.Add (caption);
		}

		private void PresentSeparator (SeparatorPresentation presentation)
		{
			var separator = new BoxView ();

			// Only the style id differs between the two directions; this method sets no size or
			// colour itself.
			string presentationStyleId = presentation.HorizontalLine ? "HorizontalSeparator" : "VerticalSeparator";
			separator.ApplyTypeAndCarbonNameAsStyleId (presentationStyleId, _styleModifier);

			_page.Children.Add (separator);
		}
	}
}
