/*
 * Holds a free-text workflow value that is read and written straight through the data instance's
 * Value, and can be filled from a QR code scan. A successful scan sets Value, refreshes
 * HasScannedValue and then calls AdvanceStepIfRequired, which queues the base class's delayed
 * advance message when the data item auto-advances. A value set through the property alone does
 * not call AdvanceStepIfRequired.
 */
using System;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class CarbonFreeStringItemViewModel : CarbonDataInstanceViewModel
    {
        public CarbonFreeStringItemViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId, dataInstance)
        {
        }

        public string Value
        {
            get => (string)WorkflowDataInstance.Value;
            set
            {
                // Equal strings return early, so a binding writing back the same text raises no
                // change notification.
                if ((string)WorkflowDataInstance.Value == value)
                {
                    return;
                }
                WorkflowDataInstance.Value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// True for any non-blank value, typed or scanned, but only ScanDisk raises its change
        /// notification.
        /// </summary>
        public bool HasScannedValue => !string.IsNullOrWhiteSpace(Value);

        private RelayCommand _scanDiskCommand;

        public RelayCommand ScanDiskCommand => _scanDiskCommand ??
                                               (_scanDiskCommand = new RelayCommand(ScanDisk, CanScanDisk));

        private bool CanScanDisk()
        {
            return true;
        }

        private void ScanDisk()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var barcodeService = (IBarcodePlatformService)Common.Data.Container.Container.Current.Resolve<IBarcodeService>();
                    // ConfigureAwait(true) keeps the continuation on the main thread, so the
                    // property notifications below are raised there.
                    var result = await barcodeService.ScanAsync(BarcodeType.QrCode)
                        .ConfigureAwait(true);
                    // The data item's Name is passed as the label; when the helper rejects the
                    // result, Value is left unchanged.
                    if (!ScannerHelper.ScanResultAsExpected(result, BarcodeType.QrCode, WorkflowDataInstance.Data.Name))
                        return;

                    Value = result.Text;
                    RaisePropertyChanged(nameof(HasScannedValue));
                    AdvanceStepIfRequired();
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so none escapes the async callback.
                    Common.Diagnostic.Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }
    }
}
