/*
 * Captures a vehicle license disk from a PDF417 scan. Scanned text, or a value already stored in
 * the data instance, goes through RawLicenseData into both VehicleLicenseDiskData and the workflow
 * data instance. The display properties read straight from LicenseDisk, so the setter raises a
 * change notification for each of them before calling OnDataItemValueSet, which may advance the
 * workflow step.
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
    public class CarbonVehicleLicenseDiskCaptureViewModel : CarbonDataInstanceViewModel
    {
        public VehicleLicenseDiskData LicenseDisk { get; }

        /// <summary>
        /// Write-only. Every display property is refreshed here by name, so a new property that
        /// reads LicenseDisk needs its own notification added to this list.
        /// </summary>
        public string RawLicenseData
        {
            set
            {
                LicenseDisk.RawData = value;
                WorkflowDataInstance.Value = value;
                RaisePropertyChanged(nameof(RawLicenseData));
                RaisePropertyChanged(nameof(VehicleMakeModel));
                RaisePropertyChanged(nameof(VehiclePlateNumber));
                RaisePropertyChanged(nameof(VehicleColor));
                RaisePropertyChanged(nameof(VehicleVin));
                RaisePropertyChanged(nameof(VehicleEngineNumber));
                RaisePropertyChanged(nameof(LicenseDiskExpiry));
                RaisePropertyChanged(nameof(VehicleDescription));
                OnDataItemValueSet();
            }
        }

        public CarbonVehicleLicenseDiskCaptureViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId,
            dataInstance)
        {
            // LicenseDisk must exist before RawLicenseData is assigned below, because the setter
            // writes into it.
            LicenseDisk = new VehicleLicenseDiskData();

            // Only a non-null stored value is replayed; a non-string becomes null through the as
            // cast. Replaying also runs OnDataItemValueSet, so restoring a value can queue an
            // advance message.
            if (dataInstance.Value != null)
                RawLicenseData = dataInstance.Value as string;
        }

        /// <summary>
        /// Make and Model are joined by a space; when both are null the result is a single space.
        /// </summary>
        public string VehicleMakeModel => $"{LicenseDisk.Make} {LicenseDisk.Model}";
        public string VehiclePlateNumber => LicenseDisk.LicensePlateNumber;
        public string VehicleColor => LicenseDisk.Color;

        public string VehicleVin => LicenseDisk.Vin;
        public string VehicleEngineNumber => LicenseDisk.EngineNumber;

        public string LicenseDiskExpiry => LicenseDisk.ExpiryDate;
        public string VehicleDescription => LicenseDisk.VehicleDescription;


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
                    // PDF417 is used both for the scan and for the helper's check, with the fixed
                    // label "Vehicle License Disk"; a rejected result leaves the stored data
                    // unchanged.
                    var result = await barcodeService.ScanAsync(BarcodeType.Pdf417)
                        .ConfigureAwait(true);
                    if (!ScannerHelper.ScanResultAsExpected(result, BarcodeType.Pdf417, "Vehicle License Disk"))
                        return;

                    RawLicenseData = result.Text;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so none escapes the main-thread
                    // callback.
                    Common.Diagnostic.Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }
    }
}
