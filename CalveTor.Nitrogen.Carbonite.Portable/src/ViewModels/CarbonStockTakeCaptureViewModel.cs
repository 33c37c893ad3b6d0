/*
 * View model for capturing a stock take as a list of StockTakeItem records stored in the workflow
 * data instance, with one record selected at a time through SelectedIndex and SelectedItem. Each
 * scan command gets a barcode from IBarcodeService and checks it with ScannerHelper. It then
 * passes the text through a Scanned*Result setter, which writes into the selected item, stamps the
 * start and end dates and sends a save request message. With EnableAutoScan on, each setter
 * schedules a two-second pause, then adds an empty item and restarts the same scan, forming a
 * capture loop. Navigation, add, remove and clear keep SelectedIndex and SelectedItem in step; the
 * SelectedItem setter refreshes the bound properties and command states.
 */
using System;
using System.Collections.Generic;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using System.Linq;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Common.Helpers;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Diagnostic;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class CarbonStockTakeCaptureViewModel 
		: CarbonDataInstanceViewModel
		, IScanRecipient
	{
		private RelayCommand _viewPreviousCommand;
		private RelayCommand _viewNextCommand;
		private StockTakeItem _selectedItem;
		private RelayCommand _clearListCommand;
		private RelayCommand _scanBarcodeCommand;
		private RelayCommand _scanCustomIdCommand;
		private RelayCommand _scanLicenseDiskCommand;
		private RelayCommand _addItemCommand;
		private RelayCommand _removeItemCommand;

		/// <summary>
		/// Write-only target for license disk scans. Null or whitespace text is not stored, but the
		/// auto-scan loop still continues, so a blank scan does not stop it.
		/// </summary>
		public string ScannedLicenseDiskResult
		{
			set { 
				if (!string.IsNullOrWhiteSpace (value))
				{
					SetLicenseDiskValue (value);
				}

				if (EnableAutoScan) {
					Device.BeginInvokeOnMainThread (AutoStartNextLicenseDiskScan);
				}
			}
		}

		/// <summary>
		/// Runs on the main thread. The two-second pause lets the scanner settle before the next
		/// scan. EnableAutoScan is read again after the pause because the user may have turned it
		/// off meanwhile.
		/// </summary>
		private void AutoStartNextLicenseDiskScan ()
		{
			//hacky, but it allows some time for the scanner to pause
			Device.BeginInvokeOnMainThread(async () => {
				try{
					// ConfigureAwait(true) keeps the continuation on the captured main-thread
					// context, where AddItem and the scan launch are posted.
					await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(true);
					if (EnableAutoScan) { //check if the setting is still enabled
						// The new item is added and selected before the scan starts, so the next
						// result fills a fresh record instead of overwriting the one just
						// captured.
						AddItem ();
						ScanLicenseDisk ();
					}
				}catch(Exception ex) {
					Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		/// <summary>
		/// Stock ID counterpart of ScannedLicenseDiskResult. Here only null or empty text is
		/// skipped; whitespace is stored.
		/// </summary>
		public string ScannedResult {
			set { 
				if (!string.IsNullOrEmpty (value)) {
					SetStockIdValue (value);
				}

				if (EnableAutoScan) {
					Device.BeginInvokeOnMainThread (AutoStartNextStockIdScan);
				}
			}
		}

		/// <summary>
		/// Same delay-and-recheck loop as the license disk variant, restarting the Code39 stock ID
		/// scan.
		/// </summary>
		private void AutoStartNextStockIdScan ()
		{
			//hacky, but it allows some time for the scanner to pause
			Device.BeginInvokeOnMainThread(async () => {
				try{
					await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(true);
					if (EnableAutoScan) { //check if the setting is still enabled
						AddItem ();
						ScanBarcode ();
					}
				}catch(Exception ex) {
					Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		/// <summary>
		/// Custom ID counterpart. The value is stored only when non-empty, and auto-scan continues
		/// regardless.
		/// </summary>
		public string ScannedCustomIdResult {
			set {
				if (!string.IsNullOrEmpty (value)) {
					SetCustomIdValue (value);
				}

				if (EnableAutoScan) {
					Device.BeginInvokeOnMainThread (AutoStartNextCustomIdScan);
				}
			}
		}

		/// <summary>
		/// Same loop again, restarting the custom ID scan after adding an empty item.
		/// </summary>
		private void AutoStartNextCustomIdScan ()
		{
			//hacky, but it allows some time for the scanner to pause
			Device.BeginInvokeOnMainThread(async () => {
				try{
					await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(true);
					if (EnableAutoScan) { //check if the setting is still enabled
						AddItem ();
						ScanCustomId ();
					}
				}catch(Exception ex) {
					Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		/// <summary>
		/// Expects a selected item; the scan commands are only enabled when SelectedItem is
		/// non-null. The disk object is created on first use and only its RawData is set. The
		/// property change is raised because SelectedLicensePlateNumber is read from that object.
		/// </summary>
		private void SetLicenseDiskValue(string value)
		{
			if(SelectedItem.ScannedLicenseDisk == null)
			{
				SelectedItem.ScannedLicenseDisk = new VehicleLicenseDiskData ();
			}

			SelectedItem.ScannedLicenseDisk.RawData = value;

			SetStockTakeDate ();

			RaisePropertyChanged (() => SelectedLicensePlateNumber);
			RequestSaveWorkflowData ();
		}

		/// <summary>
		/// Same pattern for the stock ID. SelectedStockId is read from ScannedStockId.StockId, so
		/// the change notification lets bindings read it again.
		/// </summary>
		private void SetStockIdValue(string value)
		{
			if(SelectedItem.ScannedStockId == null)
			{
				SelectedItem.ScannedStockId = new StockItem ();
			}
			SelectedItem.ScannedStockId.RawData = value;

			SetStockTakeDate ();

			RaisePropertyChanged (() => SelectedStockId);
			RequestSaveWorkflowData ();
		}

		private void SetCustomIdValue(string value)
		{
			SelectedItem.CustomId = value;

			SetStockTakeDate ();

			RaisePropertyChanged (() => SelectedCustomId);
			RequestSaveWorkflowData ();
		}

		/// <summary>
		/// Saving happens elsewhere: this only sends WorkflowSaveProgressRequestedEvent through the
		/// messenger for whatever listens for it.
		/// </summary>
		private void RequestSaveWorkflowData()
		{
			Messaging.Send (new WorkflowSaveProgressRequestedEvent ());
		}

		/// <summary>
		/// Cast with 'as', so this is null if the instance value holds some other type.
		/// </summary>
		public StockTakeData StockTakeData => WorkflowDataInstance.Value as StockTakeData;

		/// <summary>
		/// A new instance gets an empty list, leaving SelectedIndex at 0 and SelectedItem null. A
		/// resumed one selects its last item; with 3 items, SelectedIndex becomes 2.
		/// </summary>
		public CarbonStockTakeCaptureViewModel (Guid workflowInstanceId, DataInstance dataInstance)
			: base (workflowInstanceId, dataInstance)
		{
			if (dataInstance.Value == null) {
				StockTakeData data = new StockTakeData {
					StockTakeItems = new List<StockTakeItem> ()
				};
				WorkflowDataInstance.Value = data;
			} else {
				// A resumed instance with an empty list keeps SelectedIndex 0 and no selection.
				if (StockTakeData.StockTakeItems.Any ()) {
					SelectedIndex = StockTakeData.StockTakeItems.Count - 1;
					SelectedItem = StockTakeData.StockTakeItems [SelectedIndex];
				}
				RaisePropertyChanged (() => SelectedPosition);
				RaisePropertyChanged (() => SelectedStockId);
				RaisePropertyChanged (() => SelectedTenantId);
			}
		}

		public int StockCount => StockTakeData.StockTakeItems.Count;

		public string SelectedPosition 
		{
			get 
			{
				if(StockTakeData?.StockTakeItems?.Any() == true)
				{            
					// SelectedIndex is zero-based; index 2 in a list of 5 shows "Item 3 of 5".
					return $"Item {SelectedIndex + 1} of {StockTakeData?.StockTakeItems?.Count}";
				}

				return "<no items>";
			}        
		}

		/// <summary>
		/// Enable AutoScan. Only used within this context.
		/// </summary>
		/// <value><c>true</c> if enable auto scan; otherwise, <c>false</c>.</value>
		public bool EnableAutoScan { get; set; }

		public string SelectedStockId => SelectedItem?.ScannedStockId?.StockId;

		public string SelectedCustomId
		{
			get
			{
				return SelectedItem?.CustomId;
			}
			set
			{
				if (SelectedItem == null)
					return;

				SelectedItem.CustomId = value;

				SetStockTakeDate ();
			}
		}

		/// <summary>
		/// DateStarted is set once, on the first edit. DateEnded moves forward on every edit, so it
		/// holds the time of the latest capture.
		/// </summary>
		private void SetStockTakeDate ()
		{
			if(!StockTakeData.DateStarted.HasValue)
				StockTakeData.DateStarted = DateTimeOffset.Now; //do not touch this value if it already exists, as it means that the workflow was resumed partially through a data capture

			StockTakeData.DateEnded = DateTimeOffset.Now;
		}

		public string SelectedLicensePlateNumber => SelectedItem?.ScannedLicenseDisk?.LicensePlateNumber;

		public string SelectedEnteredLicensePlateNumber
		{
			get
			{
				return SelectedItem?.EnteredLicensePlate;
			}
			set
			{
				if (SelectedItem == null)
					return;

				SelectedItem.EnteredLicensePlate = value;

				SetStockTakeDate ();
			}
		}

		public string SelectedTenantId => "";

		public string LastScanResult { get; set; }

		public bool CustomEntryEnabled => SelectedItem != null;

		/// <summary>
		/// The setter does not compare old and new values; every assignment raises all the
		/// dependent notifications.
		/// </summary>
		public StockTakeItem SelectedItem 
		{ 
			get 
			{ 
				return _selectedItem; 
			} 
			set 
			{ 
				_selectedItem = value; 
				SelectedItemChanged(); 
			} 
		}

		private void SelectedItemChanged()
		{
			RaisePropertyChanged(() => SelectedPosition);
			RaisePropertyChanged(() => SelectedStockId);
			RaisePropertyChanged(() => SelectedTenantId);
			RaisePropertyChanged(() => SelectedCustomId);
			RaisePropertyChanged(() => SelectedLicensePlateNumber);
			RaisePropertyChanged(() => SelectedEnteredLicensePlateNumber);
			RaisePropertyChanged(() => CustomEntryEnabled);
			// Every command's CanExecute depends on SelectedItem or SelectedIndex, so each is
			// re-evaluated after a selection change. ClearListCommand is not included and is
			// refreshed by its callers.
			ViewNextCommand.RaiseCanExecuteChanged ();
			ViewPreviousCommand.RaiseCanExecuteChanged ();
			AddItemCommand.RaiseCanExecuteChanged ();
			RemoveItemCommand.RaiseCanExecuteChanged ();
			ScanCustomIdCommand.RaiseCanExecuteChanged ();
			ScanBarcodeCommand.RaiseCanExecuteChanged();
			ScanLicenseDiskCommand.RaiseCanExecuteChanged ();
		}

		/// <summary>
		/// Raises no change notification, so callers set it before assigning SelectedItem; the
		/// SelectedItem setter then publishes the new position. It holds -1 after the list is
		/// cleared.
		/// </summary>
		public int SelectedIndex { get; set; }

		#region ViewPreviousCommand
		public RelayCommand ViewPreviousCommand
		{
			get
			{
				return _viewPreviousCommand ?? (_viewPreviousCommand = new RelayCommand(ViewPrevious, CanViewPrevious));
			}
		}

		/// <summary>
		/// CanViewPrevious keeps the index above 0 before the decrement, so the lookup stays in
		/// range.
		/// </summary>
		private void ViewPrevious()
		{
			SelectedIndex--;
			SelectedItem = StockTakeData.StockTakeItems [SelectedIndex];
		}

		private bool CanViewPrevious()
		{
			return SelectedIndex > 0;
		}
		#endregion

		#region ViewNextCommand
		public RelayCommand ViewNextCommand
		{
			get
			{
				return _viewNextCommand ?? (_viewNextCommand = new RelayCommand(ViewNext, CanViewNext));
			}
		}

		private void ViewNext()
		{
			SelectedIndex++;
			SelectedItem = StockTakeData.StockTakeItems [SelectedIndex];
		}

		/// <summary>
		/// The lifted nullable comparison returns false when the data or list is null. With 3 items
		/// the maximum index is 2: index 1 gives true and index 2 gives false. After a clear, -1
		/// &lt; -1 is false.
		/// </summary>
		private bool CanViewNext()
		{
			var currentIndex = SelectedIndex;
			var listMaxIndex = StockTakeData?.StockTakeItems?.Count - 1;
			return currentIndex < listMaxIndex;
		}
		#endregion

		#region ClearListCommand
		public RelayCommand ClearListCommand
		{
			get
			{
				return _clearListCommand ?? (_clearListCommand = new RelayCommand(ClearList, CanClearList));
			}
		}

		/// <summary>
		/// Only shows the confirmation prompt; PerformClearList is the action handed to
		/// DisplayAlertHelper.
		/// </summary>
		private void ClearList()
		{
			var dto = new DisplayAlertData ("Deleting all captured tags", "Are you sure you want to clear all the captured stock items?", "Yes", "No");
			DisplayAlertHelper.PromptUserOnMainThread (Application.Current.MainPage, dto, PerformClearList);
		}

		/// <summary>
		/// The index of -1 means no selection. ViewNext, ViewPrevious and ClearList are refreshed
		/// explicitly because the list contents changed as well.
		/// </summary>
		private void PerformClearList()
		{
			StockTakeData.ClearData ();
			SelectedIndex = -1;
			SelectedItem = null;

			ViewNextCommand.RaiseCanExecuteChanged ();
			ViewPreviousCommand.RaiseCanExecuteChanged ();
			ClearListCommand.RaiseCanExecuteChanged ();
		}

		private bool CanClearList()
		{
			return StockTakeData?.StockTakeItems?.Any() == true;
		}
		#endregion

		#region ScanBarcodeCommand

		public RelayCommand ScanBarcodeCommand
		{
			get
			{
				return _scanBarcodeCommand ?? (_scanBarcodeCommand = new RelayCommand(ScanBarcode, CanScanBarcode));
			}
		}

		/// <summary>
		/// Asks for a Code39 barcode and stores the text through ScannedResult only if
		/// ScannerHelper accepts the result. Any exception is logged inside the posted callback
		/// instead of escaping it.
		/// </summary>
		private void ScanBarcode()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				try{
					var barcode = await Container.Current.Resolve<IBarcodeService>().ScanAsync(BarcodeType.Code39).ConfigureAwait(true);
					if (ScannerHelper.ScanResultAsExpected (barcode, BarcodeType.Code39, "Stock ID"))
					{
						ScannedResult = barcode.Text;
					}
				}catch(Exception ex){
					Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		private bool CanScanBarcode()
		{
			return SelectedItem != null; //only works if we have a record to update
		}
		#endregion

		#region ScanCustomIdCommand

		public RelayCommand ScanCustomIdCommand
		{
			get
			{
				return _scanCustomIdCommand ?? (_scanCustomIdCommand = new RelayCommand(ScanCustomId, CanScanCustomId));
			}
		}

		/// <summary>
		/// Same Code39 scan flow, with the result routed to the custom ID.
		/// </summary>
		private void ScanCustomId()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				try{
					var barcode = await Container.Current.Resolve<IBarcodeService>().ScanAsync(BarcodeType.Code39).ConfigureAwait(true);
					if (ScannerHelper.ScanResultAsExpected (barcode, BarcodeType.Code39, "Custom ID"))
					{
						ScannedCustomIdResult = barcode.Text;
					}
				}catch(Exception ex){
					Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}
			});
		}

		private bool CanScanCustomId()
		{
			return SelectedItem != null; //only works if we have a record to update
		}
		#endregion

		#region ScanLicenseDiskCommand

		public RelayCommand ScanLicenseDiskCommand
		{
			get
			{
				return _scanLicenseDiskCommand ?? (_scanLicenseDiskCommand = new RelayCommand(ScanLicenseDisk, CanScanLicenseDisk));
			}
		}

		/// <summary>
		/// License disks use Pdf417, not Code39; accepted text goes through
		/// ScannedLicenseDiskResult.
		/// </summary>
		private void ScanLicenseDisk()
		{
			Device.BeginInvokeOnMainThread(async () =>
				{
					try{
						var barcode = await Container.Current.Resolve<IBarcodeService>().ScanAsync(BarcodeType.Pdf417).ConfigureAwait(true);
						if (ScannerHelper.ScanResultAsExpected (barcode, BarcodeType.Pdf417, "Vehicle License Disk"))
						{
							ScannedLicenseDiskResult = barcode.Text;
						}
					}catch(Exception ex){
						Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
					}
			});
		}

		private bool CanScanLicenseDisk()
		{
			return SelectedItem != null; //only works if we have a record to update
		}
		#endregion

		#region AddItemCommand
		public RelayCommand AddItemCommand
		{
			get
			{
				return _addItemCommand ?? (_addItemCommand = new RelayCommand(AddItem, CanAddItem));
			}
		}

		/// <summary>
		/// Appends an empty item and selects it. SelectedIndex is set before SelectedItem so that
		/// SelectedPosition and the CanExecute checks raised by the setter see the new index.
		/// </summary>
		private void AddItem()
		{
			var newItem = new StockTakeItem ();
			StockTakeData.StockTakeItems.Add (newItem);
			LastScanResult = "Empty item added.";
			RaisePropertyChanged(() => LastScanResult);
			ClearListCommand.RaiseCanExecuteChanged ();

			SelectedIndex = StockTakeData.StockTakeItems.Count - 1;
			SelectedItem = newItem;

			RequestSaveWorkflowData ();
		}

		/// <summary>
		/// Always enabled, so the first item can be added when nothing is selected.
		/// </summary>
		private bool CanAddItem()
		{
			return true;
		}
		#endregion

		#region RemoveItemCommand

		public RelayCommand RemoveItemCommand
		{
			get
			{
				return _removeItemCommand ?? (_removeItemCommand = new RelayCommand(RemoveItem, CanRemoveItem));
			}
		}

		private void RemoveItem()
		{
			if (SelectedItem == null) {
				return;
			}

			// The item's string form is shown in the confirmation text.
			var dto = new DisplayAlertData("Confirm Removal", $"{SelectedItem}\nAre you sure you want to remove this item?", "Yes", "No");
			DisplayAlertHelper.PromptUserOnMainThread(Application.Current.MainPage, dto, PerformRemoveItem);
		}

		/// <summary>
		/// The selection moves to the previous item. With [A,B,C], removing B at index 1 selects A.
		/// Removing the item at index 0 gives -1, which is raised back to 0 when items remain.
		/// Removing the last item leaves -1 and no selection.
		/// </summary>
		private void PerformRemoveItem()
		{
			StockTakeData.StockTakeItems.Remove (SelectedItem);
			SelectedIndex--;
			if (SelectedIndex < 0 && StockTakeData.StockTakeItems.Any())
				SelectedIndex = 0;
			SelectedItem = StockTakeData.StockTakeItems.Any() ? StockTakeData.StockTakeItems[SelectedIndex]: null;
			ClearListCommand.RaiseCanExecuteChanged ();

			RequestSaveWorkflowData ();
		}

		private bool CanRemoveItem()
		{
			return SelectedItem != null;
		}
		#endregion
	}
}
