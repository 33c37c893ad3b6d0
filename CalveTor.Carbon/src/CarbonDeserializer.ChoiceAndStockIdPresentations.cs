using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CalveTor.Carbon
{
    /// <summary>Used to deserialize Carbon data.</summary>
    public sealed partial class CarbonDeserializer
    {
        #region Loader methods.
        
        /// <summary>
        /// Reads a choice presentation. Attribute values are set now; the referenced choice data
        /// item is set later through loadActions.
        /// </summary>
        private ChoiceDataItemPresentation LoadChoiceDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            ChoiceDataItemPresentation carbonModelObject = new ChoiceDataItemPresentation();
            // Id is required: a missing, repeated or non-GUID value throws.
            carbonModelObject.DomainInstanceId = Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);

            // Optional attribute: absent means false. bool.Parse accepts only true or false, in
            // any case, so "1" throws.
            var autoCompletes = from a in element.Attributes() where a.Name.LocalName == "autoComplete" select bool.Parse(a.Value); 
            // The query is lazy: Count() already parses, so a malformed value throws here, and
            // Single() parses it again.
            if (autoCompletes.Count() == 0)
                carbonModelObject.AutoComplete = false;
            else
                carbonModelObject.AutoComplete = autoCompletes.Single();

            // Enum.Parse is case-sensitive here; an absent attribute falls back to DropDown.
            var presentationTypes = from a in element.Attributes() where a.Name.LocalName == "presentationType" select (ChoicePresentationType)Enum.Parse(typeof(ChoicePresentationType), a.Value); 
            if (presentationTypes.Count() == 0)
                carbonModelObject.PresentationType = ChoicePresentationType.DropDown;
            else
                carbonModelObject.PresentationType = presentationTypes.Single();

            var captions = from a in element.Attributes() where a.Name.LocalName == "caption" select a.Value; 
            if (captions.Count() == 0)
                carbonModelObject.Caption = null;
            else
                carbonModelObject.Caption = captions.Single();

            var descriptions = from a in element.Attributes() where a.Name.LocalName == "description" select a.Value; 
            if (descriptions.Count() == 0)
                carbonModelObject.Description = null;
            else
                carbonModelObject.Description = descriptions.Single();

            var displayAreas = from a in element.Attributes() where a.Name.LocalName == "displayArea" select (PageArea)Enum.Parse(typeof(PageArea), a.Value); 
            if (displayAreas.Count() == 0)
                carbonModelObject.DisplayArea = PageArea.Page;
            else
                carbonModelObject.DisplayArea = displayAreas.Single();

            var useMaterials = from a in element.Attributes() where a.Name.LocalName == "useMaterial" select bool.Parse(a.Value); 
            if (useMaterials.Count() == 0)
                carbonModelObject.UseMaterial = false;
            else
                carbonModelObject.UseMaterial = useMaterials.Single();
            // References may be given by Id or by name path; both are collected now as plain
            // values.
            var choiceDataItemPresentationReferencesChoiceDataItemList = (from e in element.Elements() where e.Name.LocalName == "choiceDataItem" from e1 in e.Elements() where e1.Name.LocalName == "choiceDataItemPresentationReferencesChoiceDataItem" from e2 in e1.Elements() from a3 in e2.Attributes() where a3.Name.LocalName == "Id" select Guid.Parse(a3.Value)).ToList();
            var choiceDataItemPresentationReferencesChoiceDataItemStringList = (from e in element.Elements() where e.Name.LocalName == "choiceDataItem" from e1 in e.Elements() where e1.Name.LocalName == "choiceDataItemPresentationReferencesChoiceDataItem" from e2 in e1.Elements() from a3 in e2.Attributes() where a3.Name.LocalName == "name" select a3.Value).ToList();

            // Resolved later against the model, so the target need not be loaded when this element
            // is read.
            loadActions.Add(model =>
                {
                    // Cast throws if the found object is not a ChoiceDataItem.
                    var referencedChoiceDataItems = choiceDataItemPresentationReferencesChoiceDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<ChoiceDataItem>().ToList();
                    // Only the last path segment is looked up; for example "a/b/Colour" becomes
                    // "Colour".
                    var namedReferencedChoiceDataItems = choiceDataItemPresentationReferencesChoiceDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<ChoiceDataItem>().ToList();
                    var allReferencedChoiceDataItems = referencedChoiceDataItems.Concat(namedReferencedChoiceDataItems).ToList();
                    // No reference gives null. Two or more throw, including one by Id plus one by
                    // name.
                    carbonModelObject.ChoiceDataItem = allReferencedChoiceDataItems.SingleOrDefault();
                });

            return carbonModelObject;
        }
        
        /// <summary>
        /// Same pattern as the choice loader, without autoComplete or presentationType. The stock
        /// id data item is resolved in a load action.
        /// </summary>
        private StockIdDataItemPresentation LoadStockIdDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            StockIdDataItemPresentation carbonModelObject = new StockIdDataItemPresentation();
            // Id is required; missing, repeated or malformed values throw.
            carbonModelObject.DomainInstanceId = Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);

            var captions = from a in element.Attributes() where a.Name.LocalName == "caption" select a.Value; 
            if (captions.Count() == 0)
                carbonModelObject.Caption = null;
            else
                carbonModelObject.Caption = captions.Single();

            var descriptions = from a in element.Attributes() where a.Name.LocalName == "description" select a.Value; 
            if (descriptions.Count() == 0)
                carbonModelObject.Description = null;
            else
                carbonModelObject.Description = descriptions.Single();

            var displayAreas = from a in element.Attributes() where a.Name.LocalName == "displayArea" select (PageArea)Enum.Parse(typeof(PageArea), a.Value); 
            if (displayAreas.Count() == 0)
                carbonModelObject.DisplayArea = PageArea.Page;
            else
                carbonModelObject.DisplayArea = displayAreas.Single();

            var useMaterials = from a in element.Attributes() where a.Name.LocalName == "useMaterial" select bool.Parse(a.Value); 
            if (useMaterials.Count() == 0)
                carbonModelObject.UseMaterial = false;
            else
                carbonModelObject.UseMaterial = useMaterials.Single();
            var stockIdDataItemPresentationReferencesStockIdDataItemList = (from e in element.Elements() where e.Name.LocalName == "stockIdDataItem" from e1 in e.Elements() where e1.Name.LocalName == "stockIdDataItemPresentationReferencesStockIdDataItem" from e2 in e1.Elements() from a3 in e2.Attributes() where a3.Name.LocalName == "Id" select Guid.Parse(a3.Value)).ToList();
            var stockIdDataItemPresentationReferencesStockIdDataItemStringList = (from e in element.Elements() where e.Name.LocalName == "stockIdDataItem" from e1 in e.Elements() where e1.Name.LocalName == "stockIdDataItemPresentationReferencesStockIdDataItem" from e2 in e1.Elements() from a3 in e2.Attributes() where a3.Name.LocalName == "name" select a3.Value).ToList();

            // Deferred like the choice reference; Id and name-path references are merged.
            loadActions.Add(model =>
                {
                    var referencedStockIdDataItems = stockIdDataItemPresentationReferencesStockIdDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<StockIdDataItem>().ToList();
                    var namedReferencedStockIdDataItems = stockIdDataItemPresentationReferencesStockIdDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<StockIdDataItem>().ToList();
                    var allReferencedStockIdDataItems = referencedStockIdDataItems.Concat(namedReferencedStockIdDataItems).ToList();
                    // Null when nothing is referenced; more than one reference throws.
                    carbonModelObject.StockIdDataItem = allReferencedStockIdDataItems.SingleOrDefault();
                });

            return carbonModelObject;
        }
        #endregion
    }
}
