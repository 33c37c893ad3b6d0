/*
 * Checks a barcode scan against the expected type. On a mismatch or a cancelled scan it broadcasts
 * a WorkflowMessage explaining the failure. Subscribers receive it by listening for
 * WorkflowMessage with an empty message name.
 */
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Helpers
{
    static class ScannerHelper
    {
        /// <summary>
        /// Returns true only when a scan exists and its type matches. Every other outcome sends one
        /// message and returns false, so callers only need to branch on the result.
        /// </summary>
        public static bool ScanResultAsExpected(BarcodeScanResult scanResult, BarcodeType expectedBarcodeType, string dataType)
        {
            // All good
            if (scanResult != null && scanResult.BarcodeType == expectedBarcodeType)
            {
                return true;
            }

            // A null result is reported as a cancelled scan rather than a wrong barcode.
            if (scanResult == null)
            {
                // Null scan result means get cancel was pressed, either from the callback or from the HandleScanResult method
                var message = "The barcode failed to scan. Please try again.";
                MessagingCenter.Send(
                    new WorkflowMessage
                    {
                        MessageType = WorkflowMessageType.CancelledBarcodeScanned,
                        Message = message
                    },
                    string.Empty);
            }
            else
            {
                // dataType is the human-readable name of what was being scanned, placed between
                // the actual format and the expected format in the text.
                var message = string.Format( "The barcode scanned is a '{0}' format and is not a valid {1} barcode. A '{2}' format barcode was expected. Please try again.", scanResult.BarcodeType, dataType, expectedBarcodeType);
                MessagingCenter.Send(
                    new WorkflowMessage
                    {
                        MessageType = WorkflowMessageType.IncorrectBarcodeScanned,
                        Message = message
                    },
                    string.Empty);
            }

            return false;
        }


    }
}
