/*
 * Captures a stock ID from a QR code scan. Raw text, from the scan or from a value already stored
 * in the data instance, goes through RawScannedData into both StockIdData and the workflow data
 * instance. StockId and TenantId are then read back from StockIdData, and OnDataItemValueSet may
 * queue an advance to the next step.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class CarbonStockIdCaptureViewModel : CarbonDataInstanceViewModel, IScanRecipient
    {
        public CarbonStockIdCaptureViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId,
            dataInstance)
        {
            StockIdData = new StockIdData();

            // Only a non-null stored value is replayed; a non-string value becomes null through
            // the as cast. Replaying also runs OnDataItemValueSet, so restoring a value can queue
            // an advance message.
            if (dataInstance.Value != null)
                RawScannedData = dataInstance.Value as string;
        }

        public string ScannedResult
        {
            // Write-only entry point for IScanRecipient; it just routes to RawScannedData.
            set => RawScannedData = value;
        }

        public StockIdData StockIdData { get; }

        public string RawScannedData
        {
            set
            {
                // Both stores are written before any notification, so listeners reading StockId or
                // TenantId see the values derived from the new raw data.
                StockIdData.RawData = value;
                WorkflowDataInstance.Value = value;
                RaisePropertyChanged(nameof(RawScannedData));
                RaisePropertyChanged(nameof(StockId));
                RaisePropertyChanged(nameof(TenantId));
                OnDataItemValueSet();
            }
        }

        public string StockId => StockIdData.StockId;

        /// <summary>
        /// A null tenant shows as an empty string; otherwise it is upper-cased invariantly, e.g.
        /// "ab12" becomes "AB12".
        /// </summary>
        public string TenantId => StockIdData.TenantId == null
            ? string.Empty
            : StockIdData.TenantId.ToUpperInvariant();

        private RelayCommand _scanBarcodeCommand;

        public RelayCommand ScanBarcodeCommand => _scanBarcodeCommand ??
                                                  (_scanBarcodeCommand = new RelayCommand(ScanBarcode, CanScanBarcode));

        private void ScanBarcode()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // As in the other scanners, an exception from the scan is caught here so it does
                // not escape the BeginInvokeOnMainThread callback.
                try
                {
                    var barcodeService = (IBarcodePlatformService)Common.Data.Container.Container.Current.Resolve<IBarcodeService>();
                    var result = await barcodeService.ScanAsync(BarcodeType.QrCode)
                        .ConfigureAwait(true);
                    // A fixed "Stock ID" label is passed to the helper; a rejected result returns
                    // without touching the stored value.
                    if (!ScannerHelper.ScanResultAsExpected(result, BarcodeType.QrCode, "Stock ID"))
                        return;

                    ScannedResult = result.Text;
                }
                catch (Exception ex)
                {
                    Common.Diagnostic.Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }

        /// <summary>
        /// Always true, so the scan command is always enabled.
        /// </summary>
        private bool CanScanBarcode()
        {
            return true;
        }
    }
}
