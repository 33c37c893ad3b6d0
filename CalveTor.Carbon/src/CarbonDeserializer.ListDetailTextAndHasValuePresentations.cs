/*
 * Builds list-data-item, detail-text and data-item-has-value presentations from XML elements by
 * reading a required Id, optional attributes with fixed defaults, and the child elements that name
 * related model items. Related list data items and data items may sit anywhere in the document, so
 * their Ids and names are gathered while parsing and resolved later by actions appended to
 * loadActions, which must run against the finished CarbonModel. A detail text presentation's value
 * provider is loaded at once through LoadValueProvider, which gets the same loadActions list so
 * its own references are deferred too.
 */
namespace CalveTor.Carbon
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Loads xml into a CarbonModel
    /// </summary>
    public sealed partial class CarbonDeserializer
    {
        /// <summary>
        /// Returns a presentation whose ListDataItem stays unset until the action added to
        /// loadActions runs.
        /// </summary>
        private ListDataItemPresentation LoadListDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            ListDataItemPresentation result = new ListDataItemPresentation();
            // The Id attribute must occur exactly once, since Single throws on none or several,
            // and Guid.Parse throws if the text is not a GUID.
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Attributes are matched by LocalName only, so same-named attributes in two namespaces
            // would both match and make Single throw; the query is lazy and is enumerated again by
            // Count and by Single.
            var captioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            // An absent caption gives a null Caption rather than an empty string.
            if (captioncAttribute.Count() == 0)
            {
                result.Caption = null;
            }
            else
            {
                result.Caption = captioncAttribute.Single();
            }
            var descriptioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (descriptioncAttribute.Count() == 0)
            {
                result.Description = null;
            }
            else
            {
                result.Description = descriptioncAttribute.Single();
            }
            // Enum.Parse runs only when Count enumerates the query; it is case-sensitive for
            // names, also accepts numeric text, and throws on an unknown name; an absent attribute
            // gives PageArea.Page.
            var displayAreacAttribute = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayAreacAttribute.Count() == 0)
            {
                result.DisplayArea = PageArea.Page;
            }
            else
            {
                result.DisplayArea = displayAreacAttribute.Single();
            }
            // bool.Parse ignores case and surrounding whitespace, so "True" and " false " parse,
            // but "1" or "yes" throw FormatException; absent means false.
            var useMaterialcAttribute = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (useMaterialcAttribute.Count() == 0)
            {
                result.UseMaterial = false;
            }
            else
            {
                result.UseMaterial = useMaterialcAttribute.Single();
            }
            // Reference Ids come from the Id attribute of each
            // listDataItemPresentationReferencesListDataItem element inside a listDataItem
            // element; ToList fixes them now, so the deferred action works on plain values and
            // does not query the XML again.
            var listDataItemPresentationReferencesListDataItemList = (from e in element.Elements()
                     where e.Name.LocalName == "listDataItem"
                     from e1 in e.Elements()
                     where e1.Name.LocalName == "listDataItemPresentationReferencesListDataItem"
                     from a1 in e1.Attributes()
                     where a1.Name.LocalName == "Id"
                     select Guid.Parse(a1.Value)).ToList();
            // The same reference elements may instead carry a name attribute, collected separately
            // so an item can be referred to by name.
            var listDataItemPresentationReferencesListDataItemStringList = (from e in element.Elements()
                     where e.Name.LocalName == "listDataItem"
                     from e1 in e.Elements()
                     where e1.Name.LocalName == "listDataItemPresentationReferencesListDataItem"
                     from a1 in e1.Attributes()
                     where a1.Name.LocalName == "name"
                     select a1.Value).ToList();
            // Deferred because the referenced item may be declared after this element, so lookups
            // wait until the whole model exists.
            loadActions.Add((CarbonModel model) =>
            {
                // Cast throws InvalidCastException if an Id resolves to an object that is not a
                // ListDataItem.
                var resolvedListDataItemPresentationReferencesListDataItemListList =
                    (from id in listDataItemPresentationReferencesListDataItemList
                     select model.FindSelfOrChildByDomainInstanceId(id)
                    ).Cast<ListDataItem>().ToList();
                // Only the last segment of a slash-separated name is looked up:
                // "Root/Lists/Colors" becomes "Colors", so two items sharing a final segment
                // cannot be told apart here.
                var resolvedListDataItemPresentationReferencesListDataItemStringListList =
                    (
                      from laterName in listDataItemPresentationReferencesListDataItemStringList
                      let earlierNames = laterName.Split('/')
                      select earlierNames.Last()
                      into n
                      select model.FindSelfOrChildByName(n)
                    ).Cast<ListDataItem>().ToList();
                // Id-based results come first, then name-based ones, in document order within each
                // group.
                var resolvedListDataItemPresentationReferencesListDataItemListPlusStringList = resolvedListDataItemPresentationReferencesListDataItemListList.Concat(resolvedListDataItemPresentationReferencesListDataItemStringListList).ToList();
                // With no references the property gets its default value; with one it gets that
                // item; with two or more, even an Id and a name for the same item, SingleOrDefault
                // throws InvalidOperationException.
                result.ListDataItem = resolvedListDataItemPresentationReferencesListDataItemListPlusStringList.SingleOrDefault();
            });
            // The result is returned before its ListDataItem is resolved, and the caller must not
            // rely on that property until loadActions has been run.
            return result;
        }
        /// <summary>
        /// Reads the same caption, description, displayArea and useMaterial attributes and defaults
        /// as the list presentation, but loads its value provider directly instead of resolving a
        /// reference later.
        /// </summary>
        private DetailTextPresentation LoadDetailTextPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            DetailTextPresentation result = new DetailTextPresentation();
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var captioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (captioncAttribute.Count() == 0)
            {
                result.Caption = null;
            }
            else
            {
                result.Caption = captioncAttribute.Single();
            }
            var descriptioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (descriptioncAttribute.Count() == 0)
            {
                result.Description = null;
            }
            else
            {
                result.Description = descriptioncAttribute.Single();
            }
            var displayAreacAttribute = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayAreacAttribute.Count() == 0)
            {
                result.DisplayArea = PageArea.Page;
            }
            else
            {
                result.DisplayArea = displayAreacAttribute.Single();
            }
            var useMaterialcAttribute = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (useMaterialcAttribute.Count() == 0)
            {
                result.UseMaterial = false;
            }
            else
            {
                result.UseMaterial = useMaterialcAttribute.Single();
            }
            // Holds every value provider found, so that more than one can be detected when the
            // property is set below.
            List<ValueProvider> valueProviderPredendantList = new List<ValueProvider>();
            // Each child of every detailTextPresentationHasValueProvider element inside a
            // valueProvider element is treated as one value provider, whatever its element name;
            // ToList fixes the set before any loading starts.
            foreach (XElement detailTextPresentationHasValueProvider in (from e in element.Elements()
                     where e.Name.LocalName == "valueProvider"
                     from detailTextPresentationHasValueProvider in e.Elements()
                     where detailTextPresentationHasValueProvider.Name.LocalName == "detailTextPresentationHasValueProvider"
                     from m in detailTextPresentationHasValueProvider.Elements()
                     select m).ToList())
            {
                // The loop variable holds the inner child element, not the wrapper whose name it
                // shares.
                ValueProvider valueProviderPredendant = LoadValueProvider(detailTextPresentationHasValueProvider, loadActions);
                valueProviderPredendantList.Add(valueProviderPredendant);
            }
            // No child leaves the property at its default value, and two or more children make
            // SingleOrDefault throw InvalidOperationException, so at most one value provider is
            // allowed.
            result.ValueProvider = valueProviderPredendantList.SingleOrDefault();
            return result;
        }
        /// <summary>
        /// Parses presentation attributes plus visibility and bold flags, then defers resolving the
        /// single referenced DataItem in the same way as the list presentation.
        /// </summary>
        private DataItemHasValuePresentation LoadDataItemHasValuePresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            DataItemHasValuePresentation result = new DataItemHasValuePresentation();
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var visibleIfNotSetcAttribute = element.Attributes().Where(a => a.Name.LocalName == "visibleIfNotSet").Select(a => bool.Parse(a.Value));
            if (visibleIfNotSetcAttribute.Count() == 0)
            {
                // An absent visibleIfNotSet defaults to true, unlike bold and useMaterial, which
                // default to false.
                result.VisibleIfNotSet = true;
            }
            else
            {
                result.VisibleIfNotSet = visibleIfNotSetcAttribute.Single();
            }
            var boldcAttribute = element.Attributes().Where(a => a.Name.LocalName == "bold").Select(a => bool.Parse(a.Value));
            if (boldcAttribute.Count() == 0)
            {
                result.Bold = false;
            }
            else
            {
                result.Bold = boldcAttribute.Single();
            }
            var captioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value);
            if (captioncAttribute.Count() == 0)
            {
                result.Caption = null;
            }
            else
            {
                result.Caption = captioncAttribute.Single();
            }
            var descriptioncAttribute = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value);
            if (descriptioncAttribute.Count() == 0)
            {
                result.Description = null;
            }
            else
            {
                result.Description = descriptioncAttribute.Single();
            }
            var displayAreacAttribute = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea), a.Value));
            if (displayAreacAttribute.Count() == 0)
            {
                result.DisplayArea = PageArea.Page;
            }
            else
            {
                result.DisplayArea = displayAreacAttribute.Single();
            }
            var useMaterialcAttribute = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value));
            if (useMaterialcAttribute.Count() == 0)
            {
                result.UseMaterial = false;
            }
            else
            {
                result.UseMaterial = useMaterialcAttribute.Single();
            }
            // Ids come from dataItemHasValuePresentationReferencesDataItem elements inside
            // dataItem elements and are fixed now for the deferred action.
            var dataItemHasValuePresentationReferencesDataItemList = (from e in element.Elements()
                     where e.Name.LocalName == "dataItem"
                     from e1 in e.Elements()
                     where e1.Name.LocalName == "dataItemHasValuePresentationReferencesDataItem"
                     from a1 in e1.Attributes()
                     where a1.Name.LocalName == "Id"
                     select Guid.Parse(a1.Value)).ToList();
            // The same reference elements may name the data item instead; these names are resolved
            // by their last path segment.
            var dataItemHasValuePresentationReferencesDataItemStringList = (from e in element.Elements()
                     where e.Name.LocalName == "dataItem"
                     from e1 in e.Elements()
                     where e1.Name.LocalName == "dataItemHasValuePresentationReferencesDataItem"
                     from a1 in e1.Attributes()
                     where a1.Name.LocalName == "name"
                     select a1.Value).ToList();
            // Resolution waits for the full model, because the data item may be declared later in
            // the document.
            loadActions.Add((CarbonModel model) =>
            {
                var resolvedDataItemHasValuePresentationReferencesDataItemListList =
                    (from id in dataItemHasValuePresentationReferencesDataItemList
                     select model.FindSelfOrChildByDomainInstanceId(id)
                    ).Cast<DataItem>().ToList();
                // A name such as "Orders/Total" is looked up as "Total", and Cast throws if the
                // match is not a DataItem.
                var resolvedDataItemHasValuePresentationReferencesDataItemStringListList =
                    (
                      from laterName in dataItemHasValuePresentationReferencesDataItemStringList
                      let earlierNames = laterName.Split('/')
                      select earlierNames.Last()
                      into n
                      select model.FindSelfOrChildByName(n)
                    ).Cast<DataItem>().ToList();
                var resolvedDataItemHasValuePresentationReferencesDataItemListPlusStringList = resolvedDataItemHasValuePresentationReferencesDataItemListList.Concat(resolvedDataItemHasValuePresentationReferencesDataItemStringListList).ToList();
                // An Id and a name given together count as two references and make SingleOrDefault
                // throw, while giving neither leaves the default value.
                result.DataItem = resolvedDataItemHasValuePresentationReferencesDataItemListPlusStringList.SingleOrDefault();
            });
            // DataItem is still unset here and is filled in only when the queued action runs.
            return result;
        }
    }
}
