/*
 * Drives a vehicle identification step whose answers live in a VehicleIdentificationData object
 * held as the workflow data value. The constructor stores the options, creates the data if needed,
 * and copies the stored answers into the nullable decision properties while
 * _suppressProperyChanged is true; it then computes which sections show. After that, each decision
 * setter writes through to Data, raises notifications, and runs a handler that clears dependent
 * answers and calls SetVisibility again. ScanDisk scans a DataMatrix code on the main thread and,
 * when the result is as expected, stores the raw text and resets the manual entries and the
 * correctness answer.
 */
using System;
using CalveTor.Carbon;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    /// <summary>
    /// View model for CarbonVehicleIdentificationCaptureView.
    /// </summary>
    public class CarbonVehicleIdentificationCaptureViewModel : CarbonDataInstanceViewModel
    {

        /// <summary>
        /// True only inside the constructor. While it is set, the decision setters still write to
        /// Data but skip notifications and change handlers, so restoring saved answers does not
        /// trigger the clearing of other answers.
        /// </summary>
        private readonly bool _suppressProperyChanged;

        #region members

        private bool _showScannedLicenseDetail;
        private bool _showManualCapture;
        private bool _showBurnoutSection;
        private bool _showLicenseAvailabiltySection;
        private bool _showLicenseDiskScanButton;
        private bool _showReferenceSection;
        private RelayCommand _scanDiskCommand;
        private bool? _scannedDetailsAreCorrectDecision;
        private bool? _vehicleCanBeIdentifiedDecision;
        private bool? _isBurnoutTrueSelectedDecision;
        private bool? _licenseDiskIsAvailableDecision;

        #endregion


        /// <summary>
        /// Null whenever the value is not a VehicleIdentificationData. EnsureDataCreated replaces
        /// such a value, including null, with fresh data.
        /// </summary>
        public VehicleIdentificationData Data => WorkflowDataInstance.Value as VehicleIdentificationData;

        public VehicleLicenseDiskData LicenseDisk => Data?.LicenseDisk;

        #region In-pass Properties

        /// <summary>
        /// Raw data read from the scanned license disk
        /// </summary>
        public string RawLicenseData
        {
            // Write-only. A disk object is created when absent, so Data must exist. Every
            // pass-through property is raised because each one reads from the disk.
            set
            {
                if (LicenseDisk == null)
                {
                    Data.LicenseDisk = new VehicleLicenseDiskData();
                }

                Data.LicenseDisk.RawData = value;

                RaisePropertyChanged(nameof(RawLicenseData));
                RaisePropertyChanged(nameof(VehicleMakeModel));
                RaisePropertyChanged(nameof(VehiclePlateNumber));
                RaisePropertyChanged(nameof(VehicleColor));
                RaisePropertyChanged(nameof(VehicleVin));
                RaisePropertyChanged(nameof(VehicleEngineNumber));
                RaisePropertyChanged(nameof(LicenseDiskExpiry));
                RaisePropertyChanged(nameof(VehicleDescription));
                RaisePropertyChanged(nameof(HasScannedDisk));

                OnDataItemValueSet();
            }
        }

        #endregion

        /// <summary>
        /// New data defaults to identification possible and disk available, with the correctness of
        /// the scanned details still unknown.
        /// </summary>
        private void EnsureDataCreated()
        {
            if (Data == null)
            {
                WorkflowDataInstance.Value = new VehicleIdentificationData
                {
                    IsIdentificationPossible = true,
                    IsLicenseDiskAvailable = true,
                    IsLicenseDiskDetailCorrect = null
                };
            }
        }


        public CarbonVehicleIdentificationCaptureViewModel(Guid workflowInstanceId, DataInstance dataInstance, bool allowUnidentified, bool allowManualEntry, bool mayShowScannedDetail, bool allowReferenceEntry, string workflowName)
            : base(workflowInstanceId, dataInstance)
        {
            // Must be set before Initialize, because SetValuesFromData calls the setters that
            // check it.
            _suppressProperyChanged = true; // use this to prevent UI overriding initial values at start

            AllowUnidentified = allowUnidentified;
            AllowManualEntry = allowManualEntry;
            MayShowScannedDetail = mayShowScannedDetail;
            AllowReferenceEntry = allowReferenceEntry;
            WorkflowName = workflowName;

            // Order matters: the data is created before the values are copied, because the
            // decision setters write to Data and would fail if it were null.
            Initialize();

            _suppressProperyChanged = false;

            // have to do this to make sure that everything is loaded (calling Initialize earlier may not load items in carousel)
            RaisePropertyChanged(nameof(HasScannedDisk));
        }


        #region init

        private void Initialize()
        {
            EnsureDataCreated();
            SetValuesFromData();
            SetVisibility();
        }


        /// <summary>
        /// At first pass only
        /// </summary>
        private void SetValuesFromData()
        {
            if (Data == null) return;

            // With suppression on, each setter only stores its field and writes the same value
            // back into Data.
            VehicleCanBeIdentifiedDecision = Data.IsIdentificationPossible;
            IsBurnoutDecision = Data.IsBurnout;
            LicenseDiskIsAvailableDecision = Data.IsLicenseDiskAvailable;
            ScannedDetailsAreCorrectDecision = Data.IsLicenseDiskDetailCorrect;
        }


        private void SetVisibility()
        {
            if (Data == null) return;

            // Worked example for manual capture: disk available false with manual entry allowed
            // shows it; details correct false shows it even without manual entry allowed; null for
            // either condition counts as neither true nor false.
            ShowScannedLicenseDetail = Data.LicenseDisk != null && MayShowScannedDetail;

            ShowManualCapture = 
                (AllowManualEntry && Data.IsLicenseDiskAvailable == false) 
                || Data.IsLicenseDiskDetailCorrect == false;

            // Only an explicit false shows the burnout section, and its getter also requires
            // AllowUnidentified. The availability line below reads that getter, so for example
            // identification false with AllowUnidentified true hides the availability section.
            ShowBurnoutSection = Data.IsIdentificationPossible.HasValue && Data.IsIdentificationPossible == false;

            //show if workflow is not from job assignment
            ShowLicenseDiskAvailabilitySection = WorkflowName == "JobAssignmentRequest" ? false : !ShowBurnoutSection;

            // A null or false availability answer hides the scan button.
            ShowLicenseDiskScanButton = Data.IsLicenseDiskAvailable == true;

            // The reference section needs both the option and an explicit false answer on
            // identification.
            ShowReferenceSection = AllowReferenceEntry && Data.IsIdentificationPossible == false;
        }


        #endregion


        #region Exposed Pass-Thru Properties



        /// <summary>
        /// Null parts concatenate as empty, so with no disk this returns a single space rather than
        /// null.
        /// </summary>
        public string VehicleMakeModel => LicenseDisk?.Make + " " + LicenseDisk?.Model;

        public string VehiclePlateNumber => LicenseDisk?.LicensePlateNumber;

        public string VehicleColor => LicenseDisk?.Color;

        public string VehicleVin => LicenseDisk?.Vin;

        public string VehicleEngineNumber => LicenseDisk?.EngineNumber;

        public string LicenseDiskExpiry => LicenseDisk?.ExpiryDate;

        public string VehicleDescription => LicenseDisk?.VehicleDescription;


        /// <summary>
        /// The getter maps null to false. The setter requires Data and raises no notification.
        /// </summary>
        public bool ScannedDetailsAreCorrect
        {
            get { return Data?.IsLicenseDiskDetailCorrect == true; }
            set { Data.IsLicenseDiskDetailCorrect = value; }
        }


        public string EnteredLicensePlate
        {
            get { return Data?.EnteredLicensePlateNumber; }
            set
            {
                // Returning early on an equal value avoids redundant notifications. The setter
                // requires Data to be non-null.
                if (Data.EnteredLicensePlateNumber == value) return;
                Data.EnteredLicensePlateNumber = value;
                RaisePropertyChanged();
            }
        }


        public string EnteredVin
        {
            get { return Data?.EnteredVin; }
            set
            { 
                if (Data.EnteredVin != value)
                {
                    Data.EnteredVin = value;
                    RaisePropertyChanged();
                }
            }
        }



        public string Reference
        {
            get { return Data?.Reference; }
            set
            { 
                if (Data.Reference != value)
                {
                    Data.Reference = value;
                    RaisePropertyChanged();
                }
            }
        }


        #endregion


        #region UI Visibility Properties

        public bool ShowScannedLicenseDetail
        {
            get { return _showScannedLicenseDetail; }
            set
            {
                // Notification and scrolling happen only on a real change, and the scroll message
                // is sent only when the section becomes visible.
                if (_showScannedLicenseDetail == value) return;
                _showScannedLicenseDetail = value;
                RaisePropertyChanged();

                if (value) // fire event for UI to scroll into view
                {
                    Messaging.Send(new WorkflowScrollCommand(ScannedLicenseDetailGrid));
                }
            }
        }

        /// <summary>
        /// The view sets this element so the scroll message can target the scanned detail area.
        /// </summary>
        public Element ScannedLicenseDetailGrid { get; set; }

        public bool ShowManualCapture
        {
            get { return _showManualCapture; }
            set
            {
                if (_showManualCapture == value) return;
                _showManualCapture = value;
                RaisePropertyChanged();

                if (value) // fire event for UI to scroll into view
                {
                    Messaging.Send(new WorkflowScrollCommand(ManualEntryGrid));
                }
            }
        }

        public bool ShowBurnoutSection
        {
            get
            {
                // The stored flag is combined with AllowUnidentified, so setting this property to
                // true can still read back false.
                return AllowUnidentified && _showBurnoutSection;
            }
            set
            {
                _showBurnoutSection = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowLicenseDiskAvailabilitySection
        {
            get
            {
                // JobAssignmentRequest workflow
                if (WorkflowName == "JobAssignmentRequest")
                    return false;

                // Example: with AllowUnidentified false the section always shows, outside the
                // JobAssignmentRequest workflow; with it true, the stored flag decides.
                return !AllowUnidentified || _showLicenseAvailabiltySection;
            }
            set
            {
                _showLicenseAvailabiltySection = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowLicenseDiskScanButton
        {
            get { return _showLicenseDiskScanButton; }
            set
            {
                _showLicenseDiskScanButton = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowReferenceSection
        {
            get { return _showReferenceSection; }
            set
            {
                _showReferenceSection = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// The view sets this grid so the scroll message can target the manual entry area.
        /// </summary>
        public Grid ManualEntryGrid { get; set; }

        public bool AllowUnidentified { get; set; }

        public bool AllowManualEntry { get; set; }

        public bool MayShowScannedDetail { get; set; }

        public bool AllowReferenceEntry { get; set; }

        public string WorkflowName { get; }

        /// <summary>
        /// A scanned disk counts only if decoding succeeded and it yielded a non-blank plate
        /// number.
        /// </summary>
        public bool HasScannedDisk
        {
            get
            {
                return LicenseDisk != null && LicenseDisk.DecodeSuccess && !string.IsNullOrWhiteSpace(LicenseDisk.LicensePlateNumber);
            }
        }

        /// <summary>
        /// Always reads false and discards writes, so a two-way binding to it never changes any
        /// state.
        /// </summary>
        public bool AlwaysFalse
        {
            get { return false; }
            set { }
        }

        #endregion


        #region Commands

        /// <summary>
        /// Gets the ScanDiskCommand.
        /// </summary>
        public RelayCommand ScanDiskCommand => _scanDiskCommand ?? (_scanDiskCommand = new RelayCommand(ScanDisk, CanScanDisk));
        /// <summary>
        /// Always true, so the scan command is always enabled.
        /// </summary>
        private bool CanScanDisk()
        {
            return true;
        }
        private void ScanDisk()
        {
            // BeginInvokeOnMainThread returns immediately and the async body runs later on the UI
            // thread. Its exceptions are caught and logged below, so none escape this
            // fire-and-forget lambda.
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    // Both sections are hidden before scanning. Because the setters check for
                    // change, showing them again afterwards sends a fresh scroll message.
                    ShowScannedLicenseDetail = false;
                    ShowManualCapture = false;

                    // ask platform-specific scanner module to scan disk
                    var result = await CalveTor.Nitrogen.Common.Data.Container.Container.Current.Resolve<IBarcodeService>().ScanAsync(BarcodeType.DataMatrix).ConfigureAwait(true);

                    // The barcode service is resolved from the container on each scan.
                    // ConfigureAwait(true) resumes on the captured context, so the property
                    // updates that follow stay on the UI thread. If the check fails, both sections
                    // stay hidden and Data is unchanged.
                    if (ScannerHelper.ScanResultAsExpected(result, BarcodeType.DataMatrix, "Vehicle License Disk"))
                    {
                        // Get Scan result and store it
                        RawLicenseData = result.Text;


                        // Whether the scanned details appear depends only on the
                        // MayShowScannedDetail option.
                        ShowScannedLicenseDetail = MayShowScannedDetail;

                        // make sure any manual entry text boxes is blank
                        EnteredLicensePlate = null;
                        // Manual entries are cleared through the properties, so the bound fields
                        // refresh.
                        EnteredVin = null;

                        // When manual entry is not allowed, the scanned details are recorded as
                        // correct; otherwise they are left null for the user to confirm. The reset
                        // that follows writes null into Data.IsLicenseDiskDetailCorrect too,
                        // unless the decision was already null.
                        Data.IsLicenseDiskDetailCorrect = (AllowManualEntry ? null : (bool?)true);

                        // reset the scanned correct decision
                        ScannedDetailsAreCorrectDecision = null;
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged with the base annotation and swallowed, so the scan
                    // simply ends.
                    Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
                }
            });
        }


        #endregion


        #region FormsXF View bindings

        public bool? ScannedDetailsAreCorrectDecision
        {
            get { return _scannedDetailsAreCorrectDecision; }
            set
            {
                // An equal value returns at once. Otherwise the answer is written into Data even
                // while notifications are suppressed.
                if (_scannedDetailsAreCorrectDecision == value) return;

                _scannedDetailsAreCorrectDecision = value;
                Data.IsLicenseDiskDetailCorrect = value;

                if (_suppressProperyChanged) return;

                RaisePropertyChanged();

                // Clearing the answer to null raises the notification but runs no handler, so
                // visibility is not recomputed.
                if (value.HasValue)
                {
                    ScannedDetailsAreCorrectDecisionChanged(value.Value);
                }
            }
        }

        private void ScannedDetailsAreCorrectDecisionChanged(bool trueSelected)
        {
            if (trueSelected)
            {
                // clear manual entry detail out
                EnteredVin = null;
                // Confirming the scanned details clears the plate and VIN typed manually. Either
                // answer then recomputes visibility.
                EnteredLicensePlate = null;
            }

            SetVisibility();
        }


        public bool? VehicleCanBeIdentifiedDecision
        {
            get => _vehicleCanBeIdentifiedDecision;
            set
            {
                if (_vehicleCanBeIdentifiedDecision == value) return;

                _vehicleCanBeIdentifiedDecision = value;
                Data.IsIdentificationPossible = value;

                if (_suppressProperyChanged) return;

                RaisePropertyChanged();
                if (value.HasValue)
                {
                    // Any definite answer, true or false, resets every dependent answer through
                    // the handler.
                    VehicleCanBeIdentifiedDecisionChanged(value.Value);
                }
            }
        }

        private void VehicleCanBeIdentifiedDecisionChanged(bool trueSelected)
        {
            // The burnout and availability answers are reset through their properties, which raise
            // notifications and also write null into Data.
            IsBurnoutDecision = null;
            Data.IsBurnout = null;
            LicenseDiskIsAvailableDecision = null;
            Data.IsLicenseDiskAvailable = null;

            // also clear scanned license details
            Data.LicenseDisk = null;
            // These are cleared on Data directly rather than through the properties, so no change
            // notification is raised for the entry fields here.
            Data.EnteredVin = null;
            Data.EnteredLicensePlateNumber = null;

            Data.IsLicenseDiskDetailCorrect = null;

            // Recomputed after the resets, so it sees the cleared answers, for example hiding the
            // scan button because availability is now null.
            SetVisibility();
        }


        public bool? IsBurnoutDecision
        {
            get => _isBurnoutTrueSelectedDecision;
            set
            {
                if (_isBurnoutTrueSelectedDecision == value) return;

                _isBurnoutTrueSelectedDecision = value;
                Data.IsBurnout = value;

                if (_suppressProperyChanged) return;

                RaisePropertyChanged();
                if (value.HasValue)
                {
                    IsBurnoutDecisionChanged(value.Value);
                }
            }
        }

        private void IsBurnoutDecisionChanged(bool trueSelected)
        {
            // The argument is ignored; a change only triggers a recompute of visibility.
            SetVisibility();
        }


        public bool? LicenseDiskIsAvailableDecision
        {
            get => _licenseDiskIsAvailableDecision;
            set
            {
                if (_licenseDiskIsAvailableDecision == value) return;

                _licenseDiskIsAvailableDecision = value;
                Data.IsLicenseDiskAvailable = value;

                if (_suppressProperyChanged) return;

                RaisePropertyChanged();

                if (value.HasValue)
                {
                    // Both true and false run the reset handler; only clearing to null skips it.
                    LicenseDiskIsAvailableDecisionChanged(value.Value);
                }
            }
        }

        private void LicenseDiskIsAvailableDecisionChanged(bool isTrue)
        {
            // reset all associated values
            EnteredLicensePlate = string.Empty;
            // The entries are reset to empty strings, not null, through the properties, so
            // notifications are raised.
            EnteredVin = string.Empty;

            Data.LicenseDisk = null;
            Data.IsLicenseDiskDetailCorrect = null;
            // If the decision was already null this does nothing; otherwise it writes null into
            // Data and notifies.
            ScannedDetailsAreCorrectDecision = null;

            SetVisibility();
        }

        #endregion
    }
}
