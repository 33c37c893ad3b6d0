/*
 * Builds the in-memory data item objects (image, boolean, vehicle licence disk and choice) from
 * XML elements, finding every attribute and child element by local name alone, so namespace
 * prefixes do not affect matching. Each loader creates an instance, parses the required Id
 * attribute into DomainInstanceId, then reads optional attributes, using the type's default or
 * null when one is absent. Owned children, such as choices and validations, are built at once by
 * recursing through wrapper elements into the nested loaders. References to other model objects
 * are not resolved during the walk: a closure is appended to the shared loadActions list and later
 * looks its targets up in a CarbonModel. Resolution therefore depends on the caller running those
 * actions with a model that already holds the referenced objects.
 */
using System.Linq;

namespace CalveTor.Carbon
{
    public sealed partial class CarbonDeserializer
    {
        /// <summary>
        /// Reads the Id and the four common data item attributes. Child elements of an image item
        /// are not read.
        /// </summary>
        private ImageDataItem LoadImageDataItem(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.ImageDataItem();
            // Single throws if the element has no Id attribute, or more than one attribute with
            // that local name in different namespaces. Guid.Parse throws FormatException on a
            // malformed value, so a bad Id stops the load instead of yielding a default.
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // The query is lazy: Count() below enumerates and parses it once, and Single()
            // enumerates and parses it again. bool.Parse accepts "true" or "false" in any case,
            // with surrounding whitespace, and throws on other text such as "1" or "yes".
            var excludeFromWorkflowData_ImageDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => bool.Parse(a.Value));
            // A missing attribute is told apart from one that is present by the count, so an
            // absent excludeFromWorkflowData leaves the property false.
            if (excludeFromWorkflowData_ImageDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.ExcludeFromWorkflowData = default(global::System.Boolean);
            }
            else
            {
                instance.ExcludeFromWorkflowData = excludeFromWorkflowData_ImageDataItem_DataItem_Enumerable.Single();
            }
            var autoAdvanceWhenSet_ImageDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => bool.Parse(a.Value));
            if (autoAdvanceWhenSet_ImageDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.AutoAdvanceWhenSet = default(global::System.Boolean);
            }
            else
            {
                instance.AutoAdvanceWhenSet = autoAdvanceWhenSet_ImageDataItem_DataItem_Enumerable.Single();
            }
            // obsolete is kept as the raw string. A missing attribute gives null, while
            // obsolete="" gives an empty string, so callers can tell the two apart.
            var obsolete_ImageDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
            if (obsolete_ImageDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Obsolete = null;
            }
            else
            {
                instance.Obsolete = obsolete_ImageDataItem_DataItem_Enumerable.Single();
            }
            // name is read the same way. It is the value later matched by name-based references,
            // after the final '/' segment is taken from the reference.
            var name_ImageDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (name_ImageDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = name_ImageDataItem_DataItem_Enumerable.Single();
            }
            return instance;
        }

        /// <summary>
        /// Same attribute handling as the image loader, plus the owned list of boolean validations
        /// loaded from nested elements.
        /// </summary>
        private BooleanDataItem LoadBooleanDataItem(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.BooleanDataItem();
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var excludeFromWorkflowData_BooleanDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => bool.Parse(a.Value));
            if (excludeFromWorkflowData_BooleanDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.ExcludeFromWorkflowData = default(global::System.Boolean);
            }
            else
            {
                instance.ExcludeFromWorkflowData = excludeFromWorkflowData_BooleanDataItem_DataItem_Enumerable.Single();
            }
            var autoAdvanceWhenSet_BooleanDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => bool.Parse(a.Value));
            if (autoAdvanceWhenSet_BooleanDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.AutoAdvanceWhenSet = default(global::System.Boolean);
            }
            else
            {
                instance.AutoAdvanceWhenSet = autoAdvanceWhenSet_BooleanDataItem_DataItem_Enumerable.Single();
            }
            var obsolete_BooleanDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
            if (obsolete_BooleanDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Obsolete = null;
            }
            else
            {
                instance.Obsolete = obsolete_BooleanDataItem_DataItem_Enumerable.Single();
            }
            var name_BooleanDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (name_BooleanDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = name_BooleanDataItem_DataItem_Enumerable.Single();
            }
            // The list is always assigned, even when there is no booleanValidations wrapper, so
            // BooleanValidations ends up empty rather than null.
            var incomingAssociationList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.BooleanValidation>();
            // Walks booleanValidations, then each booleanDataItemHasBooleanValidations child, then
            // every element inside that. For example,
            // <booleanValidations><booleanDataItemHasBooleanValidations><booleanDataItemReferenceGlobalBooleanValidation
            // Id="…"/></…></…> yields one item. Several wrappers of either level are flattened in
            // document order.
            foreach (var item in element.Elements().Where(e => e.Name.LocalName == "booleanValidations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "booleanDataItemHasBooleanValidations").SelectMany(e => e.Elements()))
            {
                // LoadBooleanValidation returns null for an element name it does not handle, and
                // that null is added to the list as it is.
                var associate = LoadBooleanValidation(item, loadActions);
                incomingAssociationList.Add(associate);
            }
            instance.BooleanValidations = incomingAssociationList;
            return instance;
        }

        /// <summary>
        /// Picks the concrete validation loader from the element's local name. Only
        /// booleanDataItemReferenceGlobalBooleanValidation is matched; any other name falls through
        /// the switch and the method returns null, without throwing.
        /// </summary>
        private BooleanValidation LoadBooleanValidation(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            global::CalveTor.Carbon.BooleanValidation instance = null;
            switch (localName)
            {
                case "booleanDataItemReferenceGlobalBooleanValidation":
                    instance = LoadBooleanDataItemReferenceGlobalBooleanValidation(element, loadActions);
                    break;
            }
            return instance;
        }

        /// <summary>
        /// Builds the validation now but leaves its GlobalBooleanValidation reference to be set by
        /// a deferred action, because the target may be loaded after this element.
        /// </summary>
        private BooleanDataItemReferenceGlobalBooleanValidation LoadBooleanDataItemReferenceGlobalBooleanValidation(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.BooleanDataItemReferenceGlobalBooleanValidation();
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Gathers target Guids from the Id attributes of every element inside
            // globalBooleanValidation and then
            // booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidation.
            // ToList forces parsing here, so a malformed Id throws during the walk and not later
            // inside the action.
            var booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidationList = element.Elements().Where(e => e.Name.LocalName == "globalBooleanValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id").Select(a => global::System.Guid.Parse(a.Value)).ToList();
            // The same path is read again for name attributes. A target element that carries both
            // Id and name contributes one entry to each list.
            var booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidationStringList = element.Elements().Where(e => e.Name.LocalName == "globalBooleanValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name").Select(a => a.Value).ToList();
            // The closure captures this instance and both lists. Nothing is assigned until the
            // caller invokes the action with the loaded model.
            loadActions.Add(model =>
            {
                // Each Id is looked up in the model. Cast throws InvalidCastException if the
                // object found is not a GlobalBooleanValidation.
                var genericReferences = booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidationList.Select(id => model.FindSelfOrChildByDomainInstanceId(id)).Cast<global::CalveTor.Carbon.GlobalBooleanValidation>().ToList();
                // A name is read as a path and only the segment after the last '/' is looked up.
                // For example, "Globals/Required" becomes "Required", while a name without '/' is
                // used whole.
                var laterBoundReferences = booleanDataItemReferenceGlobalBooleanValidationReferencesGlobalBooleanValidationStringList.Select(laterName => laterName.Split(new char[] { '/' }).Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<global::CalveTor.Carbon.GlobalBooleanValidation>().ToList();
                // Id matches come first, then name matches. Duplicates are not removed, so a
                // target named by both its Id and its name counts twice.
                var value = genericReferences.Concat(laterBoundReferences).ToList();
                // Zero matches leave the reference null, and one match sets it. Two or more make
                // SingleOrDefault throw InvalidOperationException while the load actions run.
                instance.GlobalBooleanValidation = value.SingleOrDefault();
            }
            );
            return instance;
        }

        /// <summary>
        /// Reads the Id and the four common data item attributes, exactly as for image items. No
        /// child elements are read.
        /// </summary>
        private VehicleLicenseDiskDataItem LoadVehicleLicenseDiskDataItem(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.VehicleLicenseDiskDataItem();
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var excludeFromWorkflowData_VehicleLicenseDiskDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => bool.Parse(a.Value));
            if (excludeFromWorkflowData_VehicleLicenseDiskDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.ExcludeFromWorkflowData = default(global::System.Boolean);
            }
            else
            {
                instance.ExcludeFromWorkflowData = excludeFromWorkflowData_VehicleLicenseDiskDataItem_DataItem_Enumerable.Single();
            }
            var autoAdvanceWhenSet_VehicleLicenseDiskDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => bool.Parse(a.Value));
            if (autoAdvanceWhenSet_VehicleLicenseDiskDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.AutoAdvanceWhenSet = default(global::System.Boolean);
            }
            else
            {
                instance.AutoAdvanceWhenSet = autoAdvanceWhenSet_VehicleLicenseDiskDataItem_DataItem_Enumerable.Single();
            }
            var obsolete_VehicleLicenseDiskDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
            if (obsolete_VehicleLicenseDiskDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Obsolete = null;
            }
            else
            {
                instance.Obsolete = obsolete_VehicleLicenseDiskDataItem_DataItem_Enumerable.Single();
            }
            var name_VehicleLicenseDiskDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (name_VehicleLicenseDiskDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = name_VehicleLicenseDiskDataItem_DataItem_Enumerable.Single();
            }
            return instance;
        }

        /// <summary>
        /// Loads the common attributes, then two owned lists: the choices offered and the choice
        /// validations. Each list is assigned even when its wrapper element is missing.
        /// </summary>
        private ChoiceDataItem LoadChoiceDataItem(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.ChoiceDataItem();
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var excludeFromWorkflowData_ChoiceDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "excludeFromWorkflowData").Select(a => bool.Parse(a.Value));
            if (excludeFromWorkflowData_ChoiceDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.ExcludeFromWorkflowData = default(global::System.Boolean);
            }
            else
            {
                instance.ExcludeFromWorkflowData = excludeFromWorkflowData_ChoiceDataItem_DataItem_Enumerable.Single();
            }
            var autoAdvanceWhenSet_ChoiceDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "autoAdvanceWhenSet").Select(a => bool.Parse(a.Value));
            if (autoAdvanceWhenSet_ChoiceDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.AutoAdvanceWhenSet = default(global::System.Boolean);
            }
            else
            {
                instance.AutoAdvanceWhenSet = autoAdvanceWhenSet_ChoiceDataItem_DataItem_Enumerable.Single();
            }
            var obsolete_ChoiceDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "obsolete").Select(a => a.Value);
            if (obsolete_ChoiceDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Obsolete = null;
            }
            else
            {
                instance.Obsolete = obsolete_ChoiceDataItem_DataItem_Enumerable.Single();
            }
            var name_ChoiceDataItem_DataItem_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "name").Select(a => a.Value);
            if (name_ChoiceDataItem_DataItem_Enumerable.Count() == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = name_ChoiceDataItem_DataItem_Enumerable.Single();
            }
            var incomingAssociationList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.Choice>();
            // Walks choices, then choiceDataItemHasChoices, then every child element. Each child
            // is loaded as a Choice whatever its own element name.
            foreach (var item in element.Elements().Where(e => e.Name.LocalName == "choices").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "choiceDataItemHasChoices").SelectMany(e => e.Elements()))
            {
                var associate = LoadChoice(item, loadActions);
                incomingAssociationList.Add(associate);
            }
            instance.Choices = incomingAssociationList;
            // Validations follow the choiceValidations and choiceDataItemHasChoiceValidations
            // path. Unrecognised element names come back from LoadChoiceValidation as null entries
            // in this list.
            var referenceList = new global::System.Collections.Generic.List<global::CalveTor.Carbon.ChoiceValidation>();
            foreach (var item in element.Elements().Where(e => e.Name.LocalName == "choiceValidations").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "choiceDataItemHasChoiceValidations").SelectMany(e => e.Elements()))
            {
                var associate = LoadChoiceValidation(item, loadActions);
                referenceList.Add(associate);
            }
            instance.ChoiceValidations = referenceList;
            return instance;
        }

        /// <summary>
        /// Builds one choice from its Id, key and value attributes. It has no children or
        /// references, so nothing is added to loadActions.
        /// </summary>
        private Choice LoadChoice(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var instance = new global::CalveTor.Carbon.Choice();
            instance.DomainInstanceId = global::System.Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Guid.Parse accepts the usual Guid text forms, with or without hyphens or braces, and
            // throws FormatException on anything else. A missing key leaves the property at
            // default(Guid).
            var key_Choice_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "key").Select(a => global::System.Guid.Parse(a.Value));
            if (key_Choice_Enumerable.Count() == 0)
            {
                instance.Key = default(global::System.Guid);
            }
            else
            {
                instance.Key = key_Choice_Enumerable.Single();
            }
            // value is the stored text of the choice, null when the attribute is absent and empty
            // when it is present but blank.
            var value_Choice_Enumerable = element.Attributes().Where(a => a.Name.LocalName == "value").Select(a => a.Value);
            if (value_Choice_Enumerable.Count() == 0)
            {
                instance.Value = null;
            }
            else
            {
                instance.Value = value_Choice_Enumerable.Single();
            }
            return instance;
        }

        /// <summary>
        /// Chooses the concrete validation loader by local name. Only
        /// choiceDataItemReferenceGlobalChoiceValidation is handled; any other name returns null.
        /// </summary>
        private ChoiceValidation LoadChoiceValidation(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<global::CalveTor.Carbon.CarbonModel>> loadActions)
        {
            var localName = element.Name.LocalName;
            global::CalveTor.Carbon.ChoiceValidation instance = null;
            switch (localName)
            {
                case "choiceDataItemReferenceGlobalChoiceValidation":
                    instance = LoadChoiceDataItemReferenceGlobalChoiceValidation(element, loadActions);
                    break;
            }
            return instance;
        }
    }
}
