/*
 * Turns presentation nodes of a workflow step into Xamarin.Forms input and display views. Each
 * Visit overload forwards its node to one Present method. That method builds the controls, adds
 * them to the page container in the order it creates them, and binds them to a view model built
 * around the shared workflow id and data instance. The five fields set by the constructor are the
 * only shared state. Most input methods finish by making their view model the page's
 * BindingContext, so when one visitor handles several nodes, the last such method decides the
 * page's context. Style ids mostly come from the data item name plus the optional style modifier,
 * so an item's caption, input and buttons share styling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Behaviors;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.ExtensionMethods;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Visitors;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CheckBoxControl = CalveTor.Nitrogen.Common.Controls.CheckBoxControl;
using DecisionControl = CalveTor.Nitrogen.Common.Controls.DecisionControl;
using AutoCompleteControl = CalveTor.Nitrogen.Common.Controls.AutoCompleteControl;
using CalveTor.Nitrogen.Carbonite.Portable.Converters;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
	/// <summary>
	/// Holds one page, one data instance and one workflow instance for its whole life, so every
	/// node it visits writes into the same page and captures into the same data instance.
	/// </summary>
	public class DataItemCapturePresentationVisitor : CarbonVisitor
	{
		/// <summary>
		/// Choice lists at or above this size always use the autocomplete control, whatever the
		/// presentation's AutoComplete flag says. For example, 99 choices with AutoComplete false
		/// give the list view, while 100 choices give autocomplete.
		/// </summary>
		const int AutoCompleteThreshold = 100;

		/// <summary>
		/// Receives every view this visitor builds, in call order. Most Present methods also cast
		/// it to CarbonStackLayout to set its BindingContext, so it must be a CarbonStackLayout or
		/// those casts throw InvalidCastException.
		/// </summary>
		readonly IViewContainer<View> _page;
		/// <summary>
		/// The value being captured or shown. Several methods read its Value to restore a
		/// selection, and the boolean, ternary and date methods write a default into it when it is
		/// null.
		/// </summary>
		readonly DataInstance _dataInstance;
		readonly WorkflowInstance _workflowInstance;
		/// <summary>
		/// The enclosing presentation rather than the visited node; only the image capture path
		/// reads it, for its UseCustomCamera flag.
		/// </summary>
		readonly Presentation _presentation;
		/// <summary>
		/// Passed unchanged to every ApplyTypeAndCarbonNameAsStyleId call; it defaults to null when
		/// the caller gives none.
		/// </summary>
		readonly string _styleModifier;

		/// <summary>
		/// Only stores references; no views are created until a Visit overload runs.
		/// </summary>
		public DataItemCapturePresentationVisitor (IViewContainer<View> page, DataInstance dataInstance, WorkflowInstance workflowInstance, Presentation presentation, string styleModifier = null)
		{
			_page = page;
			_dataInstance = dataInstance;
			_workflowInstance = workflowInstance;
			_presentation = presentation;
			_styleModifier = styleModifier;
		}

		/// <summary>
		/// Each Visit overload is reached through the CarbonVisitor double dispatch and does
		/// nothing but hand the node to its matching Present method, so layout logic lives in those
		/// methods alone.
		/// </summary>
		public override void Visit (FreeStringDataItemPresentation carbonClass)
		{
			PresentFreeStringDataInput (carbonClass);
		}

		public override void Visit (ImageDataItemPresentation carbonObject)
		{
			PresentImageDataInput (carbonObject);
		}

		public override void Visit (ImageDataItemSignaturePresentation carbonObject)
		{
			PresentImageSignatureDataInput (carbonObject);
		}

		public override void Visit (CaptionText carbonObject)
		{
			PresentCaptionTextInput (carbonObject);
		}

		public override void Visit (BooleanDataItemPresentation carbonObject)
		{
			PresentBooleanDataInput (carbonObject);
		}

		public override void Visit (DateTimeDataItemPresentation carbonObject)
		{
			PresentDateTimeDataInput (carbonObject);
		}

		public override void Visit (TernaryDataItemPresentation carbonObject)
		{
			PresentTernaryDataInput (carbonObject);
		}

		public override void Visit (ChoiceDataItemPresentation carbonObject)
		{
			PresentChoiceDataInput (carbonObject);
		}

		public override void Visit (VehicleLicenseDiskDataItemPresentation carbonObject)
		{
			PresentVehicleLicenseDiskDataInput (carbonObject);
		}

		public override void Visit (VehicleIdentificationDataItemPresentation carbonObject)
		{
			PresentVehicleIdentificationDataInput (carbonObject);
		}

		public override void Visit (StockIdDataItemPresentation carbonObject)
		{
			PresentStockIdDataInput (carbonObject);
		}

		public override void Visit (StockTakeDataItemPresentation carbonObject)
		{
			PresentStockTakeDataInput (carbonObject);
		}

		public override void Visit (DetailTextPresentation carbonObject)
		{
			PresentDetailText (carbonObject);
		}

		public override void Visit (ListDataItemPresentation carbonObject)
		{
			PresentListDataItem (carbonObject);
		}

		public override void Visit (SelectionDataItemPresentation carbonObject)
		{
			PresentSelectionDataItem (carbonObject);
		}

		public override void Visit (DataItemHasValuePresentation carbonObject)
		{
			PresentDataItemHasValue (carbonObject);
		}

		public override void Visit(VehicleDamageDataItemPresentation carbonObject)
		{
			PresentVehicleDamageDataItem (carbonObject);
		}

		public override void Visit (BarcodeDisplayPresentation carbonObject)
		{
			PresentBarcodeDisplay (carbonObject);
		}

		public override void Visit (BarcodeCapturePresentation carbonObject)
		{
			PresentBarcodeCaptureDataInput (carbonObject);
		}

		#region Input

		/// <summary>
		/// Builds a caption, then a horizontal row holding the text input and, optionally, a scan
		/// button and a scanned-state checkbox, all bound to one free string view model.
		/// </summary>
		void PresentFreeStringDataInput (FreeStringDataItemPresentation presentation)
		{
			// The data item name is the style id for the row, the entry, the scan button and the
			// checkbox alike.
			var styleId = presentation.FreeStringDataItem.Name;

			var vm = new CarbonFreeStringItemViewModel (_workflowInstance.Id, _dataInstance);

			// The caption is added to the page before the row, so it sits above the input.
			AddCaptionLabelToPageIfRequired (presentation.Caption, styleId, vm);

		    var stackLayout = new CarbonStackLayout {Orientation = StackOrientation.Horizontal};
		    stackLayout.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
		    stackLayout.BindingContext = vm;
		    stackLayout.Spacing = 0;

		    // Declared as InputView, the shared base of Editor and Entry, so the settings after
		    // the branch apply to whichever control is chosen.
		    InputView entry;
			// Multiline uses an editor 250 units high and lets the row grow vertically. The
			// binding targets Editor.TextProperty because the two controls expose different text
			// properties.
			if (presentation.Multiline) {
				entry = new CarbonEditor { VerticalOptions = LayoutOptions.FillAndExpand, HeightRequest = 250 };
				entry.SetBinding (Editor.TextProperty, new Binding ("Value", BindingMode.TwoWay));
			    stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			} else {
                entry = new CarbonEntry();
				// The two-way binding writes each keystroke back to the view model's Value, which
				// is how typed text reaches the captured data.
				entry.SetBinding (Entry.TextProperty, new Binding ("Value", BindingMode.TwoWay));

                // Capitalisation is only attached to single-line entries; a multiline editor never
                // gets the behaviour, whatever the setting.
                if (presentation.AutomaticCapitalisation != FreeStringCapitalizationType.None)
				    entry.Behaviors.Add(new EntryCapitalizationBehavior(presentation.AutomaticCapitalisation));
			}

			entry.BindingContext = vm;
		    entry.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
			// The expected input type picks the on-screen keyboard, so a change to the expected
			// type alters which keys the user sees.
			entry.Keyboard = presentation.ExpectedInputType.ToKeyboardType ();
			entry.HorizontalOptions = LayoutOptions.FillAndExpand;

            // With manual entry off, the field is disabled, so its value can only arrive through
            // the view model, for example from the scan command.
            if (!presentation.AllowManualEntry)
			    entry.IsEnabled = false;

		    // When ShowValue is false, the entry is never added to the row and is hidden. The row
		    // then fills the width so the scan button and checkbox can take the space.
		    if (!presentation.ShowValue)
		    {
                entry.IsVisible = false;
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
            else
                stackLayout.Children.Add(entry);


            // The scan button binds to ScanDiskCommand on the free string view model; its
            // BindingContext is set explicitly so the binding resolves before the row is attached.
            if (presentation.AllowScan)
            {
				var scanButton = new CarbonButton
				{
					BindingContext = vm,
					Text = "Scan"
				};
				scanButton.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
                scanButton.SetBinding(Button.CommandProperty, new Binding("ScanDiskCommand"));
                stackLayout.Children.Add(scanButton);

                // With the value hidden, a disabled checkbox bound to HasScannedValue is the only
                // sign that a scan has produced a value. The scan button expands to fill the rest
                // of the row.
                if (!presentation.ShowValue)
                {
                    var checkBox = GetCheckBoxInput(vm, "HasScannedValue");
                    checkBox.IsEnabled = false;
                    checkBox.HorizontalOptions = LayoutOptions.End;
                    checkBox.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

                    stackLayout.Children.Add(checkBox);
                    scanButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                }
            }

            // The row is added first and the view model becomes the page context afterwards.
            // Without a CarbonStackLayout page, this cast throws after the row has already been
            // added.
            _page.Children.Add (stackLayout);
			((CarbonStackLayout)_page).BindingContext = vm;
		}

		/// <summary>
		/// Builds an image capture control whose layout depends on the node's orientation: a button
		/// beside a thumbnail for Horizontal, or a button above a large preview for Vertical.
		/// </summary>
		void PresentImageDataInput (ImageDataItemPresentation presentation)
		{
			// UseCustomCamera comes from the enclosing presentation while the description comes
			// from this node's caption, so all image items on one page share the camera choice.
			var vm = new CarbonImageCameraCaptureViewModel (_workflowInstance.Id, _dataInstance) { UseCustomCamera = _presentation.UseCustomCamera, DataItemDescription = presentation.Caption };

			var captureButton = new CarbonButton { BindingContext = vm };
			// The button text is bound rather than fixed, so the caption overrides set on
			// StartCaptureActionText further down change the label shown.
			captureButton.SetBinding (Button.TextProperty, "StartCaptureActionText");
			captureButton.SetBinding (Button.CommandProperty, new Binding ("TakePictureCommand"));

			var styleId = presentation.ImageDataItem.Name;
		    captureButton.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

            var image = new CarbonImage {BindingContext = vm};
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
			image.GestureRecognizers.Add (new TapGestureRecognizer ());
		    image.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

			// One recognizer, bound to TakePictureCommand, is shared by the image and the
			// placeholder, so tapping either the thumbnail or the empty placeholder starts a
			// capture.
			var captureTapRecogniser = new TapGestureRecognizer { BindingContext = vm };
			captureTapRecogniser.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("TakePictureCommand"));

			image.GestureRecognizers.Add (captureTapRecogniser);

			// The placeholder is a plain resource image shown while IsPlaceHolderVisible is true;
			// only the horizontal layout adds it to the page.
			var placeholderImage = new Image { BindingContext = vm };
			placeholderImage.Source = ImageSource.FromResource ("CalveTor.Nitrogen.Carbonite.Portable.Assets.photo.placeholder.png");
			placeholderImage.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsPlaceHolderVisible"));

			placeholderImage.GestureRecognizers.Add (captureTapRecogniser);

			// Any orientation other than Horizontal or Vertical adds no views, but the page
			// context is still set to the view model below.
			switch (presentation.Orientation) {
			case OrientationType.Horizontal:
				image.WidthRequest = 50;
				image.HeightRequest = 50;
				image.HorizontalOptions = LayoutOptions.FillAndExpand;

				placeholderImage.WidthRequest = 45; //5 less than accompanying image for vertical border purposes;
				placeholderImage.HeightRequest = 45;
				placeholderImage.HorizontalOptions = LayoutOptions.FillAndExpand;


				captureButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				captureButton.HeightRequest = 100;

			    // The two star columns split the width 2:1. For example, 300 units of width give
			    // the button 200 and the thumbnail 100, before the platform padding is taken off.
			    var grid = new CarbonGrid ();
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				grid.VerticalOptions = LayoutOptions.Start;
			    
				grid.Padding = new Thickness (GetValueForPlatform());

				// In the horizontal layout a non-blank caption replaces the button text as it is.
				// A blank caption keeps the view model's own text.
				if (!string.IsNullOrWhiteSpace (presentation.Caption))
					vm.StartCaptureActionText = presentation.Caption;

				grid.BindingContext = vm;

				grid.Children.Add (captureButton, 0, 0);
				// The placeholder and the image share cell (1,0). The image is added after it, so
				// it is layered above the placeholder in the same cell.
				grid.Children.Add (placeholderImage, 1, 0);
				grid.Children.Add (image, 1, 0);

				_page.Children.Add (grid);
				break;
			case OrientationType.Vertical:
				var layout = new CarbonStackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical };

				image.WidthRequest = 300;
				image.HeightRequest = 300;
				image.HorizontalOptions = LayoutOptions.FillAndExpand;
				image.VerticalOptions = LayoutOptions.FillAndExpand;

				// The vertical layout prefixes the caption. For example, a caption "Front" makes
				// the button read "Take Picture of Front".
				if (!string.IsNullOrWhiteSpace (presentation.Caption))
					vm.StartCaptureActionText = $"Take Picture of {presentation.Caption}";

				layout.BindingContext = vm;

				layout.Children.Add (captureButton);
				layout.Children.Add (image);

				_page.Children.Add (layout);
				break;
			}

			((CarbonStackLayout)_page).BindingContext = vm;
		}

	    /// <summary>
	    /// Padding for the horizontal image grid: 10 on Android, and 0 on iOS and on any other
	    /// platform through the fallback return.
	    /// </summary>
	    static int GetValueForPlatform()
	    {
	        switch (Device.RuntimePlatform)
	        {
	            case Device.iOS:
	                return 0;
                case Device.Android:
	                return 10;
            }
	        return 0;
	    }

	    /// <summary>
	    /// Builds a fixed 400 by 150 signature box: a light grey image with a grey prompt laid over
	    /// it, all bound to a signature capture view model.
	    /// </summary>
	    void PresentImageSignatureDataInput (ImageDataItemSignaturePresentation presentation)
	    {
			var styleId = presentation.ImageDataItem.Name;
		    AddCaptionLabelToPageIfRequired (presentation.Caption, styleId);

            var vm = new CarbonImageSignatureCaptureViewModel (_workflowInstance.Id, _dataInstance);

			// The grid has a single star cell, so the image and the prompt added later occupy the
			// same area and the prompt sits on top.
			var grid = new CarbonGrid { BindingContext = vm };
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			grid.WidthRequest = 400;
			grid.HeightRequest = 150;
			grid.HorizontalOptions = LayoutOptions.CenterAndExpand;

			var image = new CarbonImage {
				BindingContext = vm,
				WidthRequest = 400,
				HeightRequest = 150,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.FromRgb (240, 240, 240)
			};
			image.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
			image.SetBinding (Image.SourceProperty, new Binding ("ImageSource"));
			// Fill stretches whatever signature image arrives to exactly the 400 by 150 box,
			// without keeping its aspect ratio.
			image.Aspect = Aspect.Fill;

			var prompt = new CarbonLabel {
				Text = "<tap here to sign>",
				BackgroundColor = Color.Transparent,
				TextColor = Color.Gray,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				BindingContext = vm
			};
			// The prompt's visibility follows IsPromptVisible, so the view model decides when the
			// tap hint disappears.
			prompt.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsPromptVisible"));

			// The same recognizer is attached to the grid, the prompt and the image, so a tap
			// anywhere in the box runs CaptureSignatureCommand.
			var taper = new TapGestureRecognizer ();
			taper.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("CaptureSignatureCommand"));
			grid.GestureRecognizers.Add (taper);
			prompt.GestureRecognizers.Add (taper);
			image.GestureRecognizers.Add (taper);

			grid.Children.Add (image);
			grid.Children.Add (prompt);
		    
			var stackLayout = new CarbonStackLayout { Spacing = 0, VerticalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Vertical, BindingContext = vm };
			stackLayout.Children.Add (grid);
			((CarbonStackLayout)_page).BindingContext = vm;

			_page.Children.Add (stackLayout);
		}

		/// <summary>
		/// Shows a bold, large label with the node's text, styled under the fixed id "CaptionText".
		/// It creates no view model and leaves the page context as it was.
		/// </summary>
		void PresentCaptionTextInput (CaptionText presentation)
		{
			var presentationText = new CarbonLabel ();
			presentationText.ApplyTypeAndCarbonNameAsStyleId("CaptionText", _styleModifier);
		    presentationText.FontAttributes = FontAttributes.Bold;
			presentationText.FontSize = Device.GetNamedSize (NamedSize.Large, typeof(Label));
			presentationText.Text = presentation.Text;
			_page.Children.Add (presentationText);
		}

		/// <summary>
		/// Builds a boolean input in one of three forms: two buttons, two labelled checkboxes, or,
		/// for any other type, a single checkbox bound straight to the data value.
		/// </summary>
		void PresentBooleanDataInput (BooleanDataItemPresentation presentation)
		{
			var styleId = presentation.BooleanDataItem.Name;

			var vm = new CarbonBooleanItemViewModel (_workflowInstance.Id, _dataInstance);
			switch (presentation.PresentationType) {
			case BooleanPresentationType.Buttons:
				var trueButton = new CarbonButton { BindingContext = vm, Text = presentation.TrueButtonText };
				// The background colours are bound to TrueColor and FalseColor, so the view model
				// can mark the chosen answer by recolouring its button.
				trueButton.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("TrueColor"));
				trueButton.SetBinding (Button.CommandProperty, new Binding ("TrueSelectedCommand"));

				var falseButton = new CarbonButton { BindingContext = vm, Text = presentation.FalseButtonText };
				falseButton.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("FalseColor"));
				falseButton.SetBinding (Button.CommandProperty, new Binding ("FalseSelectedCommand"));

				// The five star columns run 1:4:1:4:1. For example, 330 units give gutters of 30
				// and buttons of 120 each. Row 0 is a fixed 50 units for the caption, and row 1
				// fits the buttons.
				var boolGrid = new CarbonGrid { BindingContext = vm };
				boolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				boolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });
				boolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				boolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });
				boolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				boolGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50, GridUnitType.Absolute) });
				boolGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
				boolGrid.Padding = new Thickness (0);
				boolGrid.RowSpacing = 0;

				trueButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				falseButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				boolGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

				if (!string.IsNullOrEmpty (presentation.Caption)) {
					var title = new CarbonLabel {
						Text = presentation.Caption,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				    
					// The caption spans columns 0 to 3 of row 0. That row keeps its fixed 50 units
					// even when no caption is added.
					boolGrid.Children.Add (title, 0, 4, 0, 1);
				}

				boolGrid.Children.Add (trueButton, 1, 1);
				boolGrid.Children.Add (falseButton, 3, 1);

				_page.Children.Add (boolGrid);
				break;
			case BooleanPresentationType.MultipleCheckboxes:
				{
					// HidePrompts removes the row of True and False labels above the checkboxes.
					var hideLabels = presentation.HidePrompts;

					// These checkboxes bind IsChecked two-way and also bind their changed-command
					// to the selected commands, so ticking one box runs the view model's selection
					// logic.
					var trueCheckBox = GetCheckBoxInput (vm, "TrueSelected", "TrueSelectedCommand");
					var falseCheckBox = GetCheckBoxInput (vm, "FalseSelected", "FalseSelectedCommand");

					var trueLabel = new Label { Text = presentation.TrueButtonText };
					var falseLabel = new Label { Text = presentation.FalseButtonText };

					// With labels shown, they take row 0 and the boxes go to row 1. Without labels
					// only one row exists, so boxes and caption go to row 0.
					var row = hideLabels ? 0 : 1;

					var grid = new CarbonGrid { BindingContext = vm };
					// Column 0 is star-sized and takes the width left after the two auto columns,
					// which fit the checkbox and label widths.
					grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
					grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });
					grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });

					if (!hideLabels)
					{
                        grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
                    }

					grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });

					grid.Padding = new Thickness (0);
					grid.RowSpacing = 0;

					trueLabel.HorizontalTextAlignment = TextAlignment.Center;
					trueLabel.VerticalTextAlignment = TextAlignment.End;
					trueLabel.HorizontalOptions = LayoutOptions.Center;

					falseLabel.HorizontalTextAlignment = TextAlignment.Center;
					falseLabel.VerticalTextAlignment = TextAlignment.End;
					falseLabel.HorizontalOptions = LayoutOptions.Center;

				    trueCheckBox.HorizontalOptions = LayoutOptions.Center;
					falseCheckBox.HorizontalOptions = LayoutOptions.Center;

					grid.HorizontalOptions = LayoutOptions.FillAndExpand;

					if (!string.IsNullOrEmpty (presentation.Caption)) {
						var title = new CarbonLabel {
							Text = presentation.Caption,
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.Center
						};
						title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
					    
						grid.Children.Add (title, 0, 1, row, row + 1);
					}

					if (!hideLabels)
					{
                        grid.Children.Add(trueLabel, 1, 0);
					    grid.Children.Add (falseLabel, 2, 0);
					}

					grid.Children.Add (trueCheckBox, 1, row);
					grid.Children.Add (falseCheckBox, 2, row);

					_page.Children.Add (grid);
					break;
				}
			// Writes false into a null data value before binding, so the checkbox starts unticked
			// with a boolean behind it. This changes the captured data even if the user never
			// touches it.
			default:
				{

					if (_dataInstance.Value == null)
						_dataInstance.Value = false;

					var presentationLayout = new CarbonStackLayout {
						Orientation = StackOrientation.Horizontal,
						Spacing = 0
					};

					// The nested path is resolved against the view model passed to
					// GetCheckBoxInput, so ticking the box writes straight into the data
					// instance's Value.
					var checkBox = GetCheckBoxInput (vm, "WorkflowDataInstance.Value");
				    checkBox.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

					var title = new CarbonLabel {
						Text = presentation.Caption,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

					presentationLayout.Children.Add (title);
					presentationLayout.Children.Add (checkBox);

					_page.Children.Add (presentationLayout);
					break;
				}
			}

			((CarbonStackLayout)_page).BindingContext = vm;
		}

		/// <summary>
		/// Builds a grid with an optional caption, an optional date picker and an optional time
		/// picker, bound to a date-time view model.
		/// </summary>
		void PresentDateTimeDataInput (DateTimeDataItemPresentation presentation)
		{
			// A null value is seeded before the view model is created, so the pickers open on a
			// real value. With CaptureTime it is the current moment; otherwise it is today at
			// midnight.
			if (_dataInstance.Value == null)
				_dataInstance.Value = presentation.CaptureTime ? DateTime.Now : DateTime.Today;

			var vm = new CarbonDateTimeViewModel (_workflowInstance.Id, _dataInstance);

			var grid = new CarbonGrid { BindingContext = vm };

			// Columns split 1:4 for prompt and picker. The three auto rows hold the caption (row
			// 0), the date (row 1) and the time (row 2).
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
			grid.Padding = new Thickness (0);
			grid.RowSpacing = 0;

			grid.HorizontalOptions = LayoutOptions.FillAndExpand;

			var styleId = presentation.DateTimeDataItem.Name;
			if (!string.IsNullOrEmpty (presentation.Caption))
			{
				var title = new CarbonLabel {
					Text = presentation.Caption,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
			    
				grid.Children.Add (title, 0, 2, 0, 1);
			}

			// When a date prompt exists, it takes column 0 and the picker spans only column 1.
			// Without one, the picker starts at column 0 and spans both; the right index is
			// exclusive, so (0,2) covers columns 0 and 1.
			if (presentation.CaptureDate) {
				var hasTitle = true;
				if (!string.IsNullOrWhiteSpace (presentation.DatePrompt)) {
					var datePrompt = new CarbonLabel {
						Text = presentation.DatePrompt,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					grid.Children.Add (datePrompt, 0, 1);
				} else {
					hasTitle = false;
				}

				var datePicker = new CarbonDatePicker { BindingContext = vm };
				datePicker.SetBinding (DatePicker.DateProperty, new Binding ("PickerDate"));
				datePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
				// The display format comes from the node, so the same bound date can render
				// differently per presentation.
				datePicker.Format = presentation.DateFormat;
				
			    datePicker.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				grid.Children.Add (datePicker, hasTitle ? 1 : 0, 2, 1, 2);
			}
			// Mirrors the date branch in row 2, binding to PickerTime. A node with neither flag
			// set shows only the caption.
			if (presentation.CaptureTime) {
				var hasTitle = true;
				if (!string.IsNullOrWhiteSpace (presentation.TimePrompt)) {
					var timePrompt = new CarbonLabel {
						Text = presentation.TimePrompt,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					grid.Children.Add (timePrompt, 0, 2);
				} else {
					hasTitle = false;
				}

				var timePicker = new CarbonTimePicker { BindingContext = vm };
				timePicker.SetBinding (TimePicker.TimeProperty, new Binding ("PickerTime"));
				timePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
				timePicker.Format = presentation.TimeFormat;
				
			    timePicker.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				grid.Children.Add (timePicker, hasTitle ? 1 : 0, 2, 2, 3);
			}

			_page.Children.Add (grid);
			((CarbonStackLayout)_page).BindingContext = vm;
		}

		/// <summary>
		/// Like the boolean input but with a third answer. The view model receives the three values
		/// stored for true, false and ternary so it can map selections to data.
		/// </summary>
		void PresentTernaryDataInput (TernaryDataItemPresentation presentation)
		{
			var vm = new CarbonTernaryItemViewModel (_workflowInstance.Id, _dataInstance, presentation.TrueValue, presentation.FalseValue, presentation.TernaryValue);
			// The style id is taken from the node's FreeStringDataItem name.
			var styleId = presentation.FreeStringDataItem.Name;

			switch (presentation.PresentationType) {
			case TernaryPresentationType.Buttons:
				var trueButton = new CarbonButton { BindingContext = vm, Text = presentation.TruePrompt };
				trueButton.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("TrueColor"));
				trueButton.SetBinding (Button.CommandProperty, new Binding ("TrueSelectedCommand"));

				var falseButton = new CarbonButton { BindingContext = vm, Text = presentation.FalsePrompt };
				falseButton.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("FalseColor"));
				falseButton.SetBinding (Button.CommandProperty, new Binding ("FalseSelectedCommand"));

				var ternaryButton = new CarbonButton { BindingContext = vm, Text = presentation.TernaryPrompt };
				ternaryButton.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("TernaryColor"));
				ternaryButton.SetBinding (Button.CommandProperty, new Binding ("TernarySelectedCommand"));

				// Five star columns of 1:8:8:8:1. For example, 260 units give 10-unit gutters and
				// three 80-unit buttons. The caption again has a fixed 50-unit row 0.
				var ternaryGrid = new CarbonGrid { BindingContext = vm };
				ternaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				ternaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (8, GridUnitType.Star) });
				ternaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (8, GridUnitType.Star) });
				ternaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (8, GridUnitType.Star) });
				ternaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				ternaryGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50, GridUnitType.Absolute) });
				ternaryGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
				ternaryGrid.Padding = new Thickness (0);
				ternaryGrid.RowSpacing = 0;

				trueButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				falseButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				ternaryButton.HorizontalOptions = LayoutOptions.FillAndExpand;
				ternaryGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

				if (!string.IsNullOrEmpty (presentation.Caption)) {
					var title = new CarbonLabel {
						Text = presentation.Caption,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				    
					ternaryGrid.Children.Add (title, 0, 4, 0, 1);
				}

				ternaryGrid.Children.Add (trueButton, 1, 1);
				ternaryGrid.Children.Add (falseButton, 2, 1);
				ternaryGrid.Children.Add (ternaryButton, 3, 1);

				_page.Children.Add (ternaryGrid);
				break;
			case TernaryPresentationType.MultipleCheckboxes:
				// Unlike the boolean checkboxes, these bind only IsChecked and have no
				// changed-command, so selection handling depends on the view model's property
				// setters.
				var trueCheckBox = GetCheckBoxInput (vm, "TrueSelected");
				var falseCheckBox = GetCheckBoxInput (vm, "FalseSelected");
				var ternaryCheckBox = GetCheckBoxInput (vm, "TernarySelected");

				var trueLabel = new Label { Text = presentation.TruePrompt };
				var falseLabel = new Label { Text = presentation.FalsePrompt };
				var ternaryLabel = new Label { Text = presentation.TernaryPrompt };

			    var onlyShowBoxes = presentation.HidePrompts;
				// Same row rule as the boolean checkboxes: labels take row 0 when shown and push
				// the boxes and caption to row 1.
				var row = onlyShowBoxes ? 0 : 1;

				var ternaryBoolGrid = new CarbonGrid { BindingContext = vm };
				ternaryBoolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				ternaryBoolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });
				ternaryBoolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });
				ternaryBoolGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });

				if (!onlyShowBoxes)
				{
				    ternaryBoolGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
				}
				ternaryBoolGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });

				ternaryBoolGrid.Padding = new Thickness (0);
				ternaryBoolGrid.RowSpacing = 0;

				trueLabel.HorizontalTextAlignment = TextAlignment.Center;
				trueLabel.VerticalTextAlignment = TextAlignment.End;
				trueLabel.HorizontalOptions = LayoutOptions.Center;

				falseLabel.HorizontalTextAlignment = TextAlignment.Center;
				falseLabel.VerticalTextAlignment = TextAlignment.End;
				falseLabel.HorizontalOptions = LayoutOptions.Center;

				ternaryLabel.HorizontalTextAlignment = TextAlignment.Center;
				ternaryLabel.VerticalTextAlignment = TextAlignment.End;
				ternaryLabel.HorizontalOptions = LayoutOptions.Center;

				trueCheckBox.HorizontalOptions = LayoutOptions.Center;
				falseCheckBox.HorizontalOptions = LayoutOptions.Center;
				ternaryCheckBox.HorizontalOptions = LayoutOptions.Center;

				ternaryBoolGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

				if (!string.IsNullOrEmpty (presentation.Caption)) {
					var title = new CarbonLabel {
						Text = presentation.Caption,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				    
					ternaryBoolGrid.Children.Add (title, 0, 1, row, row + 1);
				}

				if (!onlyShowBoxes)
				{
				    ternaryBoolGrid.Children.Add (trueLabel, 1, 0);
				    ternaryBoolGrid.Children.Add (falseLabel, 2, 0);
				    ternaryBoolGrid.Children.Add (ternaryLabel, 3, 0);
				}

				ternaryBoolGrid.Children.Add (trueCheckBox, 1, row);
				ternaryBoolGrid.Children.Add (falseCheckBox, 2, row);
				ternaryBoolGrid.Children.Add (ternaryCheckBox, 3, row);

				_page.Children.Add (ternaryBoolGrid);
				break;
			// As in the boolean input, a null value is set to false before the single checkbox
			// binds to the data value.
			default:
				{
					if (_dataInstance.Value == null)
						_dataInstance.Value = false;

					var layout = new CarbonStackLayout {
						Orientation = StackOrientation.Horizontal,
						Spacing = 0
					};

					var checkBox = GetCheckBoxInput (vm, "WorkflowDataInstance.Value");

					var title = new CarbonLabel {
						Text = presentation.Caption,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center
					};
					title.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				    checkBox.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

					layout.Children.Add (title);
					layout.Children.Add (checkBox);
					_page.Children.Add (layout);
					break;
				}
			}
			((CarbonStackLayout)_page).BindingContext = vm;
		}

		/// <summary>
		/// The binding names the view model as its explicit Source, so it works whatever
		/// BindingContext the control later inherits from its parent grid.
		/// </summary>
		static DecisionControl GetDecisionControl (CarbonDataInstanceViewModel viewModel, string isDecisionYesBindingName)
		{
            var decisionControl = new DecisionControl ();
            decisionControl.SetBinding (DecisionControl.IsDecisionYesProperty, new Binding (isDecisionYesBindingName, BindingMode.TwoWay, null, null, null, viewModel));
			return decisionControl;
		}

		/// <summary>
		/// The IsChecked binding is two-way with an explicit Source. The label is set only for
		/// non-blank text. The changed-command binding is added only when a command name is given,
		/// and it is one-way.
		/// </summary>
		static CheckBoxControl GetCheckBoxInput(CarbonDataInstanceViewModel viewModel, string isCheckedBindingName, string tappedCommandBindingName = null, string label = null)
		{
			var checkBoxView = new CheckBoxControl ();
			checkBoxView.SetBinding (CheckBoxControl.IsCheckedProperty, new Binding (isCheckedBindingName, BindingMode.TwoWay, null, null, null, viewModel));
		    if (!string.IsNullOrWhiteSpace(label))
		        checkBoxView.Label = label;

            if (!string.IsNullOrWhiteSpace(tappedCommandBindingName))
				checkBoxView.SetBinding(CheckBoxControl.OnIsCheckedChangedCommandProperty, new Binding(tappedCommandBindingName, BindingMode.OneWay, null, null, null, viewModel));

		    return checkBoxView;
		}

		/// <summary>
		/// Converts the item's choices to filterable key-value pairs and picks an autocomplete or a
		/// filterable list control by size and flag.
		/// </summary>
		void PresentChoiceDataInput (ChoiceDataItemPresentation presentation)
		{
			var styleId = presentation.ChoiceDataItem.Name;
			var vm = new CarbonChoicesViewModel (_workflowInstance.Id, _dataInstance);

			AddCaptionLabelToPageIfRequired (presentation.Caption, styleId, vm);

			var converter = new ChoiceToKeyValuePairConverter ();
			// Each choice goes through the converter with no parameter or culture. The resulting
			// list is passed to both controls and to SelectItem, so all three see the same pair
			// instances.
			var values = presentation.ChoiceDataItem.Choices.Select (item => (FilterableKeyValuePair<string, string>)converter.Convert(item, typeof(FilterableKeyValuePair<string, string>), null, null)).ToList();

			if (values.Count >= AutoCompleteThreshold || presentation.AutoComplete)
				_page.Children.Add (GetAutoCompleteControl (presentation, values, vm, styleId));
			else
				_page.Children.Add (GetCarbonListViewChoicesControl (presentation, values, vm, styleId));
			((CarbonStackLayout)_page).BindingContext = vm;
			// Preselection runs only after the control is on the page and the context is set, and
			// only when a value was captured earlier. A null value leaves nothing selected.
			if (_dataInstance.Value != null)
				vm.SelectItem(values);
		}

		/// <summary>
		/// ItemSource is assigned directly rather than bound, so changes to the view model's lists
		/// after this point do not reach the control.
		/// </summary>
		AutoCompleteControl GetAutoCompleteControl (ChoiceDataItemPresentation presentation, List<FilterableKeyValuePair<string, string>> values, CarbonChoicesViewModel vm, string carbonName)
		{
			var autoCompleteControl = new AutoCompleteControl () {
				Title = presentation.Caption,
				ItemSource = values,
				BindingContext = vm,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			autoCompleteControl.SetBinding (AutoCompleteControl.SelectedItemProperty, new Binding ("SelectedItem"));
			autoCompleteControl.ApplyTypeAndCarbonNameAsStyleId(carbonName, _styleModifier);
			return autoCompleteControl;
		}

		/// <summary>
		/// DisplayMemberPath "Value" shows each pair's Value text while the selection binding
		/// carries the whole pair back to SelectedItem.
		/// </summary>
		CarbonListViewChoicesControl GetCarbonListViewChoicesControl (ChoiceDataItemPresentation presentation, List<FilterableKeyValuePair<string, string>> values, CarbonChoicesViewModel vm, string carbonName)
		{
			var listViewControl = new CarbonListViewChoicesControl {
				PopupHeaderText = presentation.Caption,
				BindingContext = vm,
				DisplayMemberPath = "Value",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemsSource = values,
                IsFilterable = true
			};
			listViewControl.SetBinding (CarbonListViewChoicesControl.SelectedItemProperty, new Binding ("SelectedItem", BindingMode.TwoWay));
			listViewControl.ApplyTypeAndCarbonNameAsStyleId(carbonName, _styleModifier);
			return listViewControl;
		}

		#endregion

		#region Vehicle License Disk Input

		/// <summary>
		/// Adds the caption, a scan button, and a two-column grid listing only the scanned licence
		/// disk fields the node enables.
		/// </summary>
		void PresentVehicleLicenseDiskDataInput (VehicleLicenseDiskDataItemPresentation presentation)
		{
			var styleId = presentation.VehicleLicenseDiskDataItem.Name;
			AddCaptionLabelToPageIfRequired (presentation.Caption, styleId);

			var vm = new CarbonVehicleLicenseDiskCaptureViewModel (_workflowInstance.Id, _dataInstance);

		    var scanButton = new CarbonButton
		    {
		        BindingContext = vm,
		        Text = "Scan"
		    };
		    scanButton.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

            scanButton.SetBinding (Button.CommandProperty, new Binding ("ScanDiskCommand"));
            _page.Children.Add(scanButton);

            var grid = BuildVehicleLicenseDiskGrid (presentation);
            _page.Children.Add(grid);

            // The row counter advances only for enabled fields, so rows pack with no gaps. For
            // example, with only colour and VIN shown, Colour goes in row 0 and VIN in row 1.
            var rowNumber = 0;
            if (presentation.ShowMakeAndModel)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Make/Model:", "VehicleMakeModel");
                rowNumber++;
            }
            if (presentation.ShowDescription)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Description:", "VehicleDescription");
                rowNumber++;
            }
            if (presentation.ShowColor)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Colour:", "VehicleColor");
                rowNumber++;
            }
            if (presentation.ShowVin)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "VIN:", "VehicleVin");
                rowNumber++;
            }
            if (presentation.ShowEngineNumber)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Engine Number:", "VehicleEngineNumber");
                rowNumber++;
            }
            if (presentation.ShowLicenseNumber)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Licence Plate:", "VehiclePlateNumber");
                rowNumber++;
            }
            if (presentation.ShowExpiryDate)
            {
                AddScannedDetailRowToGrid(grid, vm, rowNumber, presentation.VehicleLicenseDiskDataItem.Name, "Expiry Date:", "LicenseDiskExpiry");
                rowNumber++;
            }

			((CarbonStackLayout)_page).BindingContext = vm;
		}

	    /// <summary>
	    /// Each call appends one auto row, then places a right-aligned caption in column 0 and a
	    /// bold value bound to the given path in column 1. The caller's row number must match the
	    /// row just added.
	    /// </summary>
	    void AddScannedDetailRowToGrid(Grid grid, CarbonDataInstanceViewModel vm, int rowNumber, string carbonStyleName, string labelTitle, string valuePath)
	    {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var label = new CarbonLabel {Text = labelTitle};
            label.HorizontalTextAlignment = TextAlignment.End;
            label.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            grid.Children.Add(label, 0, rowNumber);

            var value = new CarbonLabel{BindingContext = vm};
            value.SetBinding(Label.TextProperty, new Binding(valuePath));
            value.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            value.FontAttributes = FontAttributes.Bold;
            grid.Children.Add(value, 1, rowNumber);
        }

        /// <summary>
        /// Starts with no rows; AddScannedDetailRowToGrid adds one per shown field. The auto
        /// caption column sizes to the widest label.
        /// </summary>
        CarbonGrid BuildVehicleLicenseDiskGrid(VehicleLicenseDiskDataItemPresentation presentation)
        {
            var grid = new CarbonGrid();
            var carbonStyleName = presentation.VehicleLicenseDiskDataItem.Name;
            grid.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);

            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.Start;
            grid.RowSpacing = 10;

            return grid;
        }

	    #endregion

        #region Vehicle Identification

        /// <summary>
        /// Assembles the vehicle identification form from optional sections added top to bottom.
        /// Each section's visibility is mostly bound to a view model flag so the form can reveal
        /// steps as answers arrive.
        /// </summary>
        void PresentVehicleIdentificationDataInput (VehicleIdentificationDataItemPresentation presentation)
		{
            AddCaptionLabelToPageIfRequired (presentation.Caption, presentation.VehicleIdentificationDataItem.Name);

            // Scanning counts as allowed when any scanned field is set to display. If every
            // display flag is false, the view model gets false here.
            var allowScan = presentation.DisplayScannedColor
                || presentation.DisplayScannedAdditionalInformation
                || presentation.DisplayScannedEngineNumber
                || presentation.DisplayScannedDescription
                || presentation.DisplayScannedExpiryDate
                || presentation.DisplayScannedLicensePlateNumber
                || presentation.DisplayScannedMakeAndModel
                || presentation.DisplayScannedVin;

		    var vm = new CarbonVehicleIdentificationCaptureViewModel (
                _workflowInstance.Id,
                _dataInstance,
                presentation.AllowCapturingUnidentified,
                presentation.AllowCapturingCorrectlyScanned, 
                allowScan,
                presentation.AllowCapturingReference, 
                _workflowInstance.InitiationWorkflow.Name);

            // The sections are added in a fixed order: identifiability, burnout, disk
            // availability, scanning (always present), manual entry and reference. Reordering
            // these calls changes the on-screen order.
            if (presentation.AllowCapturingUnidentified)
            {
                AddIdentifyabilitySection (presentation, vm);
                AddVehicleBurnoutSection (presentation, vm);
            }

            if (presentation.AllowCapturingCorrectlyScanned)
            {
                AddLicenseDiskAvailabilitySection (presentation, vm);
            }

            AddLicenseDiskScanningSection (presentation, vm);

            if (presentation.AllowCapturingCorrectlyScanned)
            {
                AddManualEntrySection (presentation, vm);
            }

            if (presentation.AllowCapturingReference)
            {
                AddReferenceEntrySection(presentation, vm);
            }

            ((CarbonStackLayout)_page).BindingContext = vm;
		}

	    /// <summary>
	    /// This question row has no visibility binding, so it stays shown whenever unidentified
	    /// capture is allowed.
	    /// </summary>
	    void AddIdentifyabilitySection(VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
	    {
            var grid = AddBooleanRowToGrid(vm, "Can the vehicle be identified?", "VehicleCanBeIdentifiedDecision", presentation.VehicleIdentificationDataItem.Name);
            _page.Children.Add(grid);
        }

	    void AddVehicleBurnoutSection(VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
	    {
            var grid = AddBooleanRowToGrid(vm, "Vehicle burnt out?", "IsBurnoutDecision", presentation.VehicleIdentificationDataItem.Name);
            // Resolves against the grid's own BindingContext, the view model set in
            // AddBooleanRowToGrid, so the burnout question appears only while ShowBurnoutSection
            // is true.
            grid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBurnoutSection"));
            _page.Children.Add(grid);
        }

        void AddLicenseDiskAvailabilitySection(VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
	    {
            var grid = AddBooleanRowToGrid(vm, "License disk available?", "LicenseDiskIsAvailableDecision", presentation.VehicleIdentificationDataItem.Name);
            grid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowLicenseDiskAvailabilitySection"));
            _page.Children.Add(grid);
        }

        /// <summary>
        /// Adds a scan button row, then a scanned-detail grid that ends with a yes/no question
        /// about whether the scanned details are correct.
        /// </summary>
        void AddLicenseDiskScanningSection (VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
        {
            var stackLayout = new CarbonStackLayout
            {
                BindingContext = vm,
                Orientation = StackOrientation.Horizontal
            };
            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            var scanButton = new CarbonButton { BindingContext = vm, Text = "Scan License Disk" };
            var carbonStyleName = presentation.VehicleIdentificationDataItem.Name;
            scanButton.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            scanButton.SetBinding(Button.CommandProperty, "ScanDiskCommand");
            // Visibility is bound on the whole row, so the button and the optional success
            // checkbox hide together.
            stackLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowLicenseDiskScanButton");
            scanButton.HorizontalOptions = LayoutOptions.FillAndExpand;

            stackLayout.Children.Add(scanButton);

            if (presentation.DisplayScannedSuccess)
            {
                var checkBox = GetCheckBoxInput(vm, "HasScannedDisk");
                checkBox.IsEnabled = false;
                checkBox.HorizontalOptions = LayoutOptions.End;
                checkBox.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
                stackLayout.Children.Add(checkBox);
            }

			_page.Children.Add (stackLayout);

            // The header text puts a header in row 0. The view model keeps a reference to this
            // grid through ScannedLicenseDetailGrid.
            var scannedLicenseGrid = BuildVehicleIdentificationGrid(presentation, "Scanned disk:");
            scannedLicenseGrid.BindingContext = vm;
            vm.ScannedLicenseDetailGrid = scannedLicenseGrid;
            scannedLicenseGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowScannedLicenseDetail");

			// Starts at 1 because the header fills row 0. Each enabled field takes the current row
			// and then advances it. For example, with only make and VIN, they use rows 1 and 2,
			// and the question lands in row 3.
			var row = 1;
			if (presentation.DisplayScannedMakeAndModel)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Make/Model:", "VehicleMakeModel");
			
			if (presentation.DisplayScannedDescription)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Description:", "VehicleDescription");
			
			if (presentation.DisplayScannedColor)
                AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Colour:", "VehicleColor");
			
			if (presentation.DisplayScannedVin)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "VIN:", "VehicleVin");

			if (presentation.DisplayScannedEngineNumber)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Engine Number:", "VehicleEngineNumber");

			if (presentation.DisplayScannedLicensePlateNumber)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Licence Plate:", "VehiclePlateNumber");
			
			if (presentation.DisplayScannedExpiryDate)
			    AddScannedDetailRowToGrid(scannedLicenseGrid, vm, row++, carbonStyleName, "Expiry Date:", "LicenseDiskExpiry");
			
            var correctDetailsQuestionGrid = AddBooleanRowToGrid(vm, "Are the scanned details correct?", "ScannedDetailsAreCorrectDecision", carbonStyleName);
            
			// After the detail rows, the grid holds a header row plus one row per field, so this
			// extra row has index row and holds the correctness question across both columns.
			scannedLicenseGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            scannedLicenseGrid.Children.Add(correctDetailsQuestionGrid, 0, 2, row, row + 1);

            _page.Children.Add(scannedLicenseGrid);

		}

	    /// <summary>
	    /// Adds a header row, a licence plate entry in row 1 and, when VIN capture is allowed, a
	    /// VIN entry in row 2, all 70 units high.
	    /// </summary>
	    void AddManualEntrySection(VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
	    {
	        var manualEntryGrid = BuildVehicleIdentificationGrid(presentation, "Enter details:");
	        manualEntryGrid.BindingContext = vm;
	        vm.ManualEntryGrid = manualEntryGrid;
	        manualEntryGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowManualCapture");

	        var rowCount = 1;
	        var entryRowHeight = 70;
	        // The post-increment hands row 1 to the plate entry and leaves the counter at 2 for
	        // the VIN row.
	        AddManualCaptureEntryRowToGrid(presentation, manualEntryGrid, rowCount++, vm, "License Plate:", "EnteredLicensePlate", entryRowHeight);
	        if (presentation.AllowCapturingVin)
	            AddManualCaptureEntryRowToGrid(presentation, manualEntryGrid, rowCount, vm, "VIN:", "EnteredVin", entryRowHeight);

	        _page.Children.Add(manualEntryGrid);
	    }

        void AddReferenceEntrySection(VehicleIdentificationDataItemPresentation presentation, CarbonVehicleIdentificationCaptureViewModel vm)
	    {
            // A null header means the grid has no rows yet, so the reference entry goes in row 0.
            var referenceEntryGrid = BuildVehicleIdentificationGrid(presentation, null);
            referenceEntryGrid.BindingContext = vm;
            vm.ManualEntryGrid = referenceEntryGrid;
            referenceEntryGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowReferenceSection");

            var rowCount = 0;
            var entryRowHeight = 70;
            AddManualCaptureEntryRowToGrid(presentation, referenceEntryGrid, rowCount++, vm, "Reference:", "Reference", entryRowHeight);

            _page.Children.Add(referenceEntryGrid);
        }

        /// <summary>
        /// Returns a new one-row grid with the prompt in the star column 0 and the decision control
        /// in column 2. The middle auto column is left empty between them.
        /// </summary>
        CarbonGrid AddBooleanRowToGrid(CarbonVehicleIdentificationCaptureViewModel vm, string prompt, string isDecisionYesBindingName, string presentationItemName)
	    {
            var decision = GetDecisionControl(vm, isDecisionYesBindingName);
	        var title = new CarbonLabel {
	            Text = prompt,
	            HorizontalOptions = LayoutOptions.StartAndExpand,
	            VerticalOptions = LayoutOptions.Center
	        };
	        title.ApplyTypeAndCarbonNameAsStyleId(presentationItemName, _styleModifier);

            var grid = new CarbonGrid { BindingContext = vm };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });
            grid.Padding = new Thickness(0);
            grid.Margin = 0;
            grid.RowSpacing = 0;

            grid.Children.Add(title, 0, 1, 0, 1);
            grid.Children.Add(decision, 2, 0);

	        return grid;
	    }

        /// <summary>
        /// Appends a fixed-height row and places a right-aligned prompt in column 0 and an
        /// upper-casing entry in column 1. The entry binds two-way to the given view model path.
        /// </summary>
        void AddManualCaptureEntryRowToGrid(VehicleIdentificationDataItemPresentation presentation, Grid entryGrid, int rowCount, CarbonVehicleIdentificationCaptureViewModel vm, string prompt, string valuePath, int rowHeight = 70)
	    {
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight,GridUnitType.Absolute) });

            var label = new CarbonLabel { Text = prompt };
            var carbonStyleName = presentation.VehicleIdentificationDataItem.Name;
            label.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            label.HorizontalTextAlignment = TextAlignment.End;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.VerticalOptions = LayoutOptions.Center;
            entryGrid.Children.Add(label, 0, rowCount);

	        var entry = new CarbonEntry();
	        entry.SetBinding(Entry.TextProperty, new Binding(valuePath, BindingMode.TwoWay));
	        entry.Behaviors.Add (new EntryCapitalizationBehavior (FreeStringCapitalizationType.AllUppercase));
	        entry.BindingContext = vm;
	        entry.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
	        entry.Keyboard = Keyboard.Default;
	        entry.HorizontalOptions = LayoutOptions.FillAndExpand;
	        entry.VerticalOptions = LayoutOptions.Center;
	        entryGrid.Children.Add(entry, 1, rowCount);
	    }

        /// <summary>
        /// Creates a two-column grid with no spacing. A header row and bold title are added only
        /// for non-blank header text, and that choice decides whether callers start at row 0 or row
        /// 1.
        /// </summary>
        Grid BuildVehicleIdentificationGrid(VehicleIdentificationDataItemPresentation presentation, string headerText, int rowHeight = 70)
        {
            var grid = new CarbonGrid();
            var carbonStyleName = presentation.VehicleIdentificationDataItem.Name;
            grid.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);

            grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.Start;
            grid.RowSpacing = 0;
            grid.Margin = 0;
            grid.Padding = 0;

            if (!string.IsNullOrWhiteSpace(headerText))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var title = new CarbonLabel
                {
                    Text = headerText,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                grid.Children.Add(title, 0, 0);
            }
            return grid;
        }

        #endregion

        #region Stock Id Input

        /// <summary>
        /// Adds the caption, a QR scan button, and a 2 by 2 grid showing tenant id and stock id in
        /// disabled entries. Their values can only come from the view model, for example after a
        /// scan.
        /// </summary>
        void PresentStockIdDataInput (StockIdDataItemPresentation presentation)
		{
			AddCaptionLabelToPageIfRequired (presentation.Caption, presentation.StockIdDataItem.Name);

            var carbonStyleName = presentation.StockIdDataItem.Name;
            var vm = new CarbonStockIdCaptureViewModel(_workflowInstance.Id, _dataInstance);

            var scanButton = new CarbonButton { BindingContext = vm, Text = "Scan QR Code" };
            scanButton.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            scanButton.SetBinding(Button.CommandProperty, new Binding("ScanBarcodeCommand"));
            _page.Children.Add (scanButton);

            // The grid is attached to the page before its cells are filled; children added
            // afterwards still show, because the page holds the same grid.
            var grid = BuildStockIdGrid(presentation.StockIdDataItem.Name, _styleModifier);
            grid.BindingContext = vm;
            _page.Children.Add(grid);

            var tenantIdLabel = new CarbonLabel { Text = "Tenant ID" };
            tenantIdLabel.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            tenantIdLabel.HorizontalOptions = LayoutOptions.End;
            tenantIdLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(tenantIdLabel, 0, 0);


            var tenantIdValueLabel = new CarbonEntry { BindingContext = vm };
            tenantIdValueLabel.SetBinding(Entry.TextProperty, new Binding("TenantId"));
            tenantIdValueLabel.IsEnabled = false;
            tenantIdValueLabel.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            tenantIdValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            tenantIdValueLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(tenantIdValueLabel, 1, 0);


            var stockIdLabel = new CarbonLabel {Text = "Stock ID"};
            stockIdLabel.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            stockIdLabel.HorizontalOptions = LayoutOptions.End;
            stockIdLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(stockIdLabel, 0, 1);


            var stockIdValueLabel = new CarbonEntry {BindingContext = vm};
            stockIdValueLabel.SetBinding(Entry.TextProperty, new Binding("StockId"));
            stockIdValueLabel.IsEnabled = false;
            stockIdValueLabel.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
            stockIdValueLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            stockIdValueLabel.VerticalOptions = LayoutOptions.Center;    
            grid.Children.Add(stockIdValueLabel, 1, 1);

            ((CarbonStackLayout)_page).BindingContext = vm;
		}

        static CarbonGrid BuildStockIdGrid(string dataItemName, string styleModifier)
        {
            var grid = new CarbonGrid();
            grid.ApplyTypeAndCarbonNameAsStyleId(dataItemName, styleModifier);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });           

            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.Start;
            grid.RowSpacing = 0;

            return grid;
        }

        #endregion

        #region Stock Take

        /// <summary>
        /// Builds the stock take form in one grid. Rows 1 to 4 hold the enabled capture sources,
        /// row 5 a position counter, row 6 a divider, rows 7 and 8 add/remove and previous/next,
        /// and row 9 clear and auto scan.
        /// </summary>
        void PresentStockTakeDataInput (StockTakeDataItemPresentation presentation)
        {		
            AddCaptionLabelToPageIfRequired(presentation.Caption, presentation.StockTakeDataItem.Name);

            var carbonStyleName = presentation.StockTakeDataItem.Name;
            var vm = new CarbonStockTakeCaptureViewModel(_workflowInstance.Id, _dataInstance);

            var grid = BuildStockTakeGrid(presentation.StockTakeDataItem.Name, _styleModifier);
            grid.BindingContext = vm;

            if (presentation.AllowStockId)
            {
                var stockIdEntry = new CarbonEntry();
                stockIdEntry.SetBinding(Entry.TextProperty, new Binding("SelectedStockId", BindingMode.TwoWay));
                stockIdEntry.Behaviors.Add(new EntryCapitalizationBehavior(FreeStringCapitalizationType.AllUppercase));
                stockIdEntry.BindingContext = vm;
                stockIdEntry.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
                stockIdEntry.Keyboard = Keyboard.Default;
                stockIdEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The stock id field is disabled, so it is filled only through the Scan Stock Tag
                // command.
                stockIdEntry.IsEnabled = false;
                stockIdEntry.FontAttributes = FontAttributes.Bold;
                stockIdEntry.Placeholder = "{stock id}";
                grid.Children.Add(stockIdEntry, 0, 2, 1, 2);

                var scanStockIdButton = new CarbonButton { BindingContext = vm, Text = "Scan Stock Tag" };
                scanStockIdButton.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
                scanStockIdButton.SetBinding(Button.CommandProperty, new Binding("ScanBarcodeCommand"));
                grid.Children.Add(scanStockIdButton, 2, 3, 1, 2);
            }

            if (presentation.AllowCustomFreeString)
            {
                var customIdEntry = new CarbonEntry();
                customIdEntry.SetBinding(Entry.TextProperty, new Binding("SelectedCustomId", BindingMode.TwoWay));
                // The custom id field's enabled state follows CustomEntryEnabled, letting the view
                // model decide when typing is allowed.
                customIdEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("CustomEntryEnabled"));
                customIdEntry.Behaviors.Add(new EntryCapitalizationBehavior(FreeStringCapitalizationType.AllUppercase));
                customIdEntry.BindingContext = vm;
                customIdEntry.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
                customIdEntry.Keyboard = Keyboard.Default;
                customIdEntry.FontAttributes = FontAttributes.Bold;
                customIdEntry.Placeholder = "{custom id}";
                customIdEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(customIdEntry, 0, 2, 2, 3);

                // The button text joins the node's prompt. For example, a prompt of "Serial" gives
                // "Scan Serial".
                var scanCustomIdButton = new CarbonButton { BindingContext = vm, Text = "Scan " + presentation.CustomFreeStringPrompt };
                scanCustomIdButton.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
                scanCustomIdButton.SetBinding(Button.CommandProperty, new Binding("ScanCustomIdCommand"));
                grid.Children.Add(scanCustomIdButton, 2, 3, 2, 3);
            }

            if (presentation.AllowLicenseDisk)
            {
                var licenseDiskEntry = new CarbonEntry();
                licenseDiskEntry.SetBinding(Entry.TextProperty, new Binding("SelectedLicensePlateNumber", BindingMode.TwoWay));
                licenseDiskEntry.Behaviors.Add(new EntryCapitalizationBehavior(FreeStringCapitalizationType.AllUppercase));
                licenseDiskEntry.BindingContext = vm;
                licenseDiskEntry.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
                licenseDiskEntry.Keyboard = Keyboard.Default;
                licenseDiskEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                licenseDiskEntry.FontAttributes = FontAttributes.Bold;
                licenseDiskEntry.Placeholder = "{license disk}";
                licenseDiskEntry.IsEnabled = false;
                grid.Children.Add(licenseDiskEntry, 0, 2, 3, 4);

                var licenseDiskButton = new CarbonButton { BindingContext = vm, Text = "Scan License" };
                licenseDiskButton.ApplyTypeAndCarbonNameAsStyleId(carbonStyleName, _styleModifier);
                licenseDiskButton.SetBinding(Button.CommandProperty, new Binding("ScanLicenseDiskCommand"));
                grid.Children.Add(licenseDiskButton, 2, 3, 3, 4);

                // The plate override row only exists inside the licence disk branch, so it needs
                // AllowLicenseDisk as well as its own flag.
                if (presentation.AllowLicensePlateOverride)
                {
                    var licenseNumberEntry = new CarbonEntry();
                    licenseNumberEntry.SetBinding(Entry.TextProperty, new Binding("SelectedEnteredLicensePlateNumber", BindingMode.TwoWay));
                    licenseNumberEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("CustomEntryEnabled"));
                    licenseNumberEntry.Behaviors.Add(new EntryCapitalizationBehavior(FreeStringCapitalizationType.AllUppercase));
                    licenseNumberEntry.BindingContext = vm;
                    licenseNumberEntry.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
                    licenseNumberEntry.Keyboard = Keyboard.Default;
                    licenseNumberEntry.FontAttributes = FontAttributes.Bold;
                    licenseNumberEntry.Placeholder = "{license plate}";
                    licenseNumberEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
                    grid.Children.Add(licenseNumberEntry, 0, 2, 4, 5);
                }
            }

            var counterLabel = new CarbonLabel {BindingContext = vm};
            // Shows SelectedPosition one-way, so the label updates as the previous and next
            // commands move through the items.
            counterLabel.SetBinding(Label.TextProperty, new Binding("SelectedPosition", BindingMode.OneWay));
            counterLabel.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            counterLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            counterLabel.VerticalOptions = LayoutOptions.Center;
            counterLabel.FontSize = Device.GetNamedSize(NamedSize.Default, counterLabel);
            grid.Children.Add(counterLabel, 0, 3, 5, 6);

            // A disabled grey stack layout 5 units high spans all three columns as a divider line.
            var lineView = new StackLayout();
            lineView.BackgroundColor = Color.Gray;
            lineView.IsEnabled = false;
            lineView.HeightRequest = 5;
            lineView.WidthRequest = 200;
            grid.Children.Add(lineView, 0, 3, 6, 7);

            var removeButton = new CarbonButton { BindingContext = vm, Text = "Remove" };
            removeButton.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            removeButton.SetBinding(Button.CommandProperty, new Binding("RemoveItemCommand"));
            grid.Children.Add(removeButton, 0, 7);

            var addButton = new CarbonButton { BindingContext = vm, Text = "Add" };
            addButton.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            addButton.SetBinding(Button.CommandProperty, new Binding("AddItemCommand"));
            grid.Children.Add(addButton, 2, 7);

            var previousButton = new CarbonButton { BindingContext = vm, Text = "<" };
            previousButton.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            previousButton.SetBinding(Button.CommandProperty, new Binding("ViewPreviousCommand"));
            grid.Children.Add(previousButton, 0, 8);

            var nextButton = new CarbonButton { BindingContext = vm, Text = ">" };
            nextButton.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            nextButton.SetBinding(Button.CommandProperty, new Binding("ViewNextCommand"));
            grid.Children.Add(nextButton, 2, 8);

            var clearListButton = new CarbonButton { BindingContext = vm, Text = "Clear All" };
            clearListButton.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
            clearListButton.SetBinding(Button.CommandProperty, new Binding("ClearListCommand"));
            grid.Children.Add(clearListButton, 0, 1, 9, 10);

            // Counts the enabled capture sources. Auto scan is offered only when exactly one is
            // on. For example, stock id alone gives 1 and shows it; stock id plus licence disk
            // gives 2 and hides it.
            var numTrue = new[] { presentation.AllowCustomFreeString, presentation.AllowLicenseDisk, presentation.AllowStockId }.Count(b => b);
            if (numTrue == 1)
            {
                // The named argument skips the changed-command parameter, so this checkbox only
                // binds EnableAutoScan two-way.
                var autoScanCheckBox = GetCheckBoxInput(vm, "EnableAutoScan", label: "Auto Scan");
                autoScanCheckBox.ApplyTypeAndCarbonNameAsStyleId(presentation.StockTakeDataItem.Name, _styleModifier);
                grid.Children.Add(autoScanCheckBox, 1, 3, 9, 10);
            }                

            ((CarbonStackLayout)_page).BindingContext = vm;
            _page.Children.Add(grid);
        }

        /// <summary>
        /// The outer star columns are equal and the middle one is auto-sized. Twelve rows are
        /// predefined so the fixed cell positions used by PresentStockTakeDataInput all exist.
        /// </summary>
        static CarbonGrid BuildStockTakeGrid(string dataItemName, string styleModifier)
        {
            var grid = new CarbonGrid();
            grid.ApplyTypeAndCarbonNameAsStyleId(dataItemName, styleModifier);

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;
            grid.RowSpacing = 4;

            return grid;
        }
        #endregion

        /// <summary>
        /// Shows the result of the node's value provider as plain text under the "DetailText"
        /// style. The value is worked out once, at build time, by a CarboniteValueProviderVisitor
        /// over the workflow instance.
        /// </summary>
        void PresentDetailText (DetailTextPresentation presentation)
		{
			AddCaptionLabelToPageIfRequired (presentation.Caption, "DetailText");

			var label = new CarbonLabel ();
			label.ApplyTypeAndCarbonNameAsStyleId("DetailText", _styleModifier);

            var valueProviderVisitor = new CarboniteValueProviderVisitor(_workflowInstance, false);
			var text = presentation.ValueProvider.Accept(valueProviderVisitor);

			// A null provider result gives a label with null text rather than an exception,
			// through the null-conditional call.
			label.Text = text?.ToString ();
			_page.Children.Add (label);
		}

		/// <summary>
		/// Lists each value of a DictionaryMessage as a small label, in the dictionary's
		/// enumeration order.
		/// </summary>
		void PresentListDataItem (ListDataItemPresentation presentation)
		{
			AddCaptionLabelToPageIfRequired (presentation.Caption, presentation.ListDataItem.Name);

			var dictionaryMessage = _dataInstance.Value as DictionaryMessage;
			// The caption is added before this check, so a value that is missing or not a
			// DictionaryMessage still shows the caption with no items below it.
			if (dictionaryMessage == null)
				return;

			foreach (var value in dictionaryMessage.Values) {
				var itemLabel = new CarbonLabel ();
				itemLabel.ApplyTypeAndCarbonNameAsStyleId(presentation.ListDataItem.Name, _styleModifier);
			    itemLabel.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
				itemLabel.Text = value.ToString ();
				_page.Children.Add (itemLabel);
			}
		}

		/// <summary>
		/// Builds a selection list fed from another item's list data, plus an optional free-text
		/// entry. Any earlier selection or custom text is then restored.
		/// </summary>
		void PresentSelectionDataItem (SelectionDataItemPresentation presentation)
		{
			AddCaptionLabelToPageIfRequired (presentation.Caption, presentation.SelectionDataItem.Name);
			var styleId = presentation.SelectionDataItem.Name;

			var source = GetDataInstance (presentation.SourceListDataItem.Name);
			// The custom entry item is optional. A missing item gives a null name, for which
			// GetDataInstance returns null without searching.
			var custom = GetDataInstance (presentation.CustomEntryDataItem?.Name);
			var vm = new CarbonSelectionViewModel (_workflowInstance.Id, _dataInstance, source, custom, presentation.AllowCustomEntry, null);

            var listView = new CarbonListViewChoicesControl()
            {
                PopupHeaderText = presentation.Caption,
                BindingContext = vm,
                DisplayMemberPath = "Value"
            };
            listView.Padding = new Thickness(15, 5, 15, 5);
            listView.HorizontalOptions = LayoutOptions.FillAndExpand;

            listView.SetBinding (CarbonListViewChoicesControl.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
            listView.SetBinding(CarbonListViewChoicesControl.ItemsSourceProperty, new Binding("ItemsSource"));
            listView.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

            _page.Children.Add(listView);

            var stackLayout = new StackLayout ();
			stackLayout.SetBinding (StackLayout.IsVisibleProperty, new Binding ("CustomEntryVisible"));
			stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			stackLayout.VerticalOptions = LayoutOptions.Center;

			// The label text is read once from OtherValue when the view is built and is not bound,
			// so later changes to OtherValue do not update it.
			var label = new CarbonLabel { Text = $"If '{vm.OtherValue}' please specify:", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
		    label.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

            stackLayout.Children.Add (label);

			var freeStringEntry = (new CarbonEntry { BindingContext = vm });
			freeStringEntry.SetBinding (Entry.TextProperty, new Binding ("CustomEntryText"));
		    freeStringEntry.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
			freeStringEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
			freeStringEntry.VerticalOptions = LayoutOptions.Center;

			stackLayout.Children.Add(freeStringEntry);

			_page.Children.Add(stackLayout);

			((CarbonStackLayout)_page).BindingContext = vm;

			// A stored selection may be either a key-value pair or a bare key string. A default
			// pair is treated as no selection.
			if (_dataInstance.Value != null && !_dataInstance.Value.Equals (default(KeyValuePair<string, string>)))
			{
				string selectedKey;
				if (_dataInstance.Value is KeyValuePair<string, string>)
					selectedKey = ((KeyValuePair<string, string>)_dataInstance.Value).Key;
				else
					selectedKey = (string)_dataInstance.Value;

				// The key is matched against the source values with SingleOrDefault, which throws
				// InvalidOperationException if two source entries share the key and gives null
				// when none match.
				listView.SelectedItem = vm.SourceValues.SingleOrDefault (v => v.Key == selectedKey);
				vm.CustomEntryText = (string)custom?.Value;
				return;
			}

			// With no stored selection but stored custom text, the list selects the entry keyed
			// "_custom_" and shows the free-text field with that text.
			if (presentation.AllowCustomEntry)
            {
                if (!string.IsNullOrEmpty((string)custom?.Value))
                {
                    var customSelection = vm.SourceValues.SingleOrDefault(v => v.Key == "_custom_");
                    listView.SelectedItem = customSelection;
                    vm.CustomEntryVisible = true;
                    vm.CustomEntryText = (string)custom.Value;
                    return;
                }
            }

            // Otherwise the custom field is hidden and emptied, so a fresh selection starts with
            // no custom text.
            vm.CustomEntryVisible = false;
            vm.CustomEntryText = null;
        }

        /// <summary>
        /// Shows a caption with a disabled checkbox that reports whether the item already has a
        /// value. It creates no view model and does not change the page context.
        /// </summary>
        void PresentDataItemHasValue (DataItemHasValuePresentation presentation)
		{
		    if (!presentation.VisibleIfNotSet)
		    {
		        // When VisibleIfNotSet is false, a null value or an empty string adds nothing at
		        // all, not even the caption.
		        if (_dataInstance.Value == null || string.Empty.Equals(_dataInstance.Value))
		            return;
		    }

			var styleId = presentation.DataItem.Name;
			// Any non-null value counts as data unless it is an empty string, so whitespace-only
			// text or a false boolean still ticks the box.
			var hasData = _dataInstance.Value != null && !(_dataInstance.Value is string && string.IsNullOrEmpty ((string)_dataInstance.Value));
			var checkbox = new CheckBoxControl ();
			checkbox.IsChecked = hasData;
			checkbox.IsEnabled = false;
			checkbox.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

			var label = new CarbonLabel {
			    Text = presentation.Caption,
			    FontAttributes = FontAttributes.Bold,
			    HorizontalOptions = LayoutOptions.StartAndExpand,
			    VerticalOptions = LayoutOptions.Center
			};
			label.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

		    // Four star columns in the ratio 1:5:2:1 centre the caption in column 1 and the
		    // checkbox in column 2, with equal narrow margins either side.
		    CarbonGrid presentationLayout = new CarbonGrid();
		    presentationLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
		    presentationLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
		    presentationLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
		    presentationLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
		    presentationLayout.RowDefinitions.Add(new RowDefinition());
		    presentationLayout.Padding = new Thickness(0);
		    label.HorizontalOptions = LayoutOptions.FillAndExpand;
		    checkbox.HorizontalOptions = LayoutOptions.FillAndExpand;
		    checkbox.VerticalOptions = LayoutOptions.Center;
		    presentationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
		    presentationLayout.VerticalOptions = LayoutOptions.Start;

		    presentationLayout.Children.Add(label, 1, 0);
		    presentationLayout.Children.Add(checkbox, 2, 0);

		    _page.Children.Add(presentationLayout);
		}

        /// <summary>
        /// Adds a fixed "Vehicle Damage" title, a small summary label bound to DamageSummary, and a
        /// button that runs RecordDamageCommand. The page context is left unchanged.
        /// </summary>
        void PresentVehicleDamageDataItem(VehicleDamageDataItemPresentation presentation)
        {
            var styleId = presentation.VehicleDamageDataItem.Name;

            var vm = new CarbonVehicleDamageViewModel(_workflowInstance.Id, _dataInstance, presentation);

            var titleLabel = new CarbonLabel { Text = "Vehicle Damage", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            titleLabel.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
            _page.Children.Add(titleLabel);

			var label = new CarbonLabel { BindingContext = vm };
			label.ApplyTypeAndCarbonNameAsStyleId("DetailText", _styleModifier);
			label.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
			label.SetBinding (Label.TextProperty, new Binding ("DamageSummary", BindingMode.OneWay));
			_page.Children.Add (label);

            var button = new CarbonButton { BindingContext = vm, Text = "Specify Damage" };
            button.SetBinding(Button.CommandProperty, new Binding("RecordDamageCommand"));
            button.ApplyTypeAndCarbonNameAsStyleId(presentation.VehicleDamageDataItem.Name, _styleModifier);
            _page.Children.Add(button);
        }

		/// <summary>
		/// Renders a barcode image for a value computed once, at build time, from the node's value
		/// provider. It uses the fixed "Default" style id rather than a data item name.
		/// </summary>
		void PresentBarcodeDisplay (BarcodeDisplayPresentation presentation)
		{
			const string styleId = "Default";
			var vm = new CarbonBarcodeDisplayViewModel (_workflowInstance.Id, _dataInstance, presentation);
		    var valueProviderVisitor = new CarboniteValueProviderVisitor(_workflowInstance, false);
			// The provider result is cast to string, so a null result passes through but any other
			// non-string type throws InvalidCastException.
			vm.BarcodeValue = (string)presentation.DataValueProvider.Accept(valueProviderVisitor);

			if (!string.IsNullOrWhiteSpace (presentation.Caption)) {
				var label = new CarbonLabel {
					Text = presentation.Caption,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center
				};
				label.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
				_page.Children.Add (label);
			}

			var image = new CarbonImage { BindingContext = vm };
			image.ApplyTypeAndCarbonNameAsStyleId("Image", _styleModifier);
			image.SetBinding (Image.SourceProperty, new Binding ("ImageSource"));
			// The image size comes straight from the node's Width and Height, not from the style.
			image.WidthRequest = presentation.Width;
			image.HeightRequest = presentation.Height;

		    image.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
			_page.Children.Add (image);

			// The text label is optional and bound one-way to BarcodeTextValue, styled like detail
			// text.
			if (presentation.ShowText) {
				var textLabel = new CarbonLabel { BindingContext = vm };
                textLabel.ApplyTypeAndCarbonNameAsStyleId("DetailText", _styleModifier);
				textLabel.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
				textLabel.SetBinding (Label.TextProperty, new Binding ("BarcodeTextValue", BindingMode.OneWay));
				_page.Children.Add (textLabel);
			}
		}

		/// <summary>
		/// Adds a caption and a row with a scan button and a disabled checkbox that reflects
		/// HasScannedValue once the barcode scan command has produced a value.
		/// </summary>
		void PresentBarcodeCaptureDataInput (BarcodeCapturePresentation presentation)
		{
			var styleId = presentation.DataItem.Name;

			AddCaptionLabelToPageIfRequired(presentation.Caption, styleId);

			var vm = new CarbonBarcodeCaptureViewModel (presentation, _workflowInstance.Id, _dataInstance);

            var stackLayout = new CarbonStackLayout { BindingContext = vm, Orientation = StackOrientation.Horizontal };
            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            var scanButton = new CarbonButton { BindingContext = vm, Text = "Scan" };
            scanButton.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);
            scanButton.SetBinding(Button.CommandProperty, "ScanBarcodeCommand");
            scanButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackLayout.Children.Add(scanButton);

            var checkBox = GetCheckBoxInput(vm, "HasScannedValue");
            checkBox.IsEnabled = false;
            checkBox.HorizontalOptions = LayoutOptions.End;
            checkBox.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

            stackLayout.Children.Add(checkBox);

            _page.Children.Add(stackLayout);
            ((CarbonStackLayout)_page).BindingContext = vm;
        }
		#region Common

		/// <summary>
		/// Adds nothing for a null or empty caption, but a whitespace-only caption still produces a
		/// label. Callers rely on this running before their input so the caption sits above it.
		/// </summary>
		void AddCaptionLabelToPageIfRequired (string caption, string styleId, object viewModel = null)
		{
			if (String.IsNullOrEmpty (caption))
				return;
			var label = new CarbonLabel {
				Text = caption
			};
			label.ApplyTypeAndCarbonNameAsStyleId(styleId, _styleModifier);

		    _page.Children.Add (label);
		}

		/// <summary>
		/// Searches every step instance of the workflow, in order, and returns the first data
		/// instance whose data item has the given name. It returns null for a null or empty name or
		/// when nothing matches.
		/// </summary>
		DataInstance GetDataInstance (string dataItemName)
		{
			if (string.IsNullOrEmpty (dataItemName))
				return null;
			return _workflowInstance.StepInstances
						.SelectMany (stepInstance => stepInstance.DataInstances)
						.FirstOrDefault (dataInstance => dataInstance.Data.Name == dataItemName);
		}

		#endregion
	}
}
