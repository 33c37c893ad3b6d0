/*
 * Turns three kinds of XML elements into model objects: vehicle damage return values, input
 * parameters and workflows. Each method takes an element and a shared list of deferred actions.
 * Attributes are matched by local name only, so their namespaces are ignored. An absent attribute
 * gives null, false or a fixed default. Owned child elements are loaded at once by recursive calls
 * that get the same action list. References to other elements are stored only as ids and names,
 * and an action added to the list resolves them later against a CarbonModel, which lets a
 * reference point to an element that is read afterwards.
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
        /// Returns the object with Value still unset; Value is filled only when the queued action
        /// runs against the finished model.
        /// </summary>
        private VehicleDamageReturnValue LoadVehicleDamageReturnValue(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new VehicleDamageReturnValue();
            // The Id attribute is required: Single throws if it is missing or appears twice under
            // different namespaces, and Guid.Parse throws on text that is not a GUID.
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
            var returnNameValue = element.Attributes().Where(a => a.Name.LocalName == "returnName").Select(a => a.Value);
            // Count and Single both run the query, so two returnName attributes in different
            // namespaces pass the zero check and then make Single throw.
            if (returnNameValue.Count() == 0)
            {
                instance.ReturnName = null;
            }
            else
            {
                instance.ReturnName = returnNameValue.Single();
            }
            var nameValue = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (nameValue.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = nameValue.Single();
            }
            // Follows value, then vehicleDamageReturnValueReferencesValue, then every child, and
            // collects the Id attribute of each child that has one.
            var vehicleDamageReturnValueReferencesValueList = element.Elements().Where(e => e.Name.LocalName == "value").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleDamageReturnValueReferencesValue").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => System.Guid.Parse(a.Value)).ToList();
            // Same path, collecting name attributes instead, so a child carrying both Id and name
            // adds one entry to each list.
            var vehicleDamageReturnValueReferencesValueStringList = element.Elements().Where(e => e.Name.LocalName == "value").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "vehicleDamageReturnValueReferencesValue").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            // Deferred because the referenced data item may appear later in the XML and cannot be
            // looked up while reading.
            loadActions.Add((model) =>
            {
                // Cast throws InvalidCastException if the lookup returns an element of another
                // type.
                List<VehicleDamageDataItem> vehicleDamageReturnValueReferencesValueByDomainIdList = vehicleDamageReturnValueReferencesValueList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<VehicleDamageDataItem>().ToList();
                // Only the text after the last slash is looked up, e.g. "Items/Front/Bumper" is
                // searched as "Bumper"; a name with no slash is used whole.
                List<VehicleDamageDataItem> vehicleDamageReturnValueReferencesValueByNameList = vehicleDamageReturnValueReferencesValueStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<VehicleDamageDataItem>().ToList();
                var vehicleDamageReturnValueReferencesValueList2 = vehicleDamageReturnValueReferencesValueByDomainIdList.Concat(vehicleDamageReturnValueReferencesValueByNameList).ToList();
                // No reference gives null and one gives that item. Two or more throw, so a single
                // child with both Id and name yields two entries and fails here.
                instance.Value = vehicleDamageReturnValueReferencesValueList2.SingleOrDefault();
            });
            return instance;
        }

        /// <summary>
        /// Builds an InputParameter entirely at once; only the nested value provider loading can
        /// add deferred actions to the list.
        /// </summary>
        private InputParameter LoadInputParameter(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new InputParameter();
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
            var parameterNameValue = element.Attributes().Where(a => a.Name.LocalName == "parameterName").Select(a => a.Value);
            if (parameterNameValue.Count() == 0)
            {
                instance.ParameterName = null;
            }
            else
            {
                instance.ParameterName = parameterNameValue.Single();
            }
            // bool.Parse runs lazily when Count is called; it accepts "true" or "false" in any
            // letter case and throws FormatException on anything else, e.g. "1".
            var includeIfValueNullValue = element.Attributes().Where(a => a.Name.LocalName == "includeIfValueNull").Select(a => bool.Parse(a.Value));
            if (includeIfValueNullValue.Count() == 0)
            {
                instance.IncludeIfValueNull = false;
            }
            else
            {
                instance.IncludeIfValueNull = includeIfValueNullValue.Single();
            }
            // A missing useAsCacheKey attribute means false, the same as a missing
            // includeIfValueNull.
            var useAsCacheKeyValue = element.Attributes().Where(a => a.Name.LocalName == "useAsCacheKey").Select(a => bool.Parse(a.Value));
            if (useAsCacheKeyValue.Count() == 0)
            {
                instance.UseAsCacheKey = false;
            }
            else
            {
                instance.UseAsCacheKey = useAsCacheKeyValue.Single();
            }
            var nameValue = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (nameValue.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = nameValue.Single();
            }
            var valueValueList = new List<ValueProvider>();
            // Follows valueProvider, then inputParameterHasValueProvider, then every child, and
            // loads each child at once with the same action list so its own references are
            // resolved later too.
            foreach (var valueValueElement in element.Elements().Where(e => e.Name.LocalName == "valueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "inputParameterHasValueProvider").SelectMany(e => e.Elements()))
            {
                var valueValue = LoadValueProvider(valueValueElement, loadActions);
                valueValueList.Add(valueValue);
            }
            // All providers are loaded before this check; none gives null, and more than one makes
            // SingleOrDefault throw.
            instance.ValueProvider = valueValueList.SingleOrDefault();
            return instance;
        }

        /// <summary>
        /// Loads a Workflow with its owned parameters at once and queues one action to resolve
        /// FirstStep.
        /// </summary>
        private Workflow LoadWorkflow(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new Workflow();
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Where(a => a.Name.LocalName == "Id").Single().Value);
            var isLocationRequiredValue = element.Attributes().Where(a => a.Name.LocalName == "isLocationRequired").Select(a => bool.Parse(a.Value));
            if (isLocationRequiredValue.Count() == 0)
            {
                instance.IsLocationRequired = false;
            }
            else
            {
                instance.IsLocationRequired = isLocationRequiredValue.Single();
            }
            var documentTypeValue = element.Attributes().Where(a => a.Name.LocalName == "documentType").Select(a => a.Value);
            if (documentTypeValue.Count() == 0)
            {
                instance.DocumentType = null;
            }
            else
            {
                instance.DocumentType = documentTypeValue.Single();
            }
            var companyValue = element.Attributes().Where(a => a.Name.LocalName == "company").Select(a => a.Value);
            if (companyValue.Count() == 0)
            {
                instance.Company = null;
            }
            else
            {
                instance.Company = companyValue.Single();
            }
            // int.Parse throws on text such as "abc" or on a value outside the Int32 range; an
            // absent attribute falls back to 1000.
            var locationAccuracyRequiredMetersValue = element.Attributes().Where(a => a.Name.LocalName == "locationAccuracyRequiredMeters").Select(a => int.Parse(a.Value));
            if (locationAccuracyRequiredMetersValue.Count() == 0)
            {
                instance.LocationAccuracyRequiredMeters = 1000;
            }
            else
            {
                instance.LocationAccuracyRequiredMeters = locationAccuracyRequiredMetersValue.Single();
            }
            var nameValue = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (nameValue.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = nameValue.Single();
            }
            // Keeps initiation parameters in document order; with none present the property gets
            // an empty list, never null.
            var workflowInitiationParametersList = new List<WorkflowInitiationParameter>();
            foreach (var workflowInitiationParametersElement in element.Elements().Where(e => e.Name.LocalName == "workflowInitiationParameters").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowHasWorkflowInitiationParameters").SelectMany(e => e.Elements()))
            {
                var workflowInitiationParameters = LoadWorkflowInitiationParameter(workflowInitiationParametersElement, loadActions);
                workflowInitiationParametersList.Add(workflowInitiationParameters);
            }
            instance.WorkflowInitiationParameters = workflowInitiationParametersList;
            var workflowOutputParametersList = new List<WorkflowOutputParameter>();
            // Output parameters follow the same pattern as initiation parameters, through the
            // workflowHasWorkflowOutputParameters wrapper.
            foreach (var workflowOutputParametersElement in element.Elements().Where(e => e.Name.LocalName == "workflowOutputParameters").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowHasWorkflowOutputParameters").SelectMany(e => e.Elements()))
            {
                var workflowOutputParameters = LoadWorkflowOutputParameter(workflowOutputParametersElement, loadActions);
                workflowOutputParametersList.Add(workflowOutputParameters);
            }
            instance.WorkflowOutputParameters = workflowOutputParametersList;
            // The first step is a reference, not an owned child, so only its Id and name
            // attributes are read here.
            var firstStepList = element.Elements().Where(e => e.Name.LocalName == "firstStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowReferencesFirstStep").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => System.Guid.Parse(a.Value)).ToList();
            var firstStepStringList = element.Elements().Where(e => e.Name.LocalName == "firstStep").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowReferencesFirstStep").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            loadActions.Add((model) =>
            {
                // Cast throws if the element found for an id is not a Step.
                List<Step> firstStepByDomainIdList = firstStepList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<Step>().ToList();
                // Names are cut to their last slash-separated segment before lookup, as for return
                // values.
                List<Step> firstStepByNameList = firstStepStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<Step>().ToList();
                var firstStepList2 = firstStepByDomainIdList.Concat(firstStepByNameList).ToList();
                // With no reference FirstStep becomes null, and two or more entries make this
                // throw.
                instance.FirstStep = firstStepList2.SingleOrDefault();
            });
            return instance;
        }
    }
}
