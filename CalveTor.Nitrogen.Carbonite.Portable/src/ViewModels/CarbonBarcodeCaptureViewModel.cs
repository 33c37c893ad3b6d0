/*
 * Backs a barcode-scanning workflow step: the scan command opens the device scanner on the main
 * thread, checks the result against the expected type and the data item's name, stores the text in
 * the workflow data instance and then advances the step.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class CarbonBarcodeCaptureViewModel : CarbonDataInstanceViewModel
	{
		private readonly BarcodeCapturePresentation _presentation;
		private RelayCommand _scanBarcodeCommand;
		private BarcodeFormat _format;
		private bool _displayScannedValue;

		public CarbonBarcodeCaptureViewModel(BarcodeCapturePresentation presentation, Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId, dataInstance)
		{
			_presentation = presentation;

			_format = presentation.Format;
		    _displayScannedValue = presentation.DisplayScannedValue;
		}

		public string Value
		{
			get { return (string)WorkflowDataInstance.Value; }
			set
			{
				// Unchanged text causes no write and no Value notification.
				if ((string)WorkflowDataInstance.Value == value)
					return;

				WorkflowDataInstance.Value = value;
				RaisePropertyChanged("Value");
			}
		}

		/// <summary>
		/// Value's setter doesn't notify this property, so ScanBarcode raises it itself after a
		/// scan that passes the check.
		/// </summary>
		public bool HasScannedValue
		{
			get { return !string.IsNullOrWhiteSpace(Value); }	  
		}

		public RelayCommand ScanBarcodeCommand
		{
			// Built once on first access and reused; CanScanBarcode returns true, so the command
			// is always enabled.
			get { return _scanBarcodeCommand ?? (_scanBarcodeCommand = new RelayCommand(ScanBarcode, CanScanBarcode)); }
		}

		bool CanScanBarcode()
		{
			return true;
		}

		void ScanBarcode()
        { 
		    // ScanBarcode returns at once; the scan and every property update run later inside
		    // this main-thread callback.
		    Device.BeginInvokeOnMainThread(async () =>
		    { 
		        try
		        {
		            BarcodeType type;
		            // Twod maps to DataMatrix, QrCode to QrCode, and all other formats to Other.
		            switch (_format)
                    {
                        case BarcodeFormat.Twod:
                            type = BarcodeType.DataMatrix;
                            break;
                        case BarcodeFormat.QrCode:
                            type = BarcodeType.QrCode;
                            break;
                        default:
                            // Default barcode to any type.  The user can hit cancel otherwise on the 
                            // barcode page and resume the workflow.
                            type = BarcodeType.Other;
                            break;
                    }

                    var barcodeService = Container.Current.Resolve<IBarcodeService>();
                    // ConfigureAwait(true) resumes on the UI context, so the property updates
                    // below stay on the main thread.
                    var result = await barcodeService.ScanAsync(type).ConfigureAwait(true);

					// A scan that fails the check leaves Value and the step unchanged.
					if (ScannerHelper.ScanResultAsExpected(result, type, WorkflowDataInstance.Data.Name))
					{    
						Value = result.Text;
						
						// updates the status text in the UI.
						RaisePropertyChanged("HasScannedValue");

						// moves the workflow forward.  
						AdvanceStepIfRequired();
					}
				}
				catch(Exception ex)
				{
					// Errors from resolving the service, scanning or advancing are logged and not
					// rethrown.
					Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
            });
		}
	}
}
