/*
 * Renders one data item's caption and current value onto a page container as Xamarin.Forms views.
 * Visit(DataItemValuePresentation) is the entry point: it builds the caption, creates a grid in
 * _grid and calls dataItem.Accept(this). That call double-dispatches to the overload for the
 * item's concrete type. Each typed overload reads _dataInstance.Value, turns it into display text
 * and places a label in column 2 of _grid, while the list overload appends rows straight to the
 * page instead. The typed overloads depend on _grid having been set by the entry point first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Carbon;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors {
	/// <summary>
	/// Dataitem value presentation visitor.
	/// </summary>
	public class DataItemValuePresentationVisitor : CarbonVisitor {
		/// <summary>
		/// Container that every visit appends to; views appear in the order they are added.
		/// </summary>
		readonly IViewContainer<View> _page;
		private readonly DataInstance _dataInstance;
		/// <summary>
		/// Set on each entry visit to the presentation currently being rendered.
		/// </summary>
		DataItemValuePresentation _dataItemValuePresentation;
		/// <summary>
		/// Grid of the presentation being rendered, replaced on each entry visit and read by the
		/// typed overloads, which add their value label at column 2, row 0.
		/// </summary>
		CarbonGrid _grid;
		/// <summary>
		/// Passed along with each item name to ApplyTypeAndCarbonNameAsStyleId for every view this
		/// visitor creates.
		/// </summary>
		private readonly string _styleModifier;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalveTor.Nitrogen.Carbonite.Portable.Visitors.DataItemValuePresentationVisitor"/> class.
		/// </summary>
		/// <param name="page">Page.</param>
		/// <param name="dataInstance">Data instance.</param>
		/// <param name="styleModifier">Style modifier.</param>
		public DataItemValuePresentationVisitor (IViewContainer<View> page, DataInstance dataInstance, string styleModifier = null)
		{
			_page = page;
			_dataInstance = dataInstance;
			_styleModifier = styleModifier;
		}

		/// <summary>
		/// Visit the specified presentation.
		/// </summary>
		/// <param name="presentation">Presentation.</param>
		public override void Visit (DataItemValuePresentation presentation)
		{
			if (!presentation.VisibleIfNotSet) {
				// Hides the whole presentation, adding nothing to the page, when the value is null
				// or is exactly an empty string; a non-string value such as a boxed 0 or false
				// still shows. Presentations with VisibleIfNotSet always render.
				if (_dataInstance?.Value == null || ((object)string.Empty).Equals (_dataInstance.Value)) {
					return;
				}
			}

			this._dataItemValuePresentation = presentation;
			var dataItem = _dataItemValuePresentation.DataItem;

			var lblCaption = new CarbonLabel {
				Text = _dataItemValuePresentation.Caption
			};

			lblCaption.ApplyTypeAndCarbonNameAsStyleId (dataItem.Name, _styleModifier);

			lblCaption.FontAttributes = FontAttributes.Bold; 

			lblCaption.HorizontalOptions = LayoutOptions.StartAndExpand;
			lblCaption.VerticalOptions = LayoutOptions.Center;

			// Horizontal puts caption and value side by side in one grid row; otherwise the
			// caption sits above a grid that holds the value.
			if (presentation.Orientation == OrientationType.Horizontal) {
				_grid = new CarbonGrid ();
				// Star weights 1, 5, 3, 0 total 9, so the caption column gets 5/9 of the width,
				// the value column 3/9, the first column a 1/9 margin and the last column nothing.
				_grid.ColumnDefinitions.Add (new ColumnDefinition{ 
					Width = new GridLength (1, GridUnitType.Star)
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (5, GridUnitType.Star) 
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (3, GridUnitType.Star) 
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (0, GridUnitType.Star) 
				});

				_grid.RowDefinitions.Add (new RowDefinition ());

				_grid.Padding = new Thickness (0);

				lblCaption.HorizontalOptions = LayoutOptions.FillAndExpand;

				_grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				_grid.VerticalOptions = LayoutOptions.Start;

				_grid.Children.Add (lblCaption, 1, 0);

				// The data item visit adds its value label to column 2 of _grid, or list rows to
				// the page, so _grid goes onto the page first and the rows follow its caption.
				this._page.Children.Add (_grid);

				dataItem.Accept(this);
			} else {
				_grid = new CarbonGrid ();
				// Weights 1, 0, 8, 1 total 10: the value in column 2 takes 8/10 with a 1/10 margin
				// on each side, and column 1 takes no width.
				_grid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = GridLength.Star
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (0, GridUnitType.Star) 
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition { 
					Width = new GridLength (8, GridUnitType.Star) 
				});
				_grid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = GridLength.Star
				});

				_grid.RowDefinitions.Add (new RowDefinition ());

				_grid.Padding = new Thickness (0);

				lblCaption.HorizontalOptions = LayoutOptions.FillAndExpand;

				_grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				_grid.VerticalOptions = LayoutOptions.Start;

				// The caption goes straight onto the page above the grid, so a list item's rows,
				// which the visit adds to the page, land between the caption and the grid.
				this._page.Children.Add (lblCaption);

				dataItem.Accept (this);
				// Added only after the visit has placed the value label in it.
				this._page.Children.Add (_grid);
			}
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (FreeStringDataItem carbonObject)
		{
			// A non-string value yields null text rather than its ToString.
			string data = _dataInstance.Value as string;

			var lblValue = new CarbonLabel {
				Text = data
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (BooleanDataItem carbonObject)
		{
			// Only a boxed bool converts; null or any other type leaves the label empty.
			var val = _dataInstance.Value as bool?;
			string display = "";

			if (val.HasValue) {
				display = val.Value ? "Yes" : "No";
			}

			var lblValue = new CarbonLabel {
				Text = display
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		public override void Visit (TernaryDataItem carbonObject)
		{
			// Settings come from the instance's Data, not from the visited carbonObject; if Data
			// is not a TernaryDataItem, di is null and the numeric path is taken.
			var di = _dataInstance.Data as TernaryDataItem; 
			string s = string.Empty;

			if (_dataInstance.Value != null) {

				// String storage shows the stored text as it is, or nothing when it is empty or
				// not a string.
				if (di != null && di.StoreStringValues) {
					string insValue = _dataInstance.Value as string;

					if (!string.IsNullOrEmpty (insValue)) {
						s = insValue;
					}
				} else {
					// Numeric storage needs the value to be a boxed int, since unboxing anything
					// else throws InvalidCastException. 0, 1 and 2 map to FalseValue, TrueValue
					// and TernaryValue. For example, 2 with no TernaryValue shows "2", and any
					// other number leaves the label empty.
					var tdi = (int)_dataInstance.Value;
					switch (tdi) {
					case 0:
						s = string.IsNullOrEmpty (di?.FalseValue) ? tdi.ToString () : di.FalseValue;
						break; 
					case 1:
						s = string.IsNullOrEmpty (di?.TrueValue) ? tdi.ToString () : di.TrueValue;
						break;
					case 2:
						s = string.IsNullOrEmpty (di?.TernaryValue) ? tdi.ToString () : di.TernaryValue;
						break;
					}
				}
			}

			var lblValue = new CarbonLabel {
				Text = s
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (ChoiceDataItem carbonObject)
		{
			// Shows the pair's Value, not its Key; anything that is not such a pair shows "not
			// specified".
			var pair = _dataInstance.Value as KeyValuePair<string, string>?;
			string value = "not specified";

			if (pair.HasValue) {
				value = pair.Value.Value;
			}

			var lblValue = new CarbonLabel {
				Text = value
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (SelectionDataItem carbonObject)
		{
			string value = "Not Specified";
			var pair = _dataInstance.Value as KeyValuePair<string, string>?;
			// A pair with empty text and a value that is neither a pair nor a string both keep
			// "Not Specified"; a plain non-empty string is shown as it is.
			if (pair.HasValue) {
				if (!string.IsNullOrEmpty (pair.Value.Value)) {
					value = pair.Value.Value;
				}
			} else {
				string data = _dataInstance.Value as string;
				if (!string.IsNullOrEmpty (data)) {
					value = data;
				}
			}

			var lblValue = new CarbonLabel {
				Text = value
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (ListDataItem carbonObject)
		{
			// Without a DictionaryMessage no rows are added and nothing goes into _grid.
			DictionaryMessage entries = _dataInstance.Value as DictionaryMessage;
			if (entries == null)
				return;

			foreach (var entry in entries.Keys) {
				// Each entry's value must be a string or null for this cast to succeed; the keys
				// themselves are never shown.
				string val = (string)entries [entry];

				var lblEntry = new CarbonLabel { Text = val };
				lblEntry.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

				// Each entry gets its own styled stack layout, added directly to the page rather
				// than into _grid, one row per entry in Keys order.
				var layout = new CarbonStackLayout ();
				layout.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);
				layout.Children.Add (lblEntry);

				_page.Children.Add (layout);
			}
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (StockIdDataItem carbonObject)
		{
			string id = _dataInstance.Value as string;
			string display = "not specified";

			if (!string.IsNullOrEmpty (id)) {
				// Shows the last path segment: "a/b/c" shows "c", an id with no slash shows whole,
				// and a trailing slash gives an empty label.
				display = id.Split ('/').Last ();
			}

			var lblStockId = new CarbonLabel {
				Text = display
			};

			lblStockId.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblStockId, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (StockTakeDataItem carbonObject)
		{
			var stData = _dataInstance.Value as StockTakeData;
			string s = "not specified";

			if (stData != null) {
				var stDataString = new StringBuilder ();

				stDataString.AppendLine ("Stock Take:");
				// A missing date leaves the text after its label empty; a set date uses a fixed
				// day-month-year, 24-hour format.
				stDataString.AppendLine (" Started: " + (stData.DateStarted.HasValue? stData.DateStarted.Value.ToString("dd-MM-yyyy HH:mm:ss") : string.Empty));
				stDataString.AppendLine (" Ended: " + (stData.DateEnded.HasValue? stData.DateEnded.Value.ToString("dd-MM-yyyy HH:mm:ss") : string.Empty));
				stDataString.AppendLine (string.Format (" Count: {0}", stData.StockTakeItems.Count));

				// Aggregate without a seed throws on an empty sequence, so this guard is needed;
				// items A and B become two tab-prefixed lines joined by a newline under " Items:".
				if (stData.StockTakeItems.Any ()) {
					var itemdata = stData.StockTakeItems.Select (item => "\t" + item)
				                          .Aggregate ((current, next) =>
				                                      current + "\n" + next);

					stDataString.AppendLine (" Items:\n" + itemdata);
				}

				s = stDataString.ToString ();
			}

			var lblValue = new CarbonLabel {
				Text = s
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}

		/// <summary>
		/// Visit the specified carbonObject.
		/// </summary>
		/// <param name="carbonObject">Carbon object.</param>
		public override void Visit (VehicleIdentificationDataItem carbonObject)
		{
			var vehicleData = _dataInstance.Value as VehicleIdentificationData;
			string display = "not specified";

			if (vehicleData != null) {
				var displayRaw = new StringBuilder ();

				// The identifiable line is written only when identification is explicitly false,
				// so it always reads No.
				if (vehicleData.IsIdentificationPossible != null) {
					if (!vehicleData.IsIdentificationPossible.Value) {
						displayRaw.AppendLine (" Identifyable: " + (vehicleData.IsIdentificationPossible.Value ? "Yes" : "No"));
					}
				}
				// Burnout is shown only when it is set and identification is explicitly false.
				if (vehicleData.IsBurnout != null) {
					if (vehicleData.IsIdentificationPossible != null) {
						if (!vehicleData.IsIdentificationPossible.Value) {
							displayRaw.AppendLine (" Burnout: " + (vehicleData.IsBurnout.Value ? "Yes" : "No"));
						}
					}
				}

				// Writes the No line when availability is unknown or identification is explicitly
				// false; the next check writes its own line when availability is explicitly false,
				// so both lines can appear.
				if (vehicleData.IsLicenseDiskAvailable == null || vehicleData.IsIdentificationPossible != null && !vehicleData.IsIdentificationPossible.Value) {
					displayRaw.AppendLine (" Disk available: No");
				}
				if (vehicleData.IsLicenseDiskAvailable != null) {
					if (!vehicleData.IsLicenseDiskAvailable.Value) {
						displayRaw.AppendLine (" Disk available: " + (vehicleData.IsLicenseDiskAvailable.Value ? "Yes" : "No"));
					}
				}
				// Scanned details appear only when a license disk is present; its fields are
				// concatenated as they are, so a null field leaves the text after its label empty.
				if (vehicleData.LicenseDisk != null) {		
					displayRaw.AppendLine (" Scanned Plate: " + vehicleData.LicenseDisk.LicensePlateNumber);
					displayRaw.AppendLine (" Scanned VIN: " + vehicleData.LicenseDisk.Vin);
					displayRaw.AppendLine (" Scanned Make/Model: " + vehicleData.LicenseDisk.Make + " " + vehicleData.LicenseDisk.Model);
					displayRaw.AppendLine (" Scanned Colour: " + vehicleData.LicenseDisk.Color);

					if (vehicleData.IsLicenseDiskDetailCorrect != null) {
						displayRaw.AppendLine (" Scanned correctly: " + (vehicleData.IsLicenseDiskDetailCorrect.Value ? "Yes" : "No"));
					}
				}
				// Entered values and the reference are skipped when null, empty or whitespace.
				if (!string.IsNullOrWhiteSpace (vehicleData.EnteredLicensePlateNumber)) {
					displayRaw.AppendLine (" Entered Plate: " + vehicleData.EnteredLicensePlateNumber);
				}
				if (!string.IsNullOrWhiteSpace (vehicleData.EnteredVin)) {
					displayRaw.AppendLine (" Entered VIN: " + vehicleData.EnteredVin);
				}
				if (!string.IsNullOrWhiteSpace (vehicleData.Reference)) {
					displayRaw.AppendLine (" Reference: " + vehicleData.Reference);
				}

				// Every line ends with the newline from AppendLine; an object with no qualifying
				// fields shows an empty label rather than "not specified".
				display = displayRaw.ToString ();
			}

			var lblValue = new CarbonLabel {
				Text = display
			};

			lblValue.ApplyTypeAndCarbonNameAsStyleId (carbonObject.Name, _styleModifier);

			_grid.Children.Add (lblValue, 2, 0);
		}
	}
}
