using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using Carb = CalveTor.Carbon;
using CalveTor.Nitrogen.Common;
using Xamarin.Forms;
using CalveTor.Beryllium.ArgumentValidation;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Carbonite.Portable.Presenters
{
	/// <summary>
	/// Lays out a workflow page as a fixed header above a scroll view, and shows or clears
	/// per-field validation labels inside that page.
	/// </summary>
	public class WorkflowPresenter
	{
		private ScrollView _scrollView;
		private CarbonStackLayout _stickyHeaderView;

		/// <summary>
		/// Gets or sets the view container that contains the data entry page and possibly a sticky header region.
		/// </summary>
		/// <value>The container.</value>
		public IViewContainer<View> Container { get; set; }

		/// <summary>
		/// Gets or sets the data entry page container.
		/// </summary>
		/// <value>The page.</value>
		public IViewContainer<View> Page { get; set; }

		/// <summary>
		/// Gets or sets the sticky header container.
		/// </summary>
		/// <value>The sticky header.</value>
		public IViewContainer<View> StickyHeader { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:CalveTor.Nitrogen.Carbonite.Portable.Presenters.WorkflowPresenter"/> auto populate with test data.
		/// </summary>
		/// <value><c>true</c> if auto populate with test data; otherwise, <c>false</c>.</value>
		public bool AutoPopulateWithTestData { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:CalveTor.Nitrogen.Carbonite.Portable.Presenters.WorkflowPresenter"/> auto populate prompt per page.
		/// </summary>
		/// <value><c>true</c> if auto populate prompt per page; otherwise, <c>false</c>.</value>
		public bool AutoPopulatePromptPerPage {get;set;}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:CalveTor.Nitrogen.Carbonite.Portable.Presenters.WorkflowPresenter"/> class.
		/// </summary>
		/// <param name="container">Container.</param>
		public WorkflowPresenter(IViewContainer<View> container)
		{
			Container = container;

			// The layout is built here, so Page and StickyHeader are set as soon as the
			// constructor returns.
			BuildLayout();
		}

		internal void DisplayValidationResult(Carb.ValidationReport validationReport, bool scrollToFirstValidationError = true)
		{
			// Old messages are removed first, so a valid report leaves the page clear of errors.
			RemoveValidationMessages();

			if (validationReport.IsDataValid)
			{
				return;
			}

			// Each field row is a CarbonStackLayout whose binding context is a control model, and
			// only those rows can receive a message.
			var stackPanels = Page.Children.OfType<CarbonStackLayout>().ToList();

			foreach (var report in validationReport.Lines)
			{
				foreach (var cell in report.InvalidDataItems)
				{
					// this is an unfortunate iteration due to our Xaml control structure.
					foreach (var sp in stackPanels)
					{
						// Every row is checked for every invalid item, so the cost grows as lines
						// times items times rows.
						AddValidationMessageForControl(sp, cell, report);
					}
				}
			}

			if (scrollToFirstValidationError)
			{
				// This goes through Messaging rather than ScrollToElement, so the scroll happens
				// in whichever receiver handles WorkflowScrollCommand.
				ScrollToFirstValidationError ();
			}
		}


		private void ScrollToFirstValidationError()
		{
			// Labels are found by StyleId, which must match the value set in
			// CreateValidationMessage.
			var errorLabel = Page.Children
				.OfType<CarbonStackLayout>()
				.ToList()
				.SelectMany(s => s.Children)
				.OfType<CarbonLabel>()
				.FirstOrDefault (c => c.StyleId == "CarbonLabel.FieldValidationError");

			if (errorLabel == null) 
			{
				return;
			}

			//Use the Parent in this case to reveal the label and the spacer..
			Messaging.Send<WorkflowScrollCommand> (new WorkflowScrollCommand(errorLabel.Parent));
		}

		/// <summary>
		/// A match is by reference to the same data object, not by equal value.
		/// </summary>
		private void AddValidationMessageForControl(CarbonStackLayout stack, Carb.DataItem item, Carb.ValidationReportLine line)
		{
			var carbonControlModel = stack.BindingContext as ICarbonDataInstanceViewModel;

			// from the "carbon" control model that we set as the binding context.
			// we look at the data point on the model, then comparse agains the
			// data point reported in our validation report.
			// if they are the same we then drop our error text into the panel below.
			if (carbonControlModel != null && (object)carbonControlModel.WorkflowDataInstance.Data == (object)item) {
				// The message goes to the end of the row, below the field's controls.
				stack.Children.Add(CreateValidationMessage(line.Message ));
			}
		}

		/// <summary>
		/// Any label whose StyleId marks it as a validation message is removed from every row.
		/// </summary>
		private void RemoveValidationMessages()
		{
			// again unfortunate nested iteration. it's happening because of the way we structure page and controls.
			var stackPanels = Page.Children.OfType<CarbonStackLayout>().ToList();

			foreach (var stackpanel in stackPanels)
			{
				var validationLabels = stackPanels.SelectMany(s => s.Children).OfType<CarbonLabel>()
													.Where (c => c.StyleId == "CarbonLabel.FieldValidationError")
													.ToList();

				foreach (var validationLabel in validationLabels)
				{
					// Remove on a row that does not hold the label changes nothing, so each label
					// leaves only its own row.
					stackpanel.Children.Remove(validationLabel);
				}
			}
		}

		/// <summary>
		/// The StyleId set here is how the remove and scroll steps find these labels.
		/// </summary>
		private View CreateValidationMessage(string message)
		{
			return new CarbonLabel
			{
				Text = "  - " + message,		// This space is necessary to align the text properly it is a hack.
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = Color.Red,
				HorizontalTextAlignment = TextAlignment.Start,
				StyleId = "CarbonLabel.FieldValidationError"
			};
		}

		/// <summary>
		/// Calling this again clears the container, and any views held through Page or StickyHeader
		/// are replaced.
		/// </summary>
		public void BuildLayout()
		{
			Container.Children.Clear();

			var pageStack = new CarbonStackLayout
			{
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding= new Thickness(0.0)
			};

			_stickyHeaderView = new CarbonStackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = 0,
				Spacing = 0,
				Margin = 0
			};

			// This names the header's style id, so styles can target it.
			this._stickyHeaderView.ApplyTypeAndCarbonNameAsStyleId("StickyHeaderStackLayout");

			// This will host the carbon's page stack which is a vertical StackLayout
			_scrollView = new ScrollView
			{
				Content = pageStack,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// create the top-level stacklayout, add children and add to container
			//
			var carbonPanel = new CarbonStackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing= 0,
				Margin = 0,
				Padding = new Thickness(0.0)
			};

			carbonPanel.Children.Add(_stickyHeaderView);
			// The header is added before the scroll view, so it stays fixed above the scrolling
			// content.
			carbonPanel.Children.Add(_scrollView);


			carbonPanel.ApplyTypeAndCarbonNameAsStyleId("WorkflowPage");

			Container.Children.Add(carbonPanel);

			Page = pageStack;
			StickyHeader = _stickyHeaderView;
		}

		internal void ClearPage()
		{
			// Values are cleared and disposed before the views are removed, while the tree is
			// still reachable.
			foreach (var child in Page.Children)
			{
				ClearControlValues(child);
			}

			Page.Children.Clear();
		}

		internal void ScrollToTop()
		{
			// ScrollToAsync must run on the UI thread, and failures are only logged.
			Device.BeginInvokeOnMainThread(async () => {

				try
				{
					await _scrollView.ScrollToAsync (0, 0, false);
				}
				catch (Exception ex)
				{
					Logger.LogException(ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
				}

			});
		}

		internal void ScrollToElement(Element element, bool animate = true)
		{
			if (element == null) 
			{
				return;
			}

			Device.BeginInvokeOnMainThread(async () => 
				{
					try 
					{
						// This half-second wait gives newly added views time to get a layout, so Y
						// and Height are filled in before they are compared.
						await Task.Delay(500);

						var ve = element as VisualElement;

						//let's first see if the control is fully within scroll view height...
						if (ve != null)
						{
							// A view 1200 high starting at 900 ends at 2100. A scroll height of
							// 800 at ScrollY 1000 shows up to 1800, so the view is aligned to the
							// bottom.
							if (ve.Y + ve.Height > _scrollView.Height + _scrollView.ScrollY)
							{
								//we are too far below scroll view
								await _scrollView.ScrollToAsync (ve, ScrollToPosition.End, true);
							}
							else if (ve.Y < _scrollView.ScrollY)
							{
								//too far above scroll view
								await _scrollView.ScrollToAsync (ve, ScrollToPosition.Start, true);
							}
						}
						else
						{
							// Without a VisualElement there is no bound to compare against, so the
							// scroll always goes.
							await _scrollView.ScrollToAsync (element, ScrollToPosition.End, true);
						}
					} 
					catch (Exception ex) 
					{
						Logger.LogException (ex, CarboniteLoggerHelper.GetBaseCarboniteAnnotation ());
					}
				});
		}

		private void ClearControlValues(View childView)
		{
			// The walk is depth-first, so children are cleared and disposed before their parent
			// is.
			Validate.Argument(childView, nameof(childView)).IsNotNull();

			// unfocus the control
			childView.Unfocus();

			// walk the visual tree
			var containerView = childView as Layout<View>;

			if (containerView != null)
			{
				foreach (var view in containerView.Children)
				{
					ClearControlValues(view);
				}
			}

			// handler image case
			var imageHolder = childView as CarbonImage;
			if (imageHolder != null)
			{
				// The image source is cleared before the camera model cleans up.
				imageHolder.Source = null;
				(imageHolder.BindingContext as CarbonImageCameraCaptureViewModel)?.Cleanup();
			}

			var disposable = childView as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
