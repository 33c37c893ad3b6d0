/*
 * Builds a StockTakeDataItemPresentation from one XML element as part of the partial
 * CarbonDeserializer. Scalar settings are read from attributes, matched by local name only, and
 * each falls back to a fixed default when the attribute is absent. The reference to its
 * StockTakeDataItem cannot be resolved yet, so the method queues a closure in loadActions. When
 * the caller runs that closure with the finished CarbonModel, it fills the property by Id or by
 * name.
 */
using System.Xml.Linq;
using CalveTor;
using CalveTor.Potassium.Data;
using System;
using System.Linq;
using CalveTor.Beryllium.Text;
using CalveTor.Carbon;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
namespace CalveTor.Carbon
{
	public sealed partial class CarbonDeserializer
	{
		
		
		/// <summary>
		/// Returns the object with its scalar properties set; StockTakeDataItem stays unset until
		/// the queued action runs, so callers must run loadActions after the whole model is loaded.
		/// </summary>
		private StockTakeDataItemPresentation LoadStockTakeDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
		{
			// The Id attribute is mandatory: Single throws if no attribute has local name "Id" or
			// if several do (for example in different namespaces), and Guid.Parse throws on
			// malformed text.
			StockTakeDataItemPresentation stockTakeDataItemPresentation = new StockTakeDataItemPresentation(); stockTakeDataItemPresentation.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
			// Each optional attribute follows the same pattern: a lazy query that is tested with
			// Any and then read with Single. Parsing happens when the query is enumerated, so a
			// value such as "yes" makes bool.Parse throw, while "True" or "false" parse in any
			// case.
			var stockTakeDataItemPresentationAllowCustomFreeStringSequenceData = element.Attributes().Where(a => a.Name.LocalName == "allowCustomFreeString").Select(a => bool.Parse(a.Value));
			// An absent allowCustomFreeString attribute gives false; when the attribute is
			// present, its parsed value always wins.
			if(!stockTakeDataItemPresentationAllowCustomFreeStringSequenceData.Any()) { stockTakeDataItemPresentation.AllowCustomFreeString = false; }
			else
			{
				stockTakeDataItemPresentation.AllowCustomFreeString = stockTakeDataItemPresentationAllowCustomFreeStringSequenceData.Single();
			}
			var stockTakeDataItemPresentationAllowStockIdSequenceData = element.Attributes().Where(a => a.Name.LocalName == "allowStockId").Select(a => bool.Parse(a.Value));
			// Unlike most flags here, allowStockId defaults to true when the attribute is missing.
			if(!stockTakeDataItemPresentationAllowStockIdSequenceData.Any()) { stockTakeDataItemPresentation.AllowStockId = true; }
			else
			{
				stockTakeDataItemPresentation.AllowStockId = stockTakeDataItemPresentationAllowStockIdSequenceData.Single();
			}
			var stockTakeDataItemPresentationAllowLicenseDiskSequenceData = element.Attributes().Where(a => a.Name.LocalName == "allowLicenseDisk").Select(a => bool.Parse(a.Value));
			if(!stockTakeDataItemPresentationAllowLicenseDiskSequenceData.Any()) { stockTakeDataItemPresentation.AllowLicenseDisk = false; }
			else
			{
				stockTakeDataItemPresentation.AllowLicenseDisk = stockTakeDataItemPresentationAllowLicenseDiskSequenceData.Single();
			}
			var stockTakeDataItemPresentationRequireCustomFreeStringSequenceData = element.Attributes().Where(a => a.Name.LocalName == "requireCustomFreeString").Select(a => bool.Parse(a.Value));
			if(!stockTakeDataItemPresentationRequireCustomFreeStringSequenceData.Any()) { stockTakeDataItemPresentation.RequireCustomFreeString = false; }
			else
			{
				stockTakeDataItemPresentation.RequireCustomFreeString = stockTakeDataItemPresentationRequireCustomFreeStringSequenceData.Single();
			}
			var stockTakeDataItemPresentationRequireStockIdSequenceData = element.Attributes().Where(a => a.Name.LocalName == "requireStockId").Select(a => bool.Parse(a.Value));
			// requireStockId also defaults to true, matching allowStockId, so a bare element both
			// allows and requires a stock id.
			if(!stockTakeDataItemPresentationRequireStockIdSequenceData.Any()) { stockTakeDataItemPresentation.RequireStockId = true; }
			else
			{
				stockTakeDataItemPresentation.RequireStockId = stockTakeDataItemPresentationRequireStockIdSequenceData.Single();
			}
			var stockTakeDataItemPresentationRequiredLicenseDiskSequenceData = element.Attributes().Where(a => a.Name.LocalName == "requiredLicenseDisk").Select(a => bool.Parse(a.Value));
			if(!stockTakeDataItemPresentationRequiredLicenseDiskSequenceData.Any()) { stockTakeDataItemPresentation.RequiredLicenseDisk = false; }
			else
			{
				stockTakeDataItemPresentation.RequiredLicenseDisk = stockTakeDataItemPresentationRequiredLicenseDiskSequenceData.Single();
			}
			var stockTakeDataItemPresentationAllowLicensePlateOverrideSequenceData = element.Attributes().Where(a => a.Name.LocalName == "allowLicensePlateOverride").Select(a => bool.Parse(a.Value));
			// allowLicensePlateOverride is the third flag whose missing attribute means true.
			if(!stockTakeDataItemPresentationAllowLicensePlateOverrideSequenceData.Any()) { stockTakeDataItemPresentation.AllowLicensePlateOverride = true; }
			else
			{
				stockTakeDataItemPresentation.AllowLicensePlateOverride = stockTakeDataItemPresentationAllowLicensePlateOverrideSequenceData.Single();
			}
			var stockTakeDataItemPresentationCustomFreeStringPromptSequenceData = element.Attributes().Where(a => a.Name.LocalName == "customFreeStringPrompt").Select(a => a.Value);
			// String attributes fall back to null rather than an empty string, so null marks an
			// absent prompt, while a present but empty attribute keeps "".
			if(!stockTakeDataItemPresentationCustomFreeStringPromptSequenceData.Any()) { stockTakeDataItemPresentation.CustomFreeStringPrompt = null; }
			else
			{
				stockTakeDataItemPresentation.CustomFreeStringPrompt = stockTakeDataItemPresentationCustomFreeStringPromptSequenceData.Single();
			}
			var stockTakeDataItemPresentationCaptionSequenceData = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
			if(!stockTakeDataItemPresentationCaptionSequenceData.Any()) { stockTakeDataItemPresentation.Caption = null; }
			else
			{
				stockTakeDataItemPresentation.Caption = stockTakeDataItemPresentationCaptionSequenceData.Single();
			}
			var stockTakeDataItemPresentationDescriptionSequenceData = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
			if(!stockTakeDataItemPresentationDescriptionSequenceData.Any()) { stockTakeDataItemPresentation.Description = null; }
			else
			{
				stockTakeDataItemPresentation.Description = stockTakeDataItemPresentationDescriptionSequenceData.Single();
			}
			// Enum.Parse is case-sensitive here and throws for a name that PageArea lacks; the
			// default when the attribute is absent is PageArea.Page.
			var stockTakeDataItemPresentationDisplayAreaSequenceData = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)Enum.Parse(typeof(PageArea), a.Value));
			if(!stockTakeDataItemPresentationDisplayAreaSequenceData.Any()) { stockTakeDataItemPresentation.DisplayArea = PageArea.Page; }
			else
			{
				stockTakeDataItemPresentation.DisplayArea = stockTakeDataItemPresentationDisplayAreaSequenceData.Single();
			}
			var stockTakeDataItemPresentationUseMaterialSequenceData = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
			if(!stockTakeDataItemPresentationUseMaterialSequenceData.Any()) { stockTakeDataItemPresentation.UseMaterial = false; }
			else
			{
				stockTakeDataItemPresentation.UseMaterial = stockTakeDataItemPresentationUseMaterialSequenceData.Single();
			}
			// The path is child stockTakeDataItem, then its
			// stockTakeDataItemPresentationReferencesStockTakeDataItem children, then their child
			// elements. Id attributes on those elements fill the Guid list, and name attributes
			// fill the string list. Both lists are built now, but lookups are deferred to the
			// queued action because the referenced item may not be in the model yet.
			List<Guid> stockTakeDataItemPresentationReferencesStockTakeDataItemList = element.Elements().Where(e => e.Name.LocalName == "stockTakeDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "stockTakeDataItemPresentationReferencesStockTakeDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList(); List<string> stockTakeDataItemPresentationReferencesStockTakeDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "stockTakeDataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "stockTakeDataItemPresentationReferencesStockTakeDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList(); loadActions.Add((model) => { var tempStockTakeDataItemPresentationReferencesStockTakeDataItemStockIdList = stockTakeDataItemPresentationReferencesStockTakeDataItemList.Select((id) => 
			model.FindSelfOrChildByDomainInstanceId(id)).Cast<StockTakeDataItem>().ToList();
			// Only the last '/'-separated segment of a name is looked up, so "Group/Sub/Item1"
			// resolves as "Item1". Cast throws if the object found is not a StockTakeDataItem.
			var tempStockTakeDataItemPresentationReferencesStockTakeDataItemNameList = stockTakeDataItemPresentationReferencesStockTakeDataItemStringList.Select(laterName => laterName.Split(new char[] {'/'}).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<StockTakeDataItem>().ToList();
			// References found by Id come first and references found by name follow, in one
			// combined list.
			var tempStockTakeDataItemPresentationReferencesStockTakeDataItemAllList = tempStockTakeDataItemPresentationReferencesStockTakeDataItemStockIdList.Concat(tempStockTakeDataItemPresentationReferencesStockTakeDataItemNameList).ToList();
			// With no references the property becomes null; more than one entry across both lists
			// makes SingleOrDefault throw when the action runs.
			stockTakeDataItemPresentation.StockTakeDataItem = tempStockTakeDataItemPresentationReferencesStockTakeDataItemAllList.SingleOrDefault(); }); 
			// The object is returned before its reference is resolved; the closure keeps a hold on
			// it and sets StockTakeDataItem later.
			return stockTakeDataItemPresentation;
		}
	}
}
