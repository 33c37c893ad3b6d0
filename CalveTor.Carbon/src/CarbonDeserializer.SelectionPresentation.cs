/*
 * Builds a SelectionDataItemPresentation from one XML element in two phases. Scalar settings are
 * read from attributes at once, with a default when an attribute is absent. The four links to
 * other model objects are only collected as ids and names here. Each link queues a closure in the
 * caller's loadActions list, and that closure later resolves the ids and names against a
 * CarbonModel. All matching uses local names, so namespace prefixes on attributes and elements are
 * ignored.
 */
namespace CalveTor.Carbon {

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;
    
    public sealed partial class CarbonDeserializer
    {

        /// <summary>
        /// Returns the instance before any reference property has been assigned. The four reference
        /// properties are set only when the caller invokes the queued actions with a model, and
        /// only targets present in that model at that time can be found.
        /// </summary>
        private SelectionDataItemPresentation LoadSelectionDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new SelectionDataItemPresentation();

            // The Id attribute is mandatory. Single throws if no attribute, or more than one, has
            // the local name "Id", and Guid.Parse throws on text that is not a GUID.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            
                // autoComplete
            
           if(element.Attributes().Where(a => a.Name.LocalName == "autoComplete").Select(a => bool.Parse(a.Value)).Count() == 0)
            {
                // is Optional
                instance.AutoComplete = false;
            }
            else
            {
                // When present, the attribute must occur once under this local name or Single
                // throws. bool.Parse accepts only "true" or "false" in any case, with surrounding
                // whitespace allowed, so "1" or "yes" throws a FormatException.
                instance.AutoComplete = element.Attributes().Where(a => a.Name.LocalName == "autoComplete").Select(a => bool.Parse(a.Value)).Single();
            }
            
            
                // allowCustomEntry
            
           if(element.Attributes().Where(a => a.Name.LocalName == "allowCustomEntry").Select(a => bool.Parse(a.Value)).Count() == 0)
            {
                // is Optional
                instance.AllowCustomEntry = false;
            }
            else
            {
                // Same rules as autoComplete: absent means false, and a present value must be a
                // parseable boolean.
                instance.AllowCustomEntry = element.Attributes().Where(a => a.Name.LocalName == "allowCustomEntry").Select(a => bool.Parse(a.Value)).Single();
            }
            
            
                // customOptionText
            
           if(element.Attributes().Where(a => a.Name.LocalName == "customOptionText").Select(a => a.Value).Count() == 0)
            {
                // is Optional
                instance.CustomOptionText = "Other";
            }
            else
            {
                // The "Other" default applies only when the attribute is missing.
                // customOptionText="" yields an empty string, not "Other".
                instance.CustomOptionText = element.Attributes().Where(a => a.Name.LocalName == "customOptionText").Select(a => a.Value).Single();
            }
            
            
                // caption
            
           if(element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value).Count() == 0)
            {
                // is Optional
                instance.Caption = null;
            }
            else
            {
                // Absent caption stays null, while an empty attribute yields an empty string.
                instance.Caption = element.Attributes().Where(a => a.Name.LocalName == "caption").Select(a => a.Value).Single();
            }
            
            
                // description
            
           if(element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value).Count() == 0)
            {
                // is Optional
                instance.Description = null;
            }
            else
            {
                // Same absent-versus-empty distinction as caption.
                instance.Description = element.Attributes().Where(a => a.Name.LocalName == "description").Select(a => a.Value).Single();
            }
            
            
                // displayArea
            
           if(element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea),a.Value)).Count() == 0)
            {
                // is Optional
                instance.DisplayArea = PageArea.Page;
            }
            else
            {
                // Enum.Parse is called without ignoreCase, so "page" fails where "Page" succeeds.
                // Numeric text such as "7" parses without error even if PageArea defines no member
                // with that value.
                instance.DisplayArea = element.Attributes().Where(a => a.Name.LocalName == "displayArea").Select(a => (PageArea)System.Enum.Parse(typeof(PageArea),a.Value)).Single();
            }
            
            
                // useMaterial
            
           if(element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value)).Count() == 0)
            {
                // is Optional
                instance.UseMaterial = false;
            }
            else
            {
                // Absent means false, and a present value must be a parseable boolean.
                instance.UseMaterial = element.Attributes().Where(a => a.Name.LocalName == "useMaterial").Select(a => bool.Parse(a.Value)).Single();
            }
        
                   
            // Follows the path element > selectionDataItem >
            // selectionDataItemPresentationReferencesSelectionDataItem > any child, and takes the
            // Id attribute of each such child. Because the GUIDs are parsed now, a malformed id
            // throws during this method, not when the deferred action runs.
            var selectionDataItemPresentationReferencesSelectionDataItemList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "selectionDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSelectionDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "Id"
                select Guid.Parse(a.Value)).ToList();
          
            // Takes the name attribute along the same path. A child carrying both Id and name adds
            // an entry to each list and so yields two references later.
            var selectionDataItemPresentationReferencesSelectionDataItemStringList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "selectionDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSelectionDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "name"
                select a.Value).ToList();
            // The closure captures instance and both lists. It runs only when the caller invokes
            // it with the finished model.
            loadActions.Add(model =>
                {
                    // Ids are resolved in document order. A found object that is not a
                    // SelectionDataItem makes the cast throw InvalidCastException. A null lookup
                    // result casts to null and still counts as a reference.
                    var references = (from carbonDataModelObject in selectionDataItemPresentationReferencesSelectionDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
                        select (SelectionDataItem)carbonDataModelObject).ToList();
                    // Only the text after the last '/' is searched for, so "Forms/Order/Colour"
                    // looks up "Colour". A name without any slash is used whole.
                    references.AddRange(from carbonDataModelObject in selectionDataItemPresentationReferencesSelectionDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName))
                        select (SelectionDataItem)carbonDataModelObject);
                    
                    // Ids and names are pooled, so the whole path may hold at most one reference.
                    // Zero references leaves the property null, and two or more, for example one
                    // by Id and one by name, make Single throw InvalidOperationException.
                    if(references.Count == 0)
                    {
                        instance.SelectionDataItem = null;
                    }
                    else
                    {
                        instance.SelectionDataItem = references.Single();
                    }
                }
            );
        
                   
            // Same Id and name gathering as for selectionDataItem, under sourceListDataItem >
            // selectionDataItemPresentationReferencesSourceListDataItem.
            var selectionDataItemPresentationReferencesSourceListDataItemList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "sourceListDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSourceListDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "Id"
                select Guid.Parse(a.Value)).ToList();
          
            var selectionDataItemPresentationReferencesSourceListDataItemStringList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "sourceListDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSourceListDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "name"
                select a.Value).ToList();
            // Resolves to a ListDataItem. A target of another type throws on the cast.
            loadActions.Add(model =>
                {
                    var references = (from carbonDataModelObject in selectionDataItemPresentationReferencesSourceListDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
                        select (ListDataItem)carbonDataModelObject).ToList();
                    references.AddRange(from carbonDataModelObject in selectionDataItemPresentationReferencesSourceListDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName))
                        select (ListDataItem)carbonDataModelObject);
                    
                    // No entries leaves SourceListDataItem null, and more than one makes Single
                    // throw.
                    if(references.Count == 0)
                    {
                        instance.SourceListDataItem = null;
                    }
                    else
                    {
                        instance.SourceListDataItem = references.Single();
                    }
                }
            );
        
                   
            // Same pattern under customEntryDataItem >
            // selectionDataItemPresentationReferencesCustomEntryDataItem.
            var selectionDataItemPresentationReferencesCustomEntryDataItemList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "customEntryDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesCustomEntryDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "Id"
                select Guid.Parse(a.Value)).ToList();
          
            var selectionDataItemPresentationReferencesCustomEntryDataItemStringList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "customEntryDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesCustomEntryDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "name"
                select a.Value).ToList();
            // Targets are cast to FreeStringDataItem, so any other type found by id or name throws
            // InvalidCastException.
            loadActions.Add(model =>
                {
                    var references = (from carbonDataModelObject in selectionDataItemPresentationReferencesCustomEntryDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
                        select (FreeStringDataItem)carbonDataModelObject).ToList();
                    references.AddRange(from carbonDataModelObject in selectionDataItemPresentationReferencesCustomEntryDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName))
                        select (FreeStringDataItem)carbonDataModelObject);
                    
                    // No entries leaves CustomEntryDataItem null, and two or more make Single
                    // throw.
                    if(references.Count == 0)
                    {
                        instance.CustomEntryDataItem = null;
                    }
                    else
                    {
                        instance.CustomEntryDataItem = references.Single();
                    }
                }
            );
        
                   
            // Same pattern under selectedDataItem >
            // selectionDataItemPresentationReferencesSelectedDataItem.
            var selectionDataItemPresentationReferencesSelectedDataItemList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "selectedDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSelectedDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "Id"
                select Guid.Parse(a.Value)).ToList();
          
            var selectionDataItemPresentationReferencesSelectedDataItemStringList = (from a in (from e in (from e in element.Elements()
                where e.Name.LocalName == "selectedDataItem"
                select e).Elements()
                where e.Name.LocalName == "selectionDataItemPresentationReferencesSelectedDataItem"
                select e).Elements().Attributes()
                where a.Name.LocalName == "name"
                select a.Value).ToList();
            // Targets are cast to DataItem rather than a narrower type.
            loadActions.Add(model =>
                {
                    var references = (from carbonDataModelObject in selectionDataItemPresentationReferencesSelectedDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id))
                        select (DataItem)carbonDataModelObject).ToList();
                    references.AddRange(from carbonDataModelObject in selectionDataItemPresentationReferencesSelectedDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName))
                        select (DataItem)carbonDataModelObject);
                    
                    // No entries leaves SelectedDataItem null, and more than one makes Single
                    // throw.
                    if(references.Count == 0)
                    {
                        instance.SelectedDataItem = null;
                    }
                    else
                    {
                        instance.SelectedDataItem = references.Single();
                    }
                }
            );

            // The scalar properties are final at this point. Only the four references still wait
            // on the queued actions.
            return instance;
        }

    }
}
