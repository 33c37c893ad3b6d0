/*
 * Builds a VehicleIdentificationDataItemPresentation from one XML element in two phases. Scalar
 * attributes are parsed at once into a new instance, each falling back to a fixed default when
 * absent. References to the vehicle identification item and the makes and models list items are
 * read as Guid and name lists and turned into closures appended to loadActions. The caller runs
 * these closures later against a CarbonModel, so the three reference properties stay unset until
 * then. Attributes and elements are matched by local name only, so namespaces are ignored.
 */
namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    
    public sealed partial class CarbonDeserializer
    {            
        /// <summary>
        /// The element needs exactly one attribute whose local name is Id, holding a valid Guid;
        /// otherwise Single or Guid.Parse throws and nothing is added to loadActions. The returned
        /// instance is complete for scalars, while its references depend on the added actions
        /// running later.
        /// </summary>
        private VehicleIdentificationDataItemPresentation LoadVehicleIdentificationDataItemPresentation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            VehicleIdentificationDataItemPresentation instance = new VehicleIdentificationDataItemPresentation();
            
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            
            
            // The query is deferred, so Count and Single each enumerate the attributes and run
            // bool.Parse again. bool.Parse accepts only "true" or "false", ignoring case and
            // surrounding whitespace; a value such as "1" or "yes" throws FormatException.
            var displayScannedLicensePlateNumberQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedLicensePlateNumber"
	            select bool.Parse(a.Value)
	            
            ;
            
            // A missing attribute means the flag is shown, so an element with no display
            // attributes turns most display flags on.
            if (displayScannedLicensePlateNumberQuery.Count() == 0)
            {
            	instance.DisplayScannedLicensePlateNumber = true;
            }
            else
            {
            	// Single throws if attributes with this local name appear in two different
            	// namespaces, since the filter ignores namespaces.
            	instance.DisplayScannedLicensePlateNumber = displayScannedLicensePlateNumberQuery.Single();
            }
            
            // The remaining display flags follow the same pattern: parse when present, default to
            // true when absent.
            var displayScannedMakeAndModelQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedMakeAndModel"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedMakeAndModelQuery.Count() == 0)
            {
            	instance.DisplayScannedMakeAndModel = true;
            }
            else
            {
            	instance.DisplayScannedMakeAndModel = displayScannedMakeAndModelQuery.Single();
            }
            
            var displayScannedDescriptionQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedDescription"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedDescriptionQuery.Count() == 0)
            {
            	instance.DisplayScannedDescription = true;
            }
            else
            {
            	instance.DisplayScannedDescription = displayScannedDescriptionQuery.Single();
            }
            
            var displayScannedColorQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedColor"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedColorQuery.Count() == 0)
            {
            	instance.DisplayScannedColor = true;
            }
            else
            {
            	instance.DisplayScannedColor = displayScannedColorQuery.Single();
            }
            
            var displayScannedVinQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedVin"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedVinQuery.Count() == 0)
            {
            	instance.DisplayScannedVin = true;
            }
            else
            {
            	instance.DisplayScannedVin = displayScannedVinQuery.Single();
            }
            
            var displayScannedEngineNumberQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedEngineNumber"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedEngineNumberQuery.Count() == 0)
            {
            	instance.DisplayScannedEngineNumber = true;
            }
            else
            {
            	instance.DisplayScannedEngineNumber = displayScannedEngineNumberQuery.Single();
            }
            
            var displayScannedExpiryDateQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedExpiryDate"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedExpiryDateQuery.Count() == 0)
            {
            	instance.DisplayScannedExpiryDate = true;
            }
            else
            {
            	instance.DisplayScannedExpiryDate = displayScannedExpiryDateQuery.Single();
            }
            
            var displayScannedAdditionalInformationQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedAdditionalInformation"
	            select bool.Parse(a.Value)
	            
            ;
            
            // Unlike the other display flags, additional information defaults to hidden when the
            // attribute is missing.
            if (displayScannedAdditionalInformationQuery.Count() == 0)
            {
            	instance.DisplayScannedAdditionalInformation = false;
            }
            else
            {
            	instance.DisplayScannedAdditionalInformation = displayScannedAdditionalInformationQuery.Single();
            }
            
            // The capture permissions default to false, so capturing a field must be enabled
            // explicitly in the XML.
            var allowCapturingVinQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingVin"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingVinQuery.Count() == 0)
            {
            	instance.AllowCapturingVin = false;
            }
            else
            {
            	instance.AllowCapturingVin = allowCapturingVinQuery.Single();
            }
            
            var allowCapturingColorQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingColor"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingColorQuery.Count() == 0)
            {
            	instance.AllowCapturingColor = false;
            }
            else
            {
            	instance.AllowCapturingColor = allowCapturingColorQuery.Single();
            }
            
            var allowCapturingMakeQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingMake"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingMakeQuery.Count() == 0)
            {
            	instance.AllowCapturingMake = false;
            }
            else
            {
            	instance.AllowCapturingMake = allowCapturingMakeQuery.Single();
            }
            
            var allowCapturingModelsQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingModels"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingModelsQuery.Count() == 0)
            {
            	instance.AllowCapturingModels = false;
            }
            else
            {
            	instance.AllowCapturingModels = allowCapturingModelsQuery.Single();
            }
            
            var allowCapturingUnidentifiedQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingUnidentified"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingUnidentifiedQuery.Count() == 0)
            {
            	instance.AllowCapturingUnidentified = false;
            }
            else
            {
            	instance.AllowCapturingUnidentified = allowCapturingUnidentifiedQuery.Single();
            }
            
            var allowCapturingCorrectlyScannedQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingCorrectlyScanned"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingCorrectlyScannedQuery.Count() == 0)
            {
            	// This is the only capture permission that defaults to true when absent.
            	instance.AllowCapturingCorrectlyScanned = true;
            }
            else
            {
            	instance.AllowCapturingCorrectlyScanned = allowCapturingCorrectlyScannedQuery.Single();
            }
            
            var displayScannedSuccessQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayScannedSuccess"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (displayScannedSuccessQuery.Count() == 0)
            {
            	// The success display also defaults to false, unlike the scanned field displays
            	// above.
            	instance.DisplayScannedSuccess = false;
            }
            else
            {
            	instance.DisplayScannedSuccess = displayScannedSuccessQuery.Single();
            }
            
            var allowCapturingReferenceQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "allowCapturingReference"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (allowCapturingReferenceQuery.Count() == 0)
            {
            	instance.AllowCapturingReference = false;
            }
            else
            {
            	instance.AllowCapturingReference = allowCapturingReferenceQuery.Single();
            }
            
            // Text attributes are taken as written with no parsing. An attribute present with an
            // empty value gives an empty string, while a missing one gives null.
            var captionQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "caption"
	            select a.Value
	            
            ;
            
            if (captionQuery.Count() == 0)
            {
            	instance.Caption = null;
            }
            else
            {
            	instance.Caption = captionQuery.Single();
            }
            
            var descriptionQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "description"
	            select a.Value
	            
            ;
            
            if (descriptionQuery.Count() == 0)
            {
            	instance.Description = null;
            }
            else
            {
            	instance.Description = descriptionQuery.Single();
            }
            
            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name.
            // It also accepts a numeric string, so "7" yields the PageArea value 7 whether or not
            // it is a named member.
            var displayAreaQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "displayArea"
	            select (PageArea)Enum.Parse(typeof(PageArea), a.Value)
	            
            ;
            
            if (displayAreaQuery.Count() == 0)
            {
            	// Without a displayArea attribute the presentation uses PageArea.Page.
            	instance.DisplayArea = PageArea.Page;
            }
            else
            {
            	instance.DisplayArea = displayAreaQuery.Single();
            }
            
            var useMaterialQuery =
	            from a in element.Attributes()
	            where a.Name.LocalName == "useMaterial"
	            select bool.Parse(a.Value)
	            
            ;
            
            if (useMaterialQuery.Count() == 0)
            {
            	// Material styling is off unless the attribute says otherwise.
            	instance.UseMaterial = false;
            }
            else
            {
            	instance.UseMaterial = useMaterialQuery.Single();
            }
            
            // Walks element, then each vehicleIdentificationDataItem child, then each reference
            // wrapper inside it, then every child of that wrapper whatever its name, and collects
            // those children's Id attributes as Guids. ToList runs the query now, so the later
            // closure captures plain lists and no longer reads the XML. For example, one wrapper
            // child with Id="…" gives a one-entry list.
            var vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItemList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "vehicleIdentificationDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "Id"
            	select System.Guid.Parse(a.Value)
            
            ).ToList();
            
            // The same path as above, but collecting name attributes. A reference child that has
            // both Id and name adds one entry to each list.
            var vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItemStringList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "vehicleIdentificationDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "name"
            	select a.Value
            
            ).ToList();
            
            // Deferred so that every referenced item can be loaded before resolution. The closure
            // captures the instance and both lists and assigns the property when the caller runs
            // it.
            loadActions.Add(
            	model =>
            		{
            			// Resolves each captured Guid through the model's lookup, in list order.
            			var stage1 = 
            				from id in vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItemList
            				select model.FindSelfOrChildByDomainInstanceId(id);
            			// Cast throws InvalidCastException if a resolved item is not a
            			// VehicleIdentificationDataItem.
            			List<VehicleIdentificationDataItem> domainInstancesList = stage1.Cast<VehicleIdentificationDataItem>().ToList();
            			
            			// Only the text after the last '/' is used for lookup. For example,
            			// "Pages/Vehicle/VinItem" is looked up as "VinItem", and a name without
            			// '/' is used whole.
            			var stage2 =
            				from laterName in vehicleIdentificationDataItemPresentationReferencesVehicleIdentificationDataItemStringList
            				let roundedName = laterName.Split('/').Last()
            				select model.FindSelfOrChildByName(roundedName);
            			List<VehicleIdentificationDataItem> namedInstancesList = stage2.Cast<VehicleIdentificationDataItem>().ToList();
            			
            			// Results found by Id come first, then results found by name.
            			// SingleOrDefault yields null when both lists are empty and throws when
            			// they hold two or more entries in total. For example, one reference child
            			// carrying both an Id and a name produces two entries and throws.
            			var result = domainInstancesList.Concat(namedInstancesList).ToList();
            			instance.VehicleIdentificationDataItem = result.SingleOrDefault();
            		}
            	);
            
            // The makes reference is read the same way as the vehicle item, under a
            // makesListDataItem element and its own wrapper name, collecting Id attributes.
            var vehicleIdentificationDataItemPresentationReferencesMakesListDataItemList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "makesListDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesMakesListDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "Id"
            	select System.Guid.Parse(a.Value)
            
            ).ToList();
            
            // These are the name attributes for the same makes reference children.
            var vehicleIdentificationDataItemPresentationReferencesMakesListDataItemStringList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "makesListDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesMakesListDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "name"
            	select a.Value
            
            ).ToList();
            
            // Resolution of the makes reference is deferred to the caller's model pass, like the
            // vehicle item above.
            loadActions.Add(
            	model =>
            		{
            			var stage1 = 
            				from id in vehicleIdentificationDataItemPresentationReferencesMakesListDataItemList
            				select model.FindSelfOrChildByDomainInstanceId(id);
            			// Both resolved lists are cast to ListDataItem, so an item of any other
            			// type throws here.
            			List<ListDataItem> domainInstancesList = stage1.Cast<ListDataItem>().ToList();
            			
            			var stage2 =
            				from laterName in vehicleIdentificationDataItemPresentationReferencesMakesListDataItemStringList
            				let roundedName = laterName.Split('/').Last()
            				select model.FindSelfOrChildByName(roundedName);
            			List<ListDataItem> namedInstancesList = stage2.Cast<ListDataItem>().ToList();
            			
            			// One Id or one name in total is expected. None leaves MakesListDataItem
            			// null, and more than one throws.
            			var result = domainInstancesList.Concat(namedInstancesList).ToList();
            			instance.MakesListDataItem = result.SingleOrDefault();
            		}
            	);
            
            // The models reference repeats the makes pattern under a modelsListDataItem element
            // and its own wrapper name.
            var vehicleIdentificationDataItemPresentationReferencesModelsListDataItemList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "modelsListDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesModelsListDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "Id"
            	select System.Guid.Parse(a.Value)
            
            ).ToList();
            
            // These are the name attributes for the same models reference children.
            var vehicleIdentificationDataItemPresentationReferencesModelsListDataItemStringList = 
            (
            	from a in 
            	(
            		from e in 
            		(
            			from e in 
            			(
            				from e in element.Elements() 
            				where e.Name.LocalName == "modelsListDataItem"
            				select e
            			).Elements()
            			where e.Name.LocalName == "vehicleIdentificationDataItemPresentationReferencesModelsListDataItem"
            			select e
            		).Elements()
            		select e
            	).Attributes()
            	where a.Name.LocalName == "name"
            	select a.Value
            
            ).ToList();
            
            // Runs with the other load actions, so the makes and models references resolve
            // independently of each other.
            loadActions.Add(
            	model =>
            		{
            			var stage1 = 
            				from id in vehicleIdentificationDataItemPresentationReferencesModelsListDataItemList
            				select model.FindSelfOrChildByDomainInstanceId(id);
            			// Items found by Id must be ListDataItem, or Cast throws.
            			List<ListDataItem> domainInstancesList = stage1.Cast<ListDataItem>().ToList();
            			
            			var stage2 =
            				from laterName in vehicleIdentificationDataItemPresentationReferencesModelsListDataItemStringList
            				let roundedName = laterName.Split('/').Last()
            				select model.FindSelfOrChildByName(roundedName);
            			List<ListDataItem> namedInstancesList = stage2.Cast<ListDataItem>().ToList();
            			
            			var result = domainInstancesList.Concat(namedInstancesList).ToList();
            			// A total of zero entries leaves ModelsListDataItem null, and two or more
            			// throws.
            			instance.ModelsListDataItem = result.SingleOrDefault();
            		}
            	);
            
            
            // The three reference properties are still unset here and are filled only when the
            // caller runs the added load actions.
            return instance;
        }
    }
}
