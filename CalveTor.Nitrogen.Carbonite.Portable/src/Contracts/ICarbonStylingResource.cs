/*
 * Contract for the colors used by upload item states, the upload grid border and footer, and the
 * toolbar background.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	public interface ICarbonStylingResource
	{
		Color UploadItemPendingStateColor { get; }
		Color UploadItemInProgressStateColor { get; }
		Color UploadItemFailedStateColor { get; }
		Color UploadItemDoneStateColor { get; }
		Color UploadItemPendingUploadVerificationStateColor { get; }

		Color CarbonUploadGridBorderColor { get; }
		Color CarbonUploadGridFooterColor { get; }

		Color CarbonToolbarGridBackgroundColor { get; }
	}
}
