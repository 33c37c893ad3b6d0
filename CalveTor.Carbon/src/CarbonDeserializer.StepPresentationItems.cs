/*
 * Reads step-presentation and presentation-item elements of an XML model into domain objects,
 * matching elements and attributes by local name so that namespace prefixes do not matter.
 * LoadStepPresentation builds its object at once and hands each nested item element to
 * LoadPresentationItem. It defers resolving its data-capture-step reference by appending a closure
 * to the shared loadActions list, which must later be run against the finished CarbonModel.
 * LoadPresentationItem and LoadCaptionedPresentationItem choose a type-specific loader from the
 * element's local name and return null for names they do not list. Optional attributes fall back
 * to fixed defaults when absent.
 */
#pragma warning disable 1591

namespace CalveTor.Carbon
{
	using System;
	using System.Linq;
	using System.Xml.Linq;
	using System.Collections.Generic;
	using System.CodeDom.Compiler;

	public sealed partial class CarbonDeserializer
	{
		private StepPresentation LoadStepPresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new StepPresentation();
			// Id is mandatory: Single throws InvalidOperationException when no attribute has that
			// local name or when several do, for example in different namespaces, and the Guid
			// constructor throws FormatException on a malformed value.
			instance.DomainInstanceId = new Guid(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			var caption = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
			// A missing caption attribute leaves Caption null rather than empty, and Single below
			// throws if two attributes share the local name.
			if (caption.Count() == 0)
			{
				instance.Caption = null;
			}
			else
			{
				instance.Caption = caption.Single();
			}
			var presentationItems = new List<PresentationItem>();
			// Items sit two levels down, under presentationItems and then
			// stepPresentationHasPresentationItems, and each child of that link element becomes
			// one item in document order; an unrecognised child name adds a null entry.
			foreach (var presentationItemshasPresentationItemselement in element.Elements().Where(e => e.Name.LocalName == "presentationItems").Elements().Where(e => e.Name.LocalName == "stepPresentationHasPresentationItems").Elements())
			{
				var presentationItemselement = LoadPresentationItem(presentationItemshasPresentationItemselement, loadActions);
				presentationItems.Add(presentationItemselement);
			}
			instance.PresentationItems = presentationItems;
			// The reference may be given by Id or by name, so both forms are copied out as plain
			// values now and the closure below never touches the XML.
			var stepPresentationReferencesDataCaptureStepList = element.Elements().Where(e => e.Name.LocalName == "dataCaptureStep").Elements().Where(e => e.Name.LocalName == "stepPresentationReferencesDataCaptureStep").Elements().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => new Guid(a.Value)).ToList();
			var stepPresentationReferencesDataCaptureStepStringList = element.Elements().Where(e => e.Name.LocalName == "dataCaptureStep").Elements().Where(e => e.Name.LocalName == "stepPresentationReferencesDataCaptureStep").Elements().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
			// The referenced step may appear later in the document, so lookup waits until the
			// whole model exists; nothing is resolved until the caller runs the collected actions.
			loadActions.Add(model => 
			{
				// Cast throws InvalidCastException when the object found for an Id is not a
				// DataCaptureStep.
				var dataCaptureStepslist1 = stepPresentationReferencesDataCaptureStepList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataCaptureStep>().ToList();
				// Names may be written as paths, and only the part after the last '/' is looked
				// up, so "Inspection/Start" searches for "Start" while a name without '/' is used
				// whole.
				var dataCaptureStepslist2 = stepPresentationReferencesDataCaptureStepStringList.Select(laterName => laterName.Split(new char[]{'/'}).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataCaptureStep>().ToList();
				var dataCaptureStepslist3 = dataCaptureStepslist1.Concat(dataCaptureStepslist2).ToList();
				// With no reference DataCaptureStep stays null; more than one reference in total,
				// even the same step given both by Id and by name, makes SingleOrDefault throw
				// when the action runs.
				instance.DataCaptureStep = dataCaptureStepslist3.SingleOrDefault();
			});
			return instance;
		}

		private PresentationItem LoadPresentationItem(XElement element, List<Action<CarbonModel>> loadActions)
		{
			// Each element's local name picks its concrete loader, and every branch passes
			// loadActions through so deferred references from nested items join the same list.
			switch (element.Name.LocalName)
			{
				case "captionText":
					return this.LoadCaptionText(element, loadActions);
				case "captionedPresentationItem":
					return this.LoadCaptionedPresentationItem(element, loadActions);
				case "freeStringDataItemPresentation":
					return this.LoadFreeStringDataItemPresentation(element, loadActions);
				case "imageDataItemPresentation":
					return this.LoadImageDataItemPresentation(element, loadActions);
				case "booleanDataItemPresentation":
					return this.LoadBooleanDataItemPresentation(element, loadActions);
				case "vehicleLicenseDiskDataItemPresentation":
					return this.LoadVehicleLicenseDiskDataItemPresentation(element, loadActions);
				case "choiceDataItemPresentation":
					return this.LoadChoiceDataItemPresentation(element, loadActions);
				case "stockIdDataItemPresentation":
					return this.LoadStockIdDataItemPresentation(element, loadActions);
				case "selectionDataItemPresentation":
					return this.LoadSelectionDataItemPresentation(element, loadActions);
				case "listDataItemPresentation":
					return this.LoadListDataItemPresentation(element, loadActions);
				case "detailTextPresentation":
					return this.LoadDetailTextPresentation(element, loadActions);
				case "dataItemHasValuePresentation":
					return this.LoadDataItemHasValuePresentation(element, loadActions);
				case "dataItemValuePresentation":
					return this.LoadDataItemValuePresentation(element, loadActions);
				case "vehicleDamageDataItemPresentation":
					return this.LoadVehicleDamageDataItemPresentation(element, loadActions);
				case "imageDataItemSignaturePresentation":
					return this.LoadImageDataItemSignaturePresentation(element, loadActions);
				case "ternaryDataItemPresentation":
					return this.LoadTernaryDataItemPresentation(element, loadActions);
				case "iconPresentation":
					return this.LoadIconPresentation(element, loadActions);
				case "vehicleIdentificationDataItemPresentation":
					return this.LoadVehicleIdentificationDataItemPresentation(element, loadActions);
				case "stockTakeDataItemPresentation":
					return this.LoadStockTakeDataItemPresentation(element, loadActions);
				case "dateTimeDataItemPresentation":
					return this.LoadDateTimeDataItemPresentation(element, loadActions);
				case "barcodeDisplayPresentation":
					return this.LoadBarcodeDisplayPresentation(element, loadActions);
				case "barcodeCapturePresentation":
					return this.LoadBarcodeCapturePresentation(element, loadActions);
				case "separatorPresentation":
					return this.LoadSeparatorPresentation(element, loadActions);
				// An unknown element name yields null instead of an exception, so the caller
				// receives a null item.
				default:
					return null;
			}
		}

		private CaptionText LoadCaptionText(XElement element, List<Action<CarbonModel>> loadActions)
		{
			var instance = new CaptionText();
			instance.DomainInstanceId = new Guid(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			var text = element.Attributes().Where(a => a.Name.LocalName == "text").Select(a => a.Value);
			if (text.Count() == 0)
			{
				instance.Text = null;
			}
			else
			{
				instance.Text = text.Single();
			}
			// The query is lazy, so Enum.Parse runs on each enumeration by Count and Single; this
			// overload is case-sensitive and throws ArgumentException for a name that is not a
			// PageArea member.
			var sdisplayArea = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)Enum.Parse(typeof(PageArea), a.Value));
			if (sdisplayArea.Count() == 0)
			{
				// An absent displayArea places the caption on PageArea.Page.
				instance.DisplayArea = PageArea.Page;
			}
			else
			{
				instance.DisplayArea = sdisplayArea.Single();
			}
			// Boolean.Parse accepts "true" or "false" in any letter case, ignoring surrounding
			// spaces, and throws FormatException for anything else such as "1".
			var useMaterial = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => Boolean.Parse(a.Value));
			if (useMaterial.Count() == 0)
			{
				// An absent useMaterial attribute means false.
				instance.UseMaterial = false;
			}
			else
			{
				instance.UseMaterial = useMaterial.Single();
			}
			return instance;
		}

		private CaptionedPresentationItem LoadCaptionedPresentationItem(XElement element, List<Action<CarbonModel>> loadActions)
		{
			// The same dispatch as LoadPresentationItem but limited to captioned item kinds;
			// captionText, separatorPresentation and captionedPresentationItem are not listed and
			// reach the default null.
			switch (element.Name.LocalName)
			{
				case "freeStringDataItemPresentation":
					return this.LoadFreeStringDataItemPresentation(element, loadActions);
				case "imageDataItemPresentation":
					return this.LoadImageDataItemPresentation(element, loadActions);
				case "booleanDataItemPresentation":
					return this.LoadBooleanDataItemPresentation(element, loadActions);
				case "vehicleLicenseDiskDataItemPresentation":
					return this.LoadVehicleLicenseDiskDataItemPresentation(element, loadActions);
				case "choiceDataItemPresentation":
					return this.LoadChoiceDataItemPresentation(element, loadActions);
				case "stockIdDataItemPresentation":
					return this.LoadStockIdDataItemPresentation(element, loadActions);
				case "selectionDataItemPresentation":
					return this.LoadSelectionDataItemPresentation(element, loadActions);
				case "listDataItemPresentation":
					return this.LoadListDataItemPresentation(element, loadActions);
				case "detailTextPresentation":
					return this.LoadDetailTextPresentation(element, loadActions);
				case "dataItemHasValuePresentation":
					return this.LoadDataItemHasValuePresentation(element, loadActions);
				case "dataItemValuePresentation":
					return this.LoadDataItemValuePresentation(element, loadActions);
				case "vehicleDamageDataItemPresentation":
					return this.LoadVehicleDamageDataItemPresentation(element, loadActions);
				case "imageDataItemSignaturePresentation":
					return this.LoadImageDataItemSignaturePresentation(element, loadActions);
				case "ternaryDataItemPresentation":
					return this.LoadTernaryDataItemPresentation(element, loadActions);
				case "iconPresentation":
					return this.LoadIconPresentation(element, loadActions);
				case "vehicleIdentificationDataItemPresentation":
					return this.LoadVehicleIdentificationDataItemPresentation(element, loadActions);
				case "stockTakeDataItemPresentation":
					return this.LoadStockTakeDataItemPresentation(element, loadActions);
				case "dateTimeDataItemPresentation":
					return this.LoadDateTimeDataItemPresentation(element, loadActions);
				case "barcodeDisplayPresentation":
					return this.LoadBarcodeDisplayPresentation(element, loadActions);
				case "barcodeCapturePresentation":
					return this.LoadBarcodeCapturePresentation(element, loadActions);
				default:
					return null;
			}
		}
	}
}

#pragma warning restore 1591
