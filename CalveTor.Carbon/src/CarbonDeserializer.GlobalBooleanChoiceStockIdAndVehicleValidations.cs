#pragma warning disable 1591

namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Linq;
    using System.Xml.Linq;
    
    #region CLASSES
    
    public sealed partial class CarbonDeserializer
    {
        /// <summary>
        /// Reads an xor-required validation. Optional attributes fall back to null or false, and
        /// the referenced data item is resolved later in a load action.
        /// </summary>
        private GlobalXorRequiredValidation LoadGlobalXorRequiredValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var result = new GlobalXorRequiredValidation();
            // Id is required: Single throws when it is missing or repeated, and Guid.Parse throws
            // when it is malformed.
            result.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Matching on local name ignores namespaces, so two same-named attributes in different
            // namespaces make Single throw.
            var _attribute_validationFailedMessage_value = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (_attribute_validationFailedMessage_value.Count() == 0)
            {
                result.ValidationFailedMessage = null; 
            }
            else
            {
                result.ValidationFailedMessage = _attribute_validationFailedMessage_value.Single();
            }
            // bool.Parse takes only true or false, in any case; "1" or "0" throws even though XML
            // schema booleans allow them.
            var _attribute_negateAnswer_value = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (_attribute_negateAnswer_value.Count() == 0)
            {
                result.NegateAnswer = false; 
            }
            else
            {
                result.NegateAnswer = _attribute_negateAnswer_value.Single();
            }
            var _attribute_name_value = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (_attribute_name_value.Count() == 0)
            {
                result.Name = null; 
            }
            else
            {
                result.Name = _attribute_name_value.Single();
            }
            // Collects the Ids of dataItem references now, as Guids. A malformed Id throws at load
            // time, not when it is resolved.
            var globalXorRequiredValidationReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "globalXorRequiredValidationReferencesDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id")
                .Select(a => System.Guid.Parse(a.Value)).ToList();
            // Name-path references are kept as raw strings until resolution.
            var globalXorRequiredValidationReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "globalXorRequiredValidationReferencesDataItem")
                .SelectMany(e => e.Elements())
                .SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name")
                .Select(a => a.Value).ToList();
            // Resolution waits for the model, so the referenced data item may be read after this
            // element.
            loadActions.Add(model =>
            {
                var value1 = globalXorRequiredValidationReferencesDataItemList
                    .Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                // Only the final path segment is used: "x/y/z" is looked up as "z".
                var value2 = globalXorRequiredValidationReferencesDataItemStringList
                    .Select(laterName => laterName.Split('/').Last())
                    .Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                var value = value1.Concat(value2).ToList();
                // Null with no reference. Throws when more than one is found, counting Id and name
                // references together.
                result.DataItem = value.SingleOrDefault();
            });
            return result;
        }
        
        /// <summary>
        /// Picks the loader by element name; any other name returns null rather than throwing.
        /// </summary>
        private GlobalBooleanValidation LoadGlobalBooleanValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            GlobalBooleanValidation result = null;
            switch (localName)
            {
                case "globalHasSpecificBooleanValueValidation":
                    result = LoadGlobalHasSpecificBooleanValueValidation(element, loadActions);
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Reads attributes only and registers no load actions.
        /// </summary>
        private GlobalHasSpecificBooleanValueValidation LoadGlobalHasSpecificBooleanValueValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var result = new GlobalHasSpecificBooleanValueValidation();
            result.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // An absent requiredValue means false, the same as an explicit false.
            var _attribute_requiredValue_value = element.Attributes().Where(a => a.Name.LocalName == "requiredValue").Select(a => bool.Parse(a.Value));
            if (_attribute_requiredValue_value.Count() == 0)
            {
                result.RequiredValue = false; 
            }
            else
            {
                result.RequiredValue = _attribute_requiredValue_value.Single();
            }
            var _attribute_validationFailedMessage_value = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (_attribute_validationFailedMessage_value.Count() == 0)
            {
                result.ValidationFailedMessage = null; 
            }
            else
            {
                result.ValidationFailedMessage = _attribute_validationFailedMessage_value.Single();
            }
            var _attribute_negateAnswer_value = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (_attribute_negateAnswer_value.Count() == 0)
            {
                result.NegateAnswer = false; 
            }
            else
            {
                result.NegateAnswer = _attribute_negateAnswer_value.Single();
            }
            var _attribute_name_value = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (_attribute_name_value.Count() == 0)
            {
                result.Name = null; 
            }
            else
            {
                result.Name = _attribute_name_value.Single();
            }
            return result;
        }
        
        /// <summary>
        /// Dispatches by element name; unrecognized names yield null.
        /// </summary>
        private GlobalChoiceValidation LoadGlobalChoiceValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            GlobalChoiceValidation result = null;
            switch (localName)
            {
                case "globalHasSpecificChoiceValueValidation":
                    result = LoadGlobalHasSpecificChoiceValueValidation(element, loadActions);
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// The required choice is loaded inline as a child element, not resolved by reference.
        /// </summary>
        private GlobalHasSpecificChoiceValueValidation LoadGlobalHasSpecificChoiceValueValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var result = new GlobalHasSpecificChoiceValueValidation();
            result.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var _attribute_validationFailedMessage_value = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (_attribute_validationFailedMessage_value.Count() == 0)
            {
                result.ValidationFailedMessage = null; 
            }
            else
            {
                result.ValidationFailedMessage = _attribute_validationFailedMessage_value.Single();
            }
            var _attribute_negateAnswer_value = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (_attribute_negateAnswer_value.Count() == 0)
            {
                result.NegateAnswer = false; 
            }
            else
            {
                result.NegateAnswer = _attribute_negateAnswer_value.Single();
            }
            var _attribute_name_value = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (_attribute_name_value.Count() == 0)
            {
                result.Name = null; 
            }
            else
            {
                result.Name = _attribute_name_value.Single();
            }
            var _element_requiredValue_value = new List<Choice>();
            // Walks requiredValue, then its globalHasSpecificChoiceValueValidationHasRequiredValue
            // wrapper, and loads every child of that wrapper in document order.
            foreach (var _element_requiredValue_value_item in element.Elements().Where(e => e.Name.LocalName == "requiredValue").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "globalHasSpecificChoiceValueValidationHasRequiredValue").SelectMany(e => e.Elements()))
            {
                // LoadChoice receives loadActions, so the choice's own references are resolved
                // with the rest.
                var _loaded_Choice = LoadChoice(_element_requiredValue_value_item, loadActions);
                _element_requiredValue_value.Add(_loaded_Choice);
            }
            // Null with no child. Two or more children throw, after all of them have been loaded.
            result.RequiredValue = _element_requiredValue_value.SingleOrDefault();
            return result;
        }
        
        /// <summary>
        /// Only globalStockIdTenantValidation is recognized; other names give null.
        /// </summary>
        private GlobalStockIdValidation LoadGlobalStockIdValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            GlobalStockIdValidation result = null;
            switch (localName)
            {
                case "globalStockIdTenantValidation":
                    result = LoadGlobalStockIdTenantValidation(element, loadActions);
                    break;
            }
            return result;
        }
        
        private GlobalStockIdTenantValidation LoadGlobalStockIdTenantValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var result = new GlobalStockIdTenantValidation();
            result.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Tenant is optional and stays null when absent.
            var _attribute_tenant_value = element.Attributes().Where(a => a.Name.LocalName == "tenant").Select(a => a.Value);
            if (_attribute_tenant_value.Count() == 0)
            {
                result.Tenant = null; 
            }
            else
            {
                result.Tenant = _attribute_tenant_value.Single();
            }
            var _attribute_validationFailedMessage_value = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (_attribute_validationFailedMessage_value.Count() == 0)
            {
                result.ValidationFailedMessage = null; 
            }
            else
            {
                result.ValidationFailedMessage = _attribute_validationFailedMessage_value.Single();
            }
            var _attribute_negateAnswer_value = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (_attribute_negateAnswer_value.Count() == 0)
            {
                result.NegateAnswer = false; 
            }
            else
            {
                result.NegateAnswer = _attribute_negateAnswer_value.Single();
            }
            var _attribute_name_value = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (_attribute_name_value.Count() == 0)
            {
                result.Name = null; 
            }
            else
            {
                result.Name = _attribute_name_value.Single();
            }
            return result;
        }
        
        /// <summary>
        /// Only globalVehicleIdentificationCompleteValidation is recognized; other names give null.
        /// </summary>
        private GlobalVehicleIdentificationValidation LoadGlobalVehicleIdentificationValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            GlobalVehicleIdentificationValidation result = null;
            switch (localName)
            {
                case "globalVehicleIdentificationCompleteValidation":
                    result = LoadGlobalVehicleIdentificationCompleteValidation(element, loadActions);
                    break;
            }
            return result;
        }
    }
    #endregion
}
#pragma warning restore 1591
