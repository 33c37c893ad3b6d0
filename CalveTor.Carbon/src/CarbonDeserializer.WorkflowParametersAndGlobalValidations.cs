/*
 * Rebuilds workflow parameters and global validation rules from the serialized XML of a Carbon
 * model. Each loader creates its object, parses the required "Id" attribute as a Guid, and copies
 * optional attributes by local name, so the XML namespace is ignored. Nested objects are found
 * under a two-level wrapper (a property element, then a relationship element) and loaded
 * recursively. The same loadActions list is passed down every call. A reference to another object
 * in the graph is added to that list as a closure, and the closure resolves the reference once the
 * whole CarbonModel is available. The concrete validation type is chosen from the element's local
 * name.
 */
namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;
    using System.CodeDom;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Toolkit that converts Carbon's serialized object graph into corresponding in-memory representation.
    /// </summary>
    public sealed partial class CarbonDeserializer
    {
        #pragma warning disable 1591
        /// <summary>
        /// Builds a WorkflowInitiationParameter from its scalar attributes now and adds one
        /// deferred action that links its DataItem later, because the referenced DataItem may not
        /// be loaded yet when this element is read.
        /// </summary>
        private WorkflowInitiationParameter LoadWorkflowInitiationParameter(XElement element, List<Action<CarbonModel>> loadActions)
        {
            WorkflowInitiationParameter result = new WorkflowInitiationParameter();

            // Single throws if no attribute has the local name "Id", or if more than one does (for
            // example, in two namespaces). Guid.Parse throws if the value is not a valid Guid, so
            // every element loaded here must carry exactly one valid Id.
            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            IEnumerable<string> attributeParameterNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "parameterName").Select(a => a.Value);
            // Count() and Single() each enumerate the query. A missing attribute gives null. Two
            // attributes that share the local name "parameterName" in different namespaces make
            // Single throw.
            if (attributeParameterNameValueEnumerable.Count() == 0)
            {
                result.ParameterName = null;
            }
            else
            {
                result.ParameterName = attributeParameterNameValueEnumerable.Single();
            };

            // Select is lazy, so Boolean.Parse runs during Count() and again during Single(). It
            // accepts "true" or "false" in any letter case, and throws FormatException for values
            // such as "1" or "yes".
            IEnumerable<Boolean> attributeIsRequiredValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "isRequired").Select(a => Boolean.Parse(a.Value));
            if (attributeIsRequiredValueEnumerable.Count() == 0)
            {
                // An absent isRequired attribute means the parameter is not required.
                result.IsRequired = false;
            }
            else
            {
                result.IsRequired = attributeIsRequiredValueEnumerable.Single();
            };

            IEnumerable<String> attributeDefaultValueValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "defaultValue").Select(a => a.Value);
            if (attributeDefaultValueValueEnumerable.Count() == 0)
            {
                result.DefaultValue = null;
            }
            else
            {
                result.DefaultValue = attributeDefaultValueValueEnumerable.Single();
            };

            IEnumerable<String> attributeNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (attributeNameValueEnumerable.Count() == 0)
            {
                result.Name = null;
            }
            else
            {
                result.Name = attributeNameValueEnumerable.Single();
            };

            // Collects Id references from the path dataItem >
            // workflowInitiationParameterReferencesDataItem > any child element > its Id
            // attribute. For example, <dataItem><workflowInitiationParameterReferencesDataItem><x
            // Id="..."/></...></dataItem> yields one Guid. It is parsed eagerly here, so a
            // malformed Guid fails at load time, not when the action runs.
            List<Guid> workflowInitiationParameterReferencesDataItemList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowInitiationParameterReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => Guid.Parse(a.Value)).ToList();
            
            // Gets elements referenced by name. Actual references will be handled after the graph has been deserialized.
            List<string> workflowInitiationParameterReferencesDataItemStringList = element.Elements().Where(e => e.Name.LocalName == "dataItem").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowInitiationParameterReferencesDataItem").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            
            // The closure captures result and both reference lists, so it must run only after
            // every element has been loaded into the model. Named references keep only the text
            // after the last '/', so "Orders/Customer/Email" is looked up as "Email".
            // Cast<DataItem> throws InvalidCastException if a lookup returns an object of another
            // type.
            loadActions.Add(delegate (CarbonModel model)
            {
                // Load named reference
                List<DataItem> workflowInitiationParameterReferencesDataItemNamedList = workflowInitiationParameterReferencesDataItemStringList.Select(laterName => laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();

                // Load ID reference
                List<DataItem> workflowInitiationParameterReferencesDataItemList2 = workflowInitiationParameterReferencesDataItemList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();

                // Combile the ID and Named reference lists together to find it.
                List<DataItem> allWorkflowInitiationParameterReferencesDataItemList = workflowInitiationParameterReferencesDataItemList2.Concat(workflowInitiationParameterReferencesDataItemNamedList).ToList();
                // Id matches come before name matches. With zero references DataItem becomes null.
                // With two or more (for example, one Id reference and one name reference)
                // SingleOrDefault throws InvalidOperationException when the deferred action runs,
                // not while this element is parsed.
                result.DataItem = allWorkflowInitiationParameterReferencesDataItemList.SingleOrDefault();
            });
            return result;
        }

        /// <summary>
        /// Builds a WorkflowOutputParameter. It needs no deferred action of its own; its value
        /// provider is loaded right away and given the shared loadActions so it can add its own.
        /// </summary>
        private WorkflowOutputParameter LoadWorkflowOutputParameter(XElement element, List<Action<CarbonModel>> loadActions)
        {
            WorkflowOutputParameter result = new WorkflowOutputParameter();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            IEnumerable<String> attributePropertyNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "propertyName").Select(a => a.Value);
            if (attributePropertyNameValueEnumerable.Count() == 0)
            {
                result.PropertyName = null;
            }
            else
            {
                result.PropertyName = attributePropertyNameValueEnumerable.Single();
            };

            // An absent includeIfNull attribute is read as false. A present one must be a parsable
            // boolean, or the whole load fails.
            IEnumerable<bool> attributeIncludeIfNullValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "includeIfNull").Select(a => bool.Parse(a.Value));
            if (attributeIncludeIfNullValueEnumerable.Count() == 0)
            {
                result.IncludeIfNull = false;
            }
            else
            {
                result.IncludeIfNull = attributeIncludeIfNullValueEnumerable.Single();
            };

            List<ValueProvider> WorkflowOutputParameterHasValueProviderList = new List<ValueProvider>();
            // Only the children under valueProvider > workflowOutputParameterHasValueProvider are
            // loaded, and each goes through LoadValueProvider with the same loadActions list.
            foreach (XElement e in element.Elements().Where(e => e.Name.LocalName == "valueProvider").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "workflowOutputParameterHasValueProvider").SelectMany(e => e.Elements()))
            {
                ValueProvider child = LoadValueProvider(e, loadActions);
                WorkflowOutputParameterHasValueProviderList.Add(child);
            }
            // No child leaves ValueProvider null. More than one child throws
            // InvalidOperationException, after every child has been loaded.
            result.ValueProvider = WorkflowOutputParameterHasValueProviderList.SingleOrDefault();
            return result;
        }

        /// <summary>
        /// Builds the container that holds all global validations. It keeps their document order
        /// and ends with an empty list, never null, when the wrapper elements are absent.
        /// </summary>
        private GlobalValidationLogic LoadGlobalValidationLogic(XElement element, List<Action<CarbonModel>> loadActions)
        {
            GlobalValidationLogic result = new GlobalValidationLogic();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            List<GlobalValidation> GlobalValidationLogicHasGlobalValidationsList = new List<GlobalValidation>();
            // Each child under globalValidations > globalValidationLogicHasGlobalValidations is
            // passed to LoadGlobalValidation, which picks the concrete type from the child's
            // element name.
            foreach (XElement e in element.Elements().Where(e => e.Name.LocalName == "globalValidations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "globalValidationLogicHasGlobalValidations").SelectMany(e => e.Elements()))
            {
                GlobalValidation child = LoadGlobalValidation(e, loadActions);
                GlobalValidationLogicHasGlobalValidationsList.Add(child);
            }
            result.GlobalValidations = GlobalValidationLogicHasGlobalValidationsList;
            return result;
        }

        /// <summary>
        /// Dispatches on the element's local name to the loader for that concrete validation type,
        /// then reads the prerequisites shared by all validation types. The checks are separate
        /// ifs, not else-ifs; since every name is distinct, at most one branch assigns result.
        /// </summary>
        private GlobalValidation LoadGlobalValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            string xmlType = element.Name.LocalName;
            GlobalValidation result = null;
            // An element literally named "globalStringValidation" is passed to
            // LoadGlobalStringValidation, which only recognizes its two concrete subtype names, so
            // result stays null for that element. The same holds for "globalGenericValidation"
            // below.
            if (xmlType == "globalStringValidation")
            {
                result = LoadGlobalStringValidation(element, loadActions);
            }

            // For the concrete names that also appear inside the intermediate loaders, only this
            // direct branch applies, because xmlType equals exactly one string.
            if (xmlType == "globalRegularExpressionValidation")
            {
                result = LoadGlobalRegularExpressionValidation(element, loadActions);
            }

            if (xmlType == "globalHasSpecificFreeStringValueValidation")
            {
                result = LoadGlobalHasSpecificFreeStringValueValidation(element, loadActions);
            }

            if (xmlType == "globalGenericValidation")
            {
                result = LoadGlobalGenericValidation(element, loadActions);
            }

            if (xmlType == "globalRequiredValidation")
            {
                result = LoadGlobalRequiredValidation(element, loadActions);
            }

            if (xmlType == "globalXorRequiredValidation")
            {
                result = LoadGlobalXorRequiredValidation(element, loadActions);
            }

            if (xmlType == "globalBooleanValidation")
            {
                result = LoadGlobalBooleanValidation(element, loadActions);
            }

            if (xmlType == "globalHasSpecificBooleanValueValidation")
            {
                result = LoadGlobalHasSpecificBooleanValueValidation(element, loadActions);
            }

            if (xmlType == "globalChoiceValidation")
            {
                result = LoadGlobalChoiceValidation(element, loadActions);
            }

            if (xmlType == "globalHasSpecificChoiceValueValidation")
            {
                result = LoadGlobalHasSpecificChoiceValueValidation(element, loadActions);
            }

            if (xmlType == "globalStockIdValidation")
            {
                result = LoadGlobalStockIdValidation(element, loadActions);
            }

            if (xmlType == "globalStockIdTenantValidation")
            {
                result = LoadGlobalStockIdTenantValidation(element, loadActions);
            }

            if (xmlType == "globalVehicleIdentificationValidation")
            {
                result = LoadGlobalVehicleIdentificationValidation(element, loadActions);
            }

            if (xmlType == "globalVehicleIdentificationCompleteValidation")
            {
                result = LoadGlobalVehicleIdentificationCompleteValidation(element, loadActions);
            }

            // Prerequisites are read here and not in the subtype loaders, so every validation type
            // gets them the same way. Any element name outside this list leaves result null, and
            // the assignment below then throws NullReferenceException.
            List<ValidationPrerequisite> GlobalValidationHasValidationPrerequisitesList = new List<ValidationPrerequisite>();
            // Reads children under validationPrerequisites >
            // globalValidationHasValidationPrerequisites in document order. Each is built by
            // LoadValidationPrerequisite with the shared loadActions.
            foreach (XElement e in element.Elements().Where(e => e.Name.LocalName == "validationPrerequisites").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "globalValidationHasValidationPrerequisites").SelectMany(e => e.Elements()))
            {
                ValidationPrerequisite child = LoadValidationPrerequisite(e, loadActions);
                GlobalValidationHasValidationPrerequisitesList.Add(child);
            }
            // The list is always assigned, even when empty, so ValidationPrerequisites is non-null
            // for every validation returned from here.
            result.ValidationPrerequisites = GlobalValidationHasValidationPrerequisitesList;
            return result;
        }

        /// <summary>
        /// Chooses between the two string-based subtypes by element name and returns null for any
        /// other name. It does not read prerequisites, so an object loaded only through this method
        /// has none attached.
        /// </summary>
        private GlobalStringValidation LoadGlobalStringValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            string xmlType = element.Name.LocalName;
            GlobalStringValidation result = null;
            if (xmlType == "globalRegularExpressionValidation")
            {
                result = LoadGlobalRegularExpressionValidation(element, loadActions);
            }

            if (xmlType == "globalHasSpecificFreeStringValueValidation")
            {
                result = LoadGlobalHasSpecificFreeStringValueValidation(element, loadActions);
            }

            return result;
        }

        /// <summary>
        /// Loads a regular-expression validation. The pattern is kept as the raw attribute string;
        /// nothing here compiles or checks it, so a bad pattern is not detected while loading.
        /// </summary>
        private GlobalRegularExpressionValidation LoadGlobalRegularExpressionValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            GlobalRegularExpressionValidation result = new GlobalRegularExpressionValidation();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            // A missing regularExpression attribute gives a null RegularExpression, not an empty
            // string.
            IEnumerable<String> attributeRegularExpressionValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "regularExpression").Select(a => a.Value);
            if (attributeRegularExpressionValueEnumerable.Count() == 0)
            {
                result.RegularExpression = null;
            }
            else
            {
                result.RegularExpression = attributeRegularExpressionValueEnumerable.Single();
            };

            IEnumerable<String> attributeValidationFailedMessageValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (attributeValidationFailedMessageValueEnumerable.Count() == 0)
            {
                result.ValidationFailedMessage = null;
            }
            else
            {
                result.ValidationFailedMessage = attributeValidationFailedMessageValueEnumerable.Single();
            };

            // negateAnswer defaults to false when absent. When present it goes through bool.Parse,
            // so any value other than true or false in some letter case aborts the load with
            // FormatException.
            IEnumerable<bool> attributeNegateAnswerValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (attributeNegateAnswerValueEnumerable.Count() == 0)
            {
                result.NegateAnswer = false;
            }
            else
            {
                result.NegateAnswer = attributeNegateAnswerValueEnumerable.Single();
            };

            IEnumerable<String> attributeNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (attributeNameValueEnumerable.Count() == 0)
            {
                result.Name = null;
            }
            else
            {
                result.Name = attributeNameValueEnumerable.Single();
            };

            return result;
        }

        /// <summary>
        /// Loads a validation that compares against a fixed string taken from requiredValue. The
        /// other three optional attributes follow the same missing-gives-default rule as the
        /// regular-expression loader.
        /// </summary>
        private GlobalHasSpecificFreeStringValueValidation LoadGlobalHasSpecificFreeStringValueValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            GlobalHasSpecificFreeStringValueValidation result = new GlobalHasSpecificFreeStringValueValidation();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            // A missing requiredValue gives null. An attribute written as requiredValue="" gives
            // an empty string, so the two cases stay distinct on the loaded object.
            IEnumerable<String> attributeRequiredValueValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "requiredValue").Select(a => a.Value);
            if (attributeRequiredValueValueEnumerable.Count() == 0)
            {
                result.RequiredValue = null;
            }
            else
            {
                result.RequiredValue = attributeRequiredValueValueEnumerable.Single();
            };

            IEnumerable<String> attributeValidationFailedMessageValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (attributeValidationFailedMessageValueEnumerable.Count() == 0)
            {
                result.ValidationFailedMessage = null;
            }
            else
            {
                result.ValidationFailedMessage = attributeValidationFailedMessageValueEnumerable.Single();
            };

            IEnumerable<bool> attributeNegateAnswerValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (attributeNegateAnswerValueEnumerable.Count() == 0)
            {
                result.NegateAnswer = false;
            }
            else
            {
                result.NegateAnswer = attributeNegateAnswerValueEnumerable.Single();
            };

            IEnumerable<String> attributeNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (attributeNameValueEnumerable.Count() == 0)
            {
                result.Name = null;
            }
            else
            {
                result.Name = attributeNameValueEnumerable.Single();
            };

            return result;
        }

        /// <summary>
        /// Chooses between the required and xor-required subtypes by element name. Like the string
        /// dispatcher, it returns null for other names and attaches no prerequisites itself.
        /// </summary>
        private GlobalGenericValidation LoadGlobalGenericValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            string xmlType = element.Name.LocalName;
            GlobalGenericValidation result = null;
            if (xmlType == "globalRequiredValidation")
            {
                result = LoadGlobalRequiredValidation(element, loadActions);
            }

            if (xmlType == "globalXorRequiredValidation")
            {
                result = LoadGlobalXorRequiredValidation(element, loadActions);
            }

            return result;
        }

        /// <summary>
        /// Loads the simplest validation. It has only an Id, a failure message, the negate flag and
        /// a name, and has no type-specific attribute.
        /// </summary>
        private GlobalRequiredValidation LoadGlobalRequiredValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            GlobalRequiredValidation result = new GlobalRequiredValidation();

            result.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            IEnumerable<String> attributeValidationFailedMessageValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "validationFailedMessage").Select(a => a.Value);
            if (attributeValidationFailedMessageValueEnumerable.Count() == 0)
            {
                result.ValidationFailedMessage = null;
            }
            else
            {
                result.ValidationFailedMessage = attributeValidationFailedMessageValueEnumerable.Single();
            };

            // As in the other validation loaders, the flag is parsed inside the lazy query, so a
            // bad value throws during Count() before Single() is reached.
            IEnumerable<bool> attributeNegateAnswerValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "negateAnswer").Select(a => bool.Parse(a.Value));
            if (attributeNegateAnswerValueEnumerable.Count() == 0)
            {
                result.NegateAnswer = false;
            }
            else
            {
                result.NegateAnswer = attributeNegateAnswerValueEnumerable.Single();
            };

            IEnumerable<String> attributeNameValueEnumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (attributeNameValueEnumerable.Count() == 0)
            {
                result.Name = null;
            }
            else
            {
                result.Name = attributeNameValueEnumerable.Single();
            };

            return result;
        }
        #pragma warning restore 1591
    }
}
