/*
 * Turns one step's presentation into page layout for the current device. Visit(CarbonModel) picks
 * the presentation for the platform target fixed in the constructor, stores it and starts the
 * walk. Each item overload then builds its own stack layout and hands it to a child visitor.
 * Data-bound items first resolve their data instance by data item name from the workflow instance,
 * and a missing one throws. The stored presentation is passed to each capture visitor, so the
 * model visit must come before any item visit. Subclasses supply the step, the step instance and
 * the data instances.
 */
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Presenters;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.ExtensionMethods;

namespace CalveTor.Nitrogen.Carbonite.Portable.Visitors
{
	/// <summary>
	/// Lays out a step's presentation items on the page: each item gets its own stack layout, which
	/// is added to the page in visiting order, and is then filled in by a capture, value or item
	/// visitor.
	/// </summary>
	internal abstract class StepPresentationVisitor : CarbonVisitor
	{
		/// <summary>
		/// Shared with subclasses and passed to each capture visitor, which receives the whole
		/// workflow instance rather than a single value.
		/// </summary>
		protected WorkflowInstance WorkflowInstance;
		protected PresentationTargets PresentationTarget;
		private Presentation _presentation;
		/// <summary>
		/// Every stack layout built here is appended to this container's Children, so page order
		/// follows visiting order.
		/// </summary>
		protected IViewContainer<View> Page;
		protected IViewContainer<View> StickyHeader;
		protected WorkflowPresenter Presenter;

		/// <summary>
		/// Each subclass supplies these for the step it lays out.
		/// </summary>
		protected abstract IEnumerable<DataInstance> DataInstances { get; }
		protected abstract Step CurrentStep { get; }
		protected abstract StepInstance CurrentStepInstance { get; }

		/// <summary>
		/// Page and StickyHeader are copied from the presenter here, so a container the presenter
		/// swaps in later is not seen by this visitor.
		/// </summary>
		protected StepPresentationVisitor(WorkflowPresenter presenter, WorkflowInstance workflowInstance)
		{
			WorkflowInstance = workflowInstance;
			Presenter = presenter;
			Page = presenter.Page;
			StickyHeader = presenter.StickyHeader;
			// The target is fixed once per visitor, from the platform it runs on.
			PresentationTarget = GetPresentationTargetForDevice();
		}

		/// <summary>
		/// Static, so a subclass can ask for the device target without an instance; the answer
		/// depends only on Device.RuntimePlatform.
		/// </summary>
		protected static PresentationTargets GetPresentationTargetForDevice()
		{
			return GetValueForPlatform();
		}

		private static PresentationTargets GetValueForPlatform()
		{
			// RuntimePlatform is a string compared with the Device platform constants; for
			// example, Android yields AndroidPhone.
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					return PresentationTargets.IPhone;
				case Device.Android:
					return PresentationTargets.AndroidPhone;
				default:
					// Any platform other than iOS gets the Android layout.
					return PresentationTargets.AndroidPhone;
			}
		}

		/// <summary>
		/// The presentation target chosen in the constructor decides which of the model's
		/// presentations is laid out.
		/// </summary>
		public override void Visit(CarbonModel carbonClass)
		{
			// The presentation is kept so that each child visitor receives the one chosen for this
			// platform.
			_presentation = carbonClass.GetPresentation(PresentationTarget);
			// Hands control to the presentation, which calls back into the Visit overloads below
			// for its items; _presentation must already be set because they pass it on.
			_presentation.Accept(this);
		}

		/// <summary>
		/// For example, an item whose display area is ItemDetail resolves its data instance, gets
		/// the "ScrollingHeader" modifier, adds a new DataItem layout to the page and lets a
		/// capture visitor fill it.
		/// </summary>
		public override void Visit(FreeStringDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.FreeStringDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);

			// The layout is added to the page as it is created, so items appear in the order the
			// presentation visits them.
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		/// <summary>
		/// The returned string is only a modifier for the style id; it does not choose the
		/// container, since both layout builders always add to Page.
		/// </summary>
		private string GetStyleModifier(PageArea displayArea)
		{
			// Header and item-detail areas scroll with the page, while sub-header and
			// sticky-header areas share the sticky style; any other area gets no modifier.
			if (displayArea == PageArea.ScrollingHeader || displayArea == PageArea.ItemDetail)
			{
				return "ScrollingHeader";
			}
			if (displayArea == PageArea.StaticHeader || displayArea == PageArea.StaticHeader)
			{
				return "StickyHeader";
			}
			// A null modifier is passed on unchanged to both the style id builder and the child
			// visitor.
			return null;
		}

		/// <summary>
		/// Zero padding and spacing mean the layout adds no space of its own; the only difference
		/// from CreateItemStackLayout is the "DataItem" type name in the style id.
		/// </summary>
		private CarbonStackLayout CreateDataItemStackLayout(string styleModifier)
		{
			var stackLayout = new CarbonStackLayout { Padding = new Thickness(0), Spacing = 0 };
			stackLayout.ApplyTypeAndCarbonNameAsStyleId("DataItem", styleModifier);
			// The layout is added before the child visitor fills it, so it keeps its page position
			// even if filling adds nothing.
			Page.Children.Add(stackLayout);
			return stackLayout;
		}

		/// <summary>
		/// Used for items with no data item, such as separators, icons and barcode display.
		/// </summary>
		private CarbonStackLayout CreateItemStackLayout(string styleModifier)
		{
			var stackLayout = new CarbonStackLayout { Padding = new Thickness(0), Spacing = 0};
			stackLayout.ApplyTypeAndCarbonNameAsStyleId("Item", styleModifier);
			Page.Children.Add(stackLayout);
			return stackLayout;
		}

		public override void Visit(ImageDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.ImageDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(ImageDataItemSignaturePresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.ImageDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(CaptionText carbonObject)
		{
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			// Captions, detail text and barcode display have no backing data item, so a null data
			// instance is passed.
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), null, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(BooleanDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.BooleanDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(DateTimeDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.DateTimeDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		/// <summary>
		/// Separators take an ItemPresentationVisitor, which gets only the layout and the style
		/// modifier, with no data instance or workflow.
		/// </summary>
		public override void Visit(SeparatorPresentation carbonObject)
		{
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new ItemPresentationVisitor(CreateItemStackLayout(styleModifier), styleModifier).Visit(carbonObject);
		}

		public override void Visit(TernaryDataItemPresentation carbonObject)
		{
			// Ternary items are looked up by their FreeStringDataItem name.
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.FreeStringDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);

			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(ChoiceDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.ChoiceDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.VehicleLicenseDiskDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(VehicleIdentificationDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.VehicleIdentificationDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(StockIdDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.StockIdDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(StockTakeDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.StockTakeDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(DetailTextPresentation carbonObject)
		{
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), null, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(ListDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.ListDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(SelectionDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.SelectionDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(VehicleDamageDataItemPresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.VehicleDamageDataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		/// <summary>
		/// This overload and the value and barcode capture overloads look up the item's DataItem
		/// name rather than a typed data item property.
		/// </summary>
		public override void Visit(DataItemHasValuePresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.DataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(DataItemValuePresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.DataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			// The value visitor receives only the layout, the data instance and the modifier, not
			// the workflow instance or the presentation.
			new DataItemValuePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, styleModifier).Visit(carbonObject);
		}

		public override void Visit(IconPresentation carbonObject)
		{
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			new ItemPresentationVisitor(CreateItemStackLayout(styleModifier), styleModifier).Visit(carbonObject);
		}

		public override void Visit(BarcodeDisplayPresentation carbonObject)
		{
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			// Barcode display uses an item layout and its "Item" style id, rather than a data item
			// layout, though a capture visitor fills it.
			new DataItemCapturePresentationVisitor(CreateItemStackLayout(styleModifier), null, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		public override void Visit(BarcodeCapturePresentation carbonObject)
		{
			var dataInstance = PrepopulateExistingDataInstance(carbonObject.DataItem.Name);
			var styleModifier = GetStyleModifier(carbonObject.DisplayArea);
			// Unlike barcode display, barcode capture is bound to a data item, so it resolves a
			// data instance and uses a DataItem layout.
			new DataItemCapturePresentationVisitor(CreateDataItemStackLayout(styleModifier), dataInstance, WorkflowInstance, _presentation, styleModifier).Visit(carbonObject);
		}

		private DataInstance PrepopulateExistingDataInstance(string dataItemName)
		{
			// The returned instance is never null, so each Visit passes it on without a check of
			// its own.
			var dataInstance = GetExistingDataInstance(dataItemName);
			if (dataInstance == null)
			{
				// Every data-bound item must already have a data instance in the workflow; when
				// one is missing, layout stops for the whole step instead of showing a blank
				// field.
				throw new Exception($"Unable to find data instance for data item '{dataItemName}'.");
			}
			return dataInstance;
		}

		private DataInstance GetExistingDataInstance(string dataItemName)
		{
			// The false argument is passed as is; what it controls is decided inside
			// GetDataInstance.
			return WorkflowInstance.GetDataInstance(dataItemName, false);
		}
	}
}
