/*
 * String keys for styles, gathered in one place so that code naming a style uses a constant
 * instead of a literal. Code that refers to a constant gets its string value, so changing a value
 * changes the key that is used, while renaming a constant does not. Most dotted values read as a
 * control name followed by a style role, and the header variants add a StickyHeader or
 * ScrollingHeader suffix.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable
{
	public static class StyleConstants
	{
		public const string PreviousWorkflowNavigationButton = "PreviousWorkflowNavigationButton";
		public const string NextWorkflowNavigationButton = "NextWorkflowNavigationButton";
		/// <summary>
		/// These three are internal, so only code in this assembly can use them.
		/// </summary>
		internal const string CarbonToolbarGrid = "CarbonToolbarGrid";
		internal const string CarbonUploadGrid = "CarbonUploadGrid";
		internal const string CarbonUploadFooterStackLayout = "CarbonUploadFooterStackLayout";
		public const string OuterWorkflowStackLayout = "OuterWorkflowStackLayout";
		public const string DataItem = "DataItem";
		public const string ScrollingHeader = "ScrollingHeader";
		public const string StickyHeader = "StickyHeader";
		public const string CarbonStackLayoutDataItem = "CarbonStackLayout.DataItem";
		public const string PageTitle = "PageTitle";
		public const string WorkflowPage = "WorkflowPage";
		public const string Item = "Item";
		public const string HeaderCloseLabel = "HeaderCloseLabel";
		public const string CarbonStackLayoutItem = "CarbonStackLayout.Item";
		public const string BoxViewHorizontalSeparator = "BoxView.HorizontalSeparator";
		public const string CarbonLabelDetailText = "CarbonLabel.DetailText";
		public const string CarbonStackLayoutPageTitle = "CarbonStackLayout.PageTitle";
		public const string ImagePageTitle = "Image.PageTitle";
		public const string CarbonLabelPageTitle = "CarbonLabel.PageTitle";
		public const string CarbonLabelPageTitleStickyHeader = "CarbonLabel.PageTitle.StickyHeader";
		public const string CarbonStackLayoutDataItemStickyHeader = "CarbonStackLayout.DataItem.StickyHeader";
		public const string CarbonLabelStickyHeader = "CarbonLabel.StickyHeader";
		public const string CarbonStackLayoutStickyHeader = "CarbonStackLayout.StickyHeader";
		public const string CarbonStackLayoutPageTitleStickyHeader = "CarbonStackLayout.PageTitle.StickyHeader";
		/// <summary>
		/// The value leaves out the "Outer" that the constant's name has, so search by value when
		/// tracing where the key is used.
		/// </summary>
		public const string OuterStickyHeaderStackLayout = "StickyHeaderStackLayout";
		public const string CarbonLabelPageTitleScrollingHeader = "CarbonLabel.PageTitle.ScrollingHeader";
		public const string CarbonStackLayoutDataItemScrollingHeader = "CarbonStackLayout.DataItem.ScrollingHeader";
		public const string CarbonLabelScrollingHeader = "CarbonLabel.ScrollingHeader";
	}
}
