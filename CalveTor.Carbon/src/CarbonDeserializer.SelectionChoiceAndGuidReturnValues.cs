/*
 * Builds SelectionReturnValue, ChoiceReturnValue and GuidReturnValue objects from XML elements in
 * two phases. Each loader first reads the element's own attributes: the Id attribute, which must
 * be present, and the returnName and name attributes, which may be absent. It then collects
 * references to other model elements from nested child elements, either as GUIDs from Id
 * attributes or as slash-separated paths from name attributes. Those elements may not have been
 * built yet, so lookup is deferred: the loader appends a closure to loadActions that resolves the
 * references against the finished CarbonModel and assigns the result. Until the caller runs those
 * actions, Value and AutoSelectionListReturnValue stay unset on the returned instance.
 */
namespace CalveTor.Carbon {
    public sealed partial class CarbonDeserializer {
        
        /// <summary>
        ///   Loads an instance of the type 'SelectionReturnValue' from the given <paramref name="element" />.</summary>
        /// <param name="element"> The <see cref="XElement" /> to load the instance from. </param>
        /// <param name="loadActions"> 
        ///   A IList&lt;Action&gt; to which actions can be added with follow-up logic that need to be executed after 
        ///   the Model has been loaded. 
        /// </param>
        /// <returns> The model element loaded from the XML data. </returns> 
        private SelectionReturnValue LoadSelectionReturnValue(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions) {
            SelectionReturnValue instance = new SelectionReturnValue();
            // Attributes are matched on LocalName only, so namespaces are ignored. Single throws
            // if no attribute or more than one attribute has that local name. Guid.Parse throws a
            // FormatException if the value is not valid GUID text. Either failure aborts loading
            // this element.
            instance.DomainInstanceId = System.Guid.Parse(System.Linq.Enumerable.Single(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id").Value);
            // This query is lazy, so Count and Single below each enumerate the attributes again.
            // It can match more than one attribute only when several attributes share the local
            // name "returnName" under different namespaces. In that case Single throws.
            System.Collections.Generic.IEnumerable<string> returnNameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "returnName"), (System.Xml.Linq.XAttribute a) => a.Value);
            // A missing returnName attribute is allowed and leaves ReturnName null. An attribute
            // present with an empty value gives an empty string, not null.
            if ((System.Linq.Enumerable.Count(returnNameValues) == 0)) {
                instance.ReturnName = default(string);
            }
            else {
                instance.ReturnName = System.Linq.Enumerable.Single(returnNameValues);
            }
            // Same optional-attribute rule as returnName. No attribute gives null. One attribute
            // gives its value. Two attributes with the same local name in different namespaces
            // make Single throw.
            System.Collections.Generic.IEnumerable<string> nameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value);
            if ((System.Linq.Enumerable.Count(nameValues) == 0)) {
                instance.Name = default(string);
            }
            else {
                instance.Name = System.Linq.Enumerable.Single(nameValues);
            }
            // Walks element, then its child value elements, then their
            // selectionReturnValueReferencesValue children, then every child of those, and
            // collects each Id attribute as a GUID. For example,
            // <value><selectionReturnValueReferencesValue><ref
            // Id="…"/></selectionReturnValueReferencesValue></value> yields one GUID. ToList runs
            // the query now, so a malformed Id throws during this load rather than later, and the
            // closure below captures a fixed list.
            System.Collections.Generic.List<System.Guid> selectionReturnValueReferencesValueList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "selectionReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id"), (System.Xml.Linq.XAttribute a) => System.Guid.Parse(a.Value)));
            // Same path as the GUID list, but it collects the name attributes as raw strings. A
            // reference element that carries both an Id and a name contributes to both lists, and
            // both entries are resolved later.
            System.Collections.Generic.List<string> selectionReturnValueReferencesValueStringList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "selectionReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value));
            // The lookups must wait until the whole model exists, because a referenced item may
            // appear later in the XML. The closure captures instance and both lists and writes
            // Value only when the action is invoked with the model.
            loadActions.Add((CarbonModel model) => {
                    // Each GUID is looked up with FindSelfOrChildByDomainInstanceId on the model.
                    // Cast requires every object found to be a SelectionDataItem. Otherwise the
                    // action throws an InvalidCastException when it runs.
                    System.Collections.Generic.List<SelectionDataItem> selectionReturnValueReferencesValueList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<SelectionDataItem>(System.Linq.Enumerable.Select(selectionReturnValueReferencesValueList, (System.Guid id) => CarbonModelExtensionMethods.FindSelfOrChildByDomainInstanceId(model, id))));
                    // Only the last path segment is used for the name lookup. For example,
                    // "Root/Group/Item" becomes "Item", and a name with no slash is used
                    // unchanged. Entries with different prefixes but the same final segment
                    // therefore look up the same name.
                    System.Collections.Generic.List<SelectionDataItem> selectionReturnValueReferencesValueStringList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<SelectionDataItem>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Select(selectionReturnValueReferencesValueStringList, (string laterName) => System.Linq.Enumerable.Last(laterName.Split('/'))), (string laterName) => CarbonModelExtensionMethods.FindSelfOrChildByName(model, laterName))));
                    // Items resolved by GUID come first and items resolved by name follow. The
                    // order matters only for which items are present, because at most one is
                    // accepted below.
                    System.Collections.Generic.List<SelectionDataItem> value_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(selectionReturnValueReferencesValueList_WB, selectionReturnValueReferencesValueStringList_WB));
                    // With no references, Value becomes null. With exactly one, Value becomes that
                    // item. With two or more, SingleOrDefault throws an InvalidOperationException,
                    // and this happens while the load actions run, not inside
                    // LoadSelectionReturnValue. A lookup result is counted even if it is null.
                    instance.Value = System.Linq.Enumerable.SingleOrDefault(value_WB);
                });
            // Same extraction as for Value, but under autoSelectionListReturnValue containers with
            // selectionReturnValueReferencesAutoSelectionListReturnValue children. These Ids are
            // parsed immediately, so a malformed GUID here also fails the load at once.
            System.Collections.Generic.List<System.Guid> selectionReturnValueReferencesAutoSelectionListReturnValueList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "autoSelectionListReturnValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "selectionReturnValueReferencesAutoSelectionListReturnValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id"), (System.Xml.Linq.XAttribute a) => System.Guid.Parse(a.Value)));
            // Name paths for the auto-selection reference, following the same container path. They
            // are kept as raw strings until the deferred action trims each one to its last
            // segment.
            System.Collections.Generic.List<string> selectionReturnValueReferencesAutoSelectionListReturnValueStringList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "autoSelectionListReturnValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "selectionReturnValueReferencesAutoSelectionListReturnValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value));
            // This is a second, independent action, queued after the Value action for the same
            // instance. Each action resolves only its own property, so one failing leaves the
            // other's assignment to its own run.
            loadActions.Add((CarbonModel model) => {
                    // GUID lookups here must yield ListReturnValue objects. Otherwise Cast throws
                    // when this action executes.
                    System.Collections.Generic.List<ListReturnValue> selectionReturnValueReferencesAutoSelectionListReturnValueList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<ListReturnValue>(System.Linq.Enumerable.Select(selectionReturnValueReferencesAutoSelectionListReturnValueList, (System.Guid id) => CarbonModelExtensionMethods.FindSelfOrChildByDomainInstanceId(model, id))));
                    // Name-based lookups reduce each path to its final segment after the last
                    // slash, as in the Value resolution above.
                    System.Collections.Generic.List<ListReturnValue> selectionReturnValueReferencesAutoSelectionListReturnValueStringList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<ListReturnValue>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Select(selectionReturnValueReferencesAutoSelectionListReturnValueStringList, (string laterName) => System.Linq.Enumerable.Last(laterName.Split('/'))), (string laterName) => CarbonModelExtensionMethods.FindSelfOrChildByName(model, laterName))));
                    System.Collections.Generic.List<ListReturnValue> autoSelectionListReturnValue_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(selectionReturnValueReferencesAutoSelectionListReturnValueList_WB, selectionReturnValueReferencesAutoSelectionListReturnValueStringList_WB));
                    // Zero references give null, one reference gives the item, and more than one
                    // throws when the action runs.
                    instance.AutoSelectionListReturnValue = System.Linq.Enumerable.SingleOrDefault(autoSelectionListReturnValue_WB);
                });
            // The instance is returned with only DomainInstanceId, ReturnName and Name set. Both
            // reference properties depend on the queued actions.
            return instance;
        }
        
        /// <summary>
        ///   Loads an instance of the type 'ChoiceReturnValue' from the given <paramref name="element" />.</summary>
        /// <param name="element"> The <see cref="XElement" /> to load the instance from. </param>
        /// <param name="loadActions"> 
        ///   A IList&lt;Action&gt; to which actions can be added with follow-up logic that need to be executed after 
        ///   the Model has been loaded. 
        /// </param>
        /// <returns> The model element loaded from the XML data. </returns> 
        private ChoiceReturnValue LoadChoiceReturnValue(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions) {
            // Follows the same two-phase pattern as LoadSelectionReturnValue but resolves only
            // Value, with no auto-selection reference.
            ChoiceReturnValue instance = new ChoiceReturnValue();
            // Single throws if no Id attribute is present, and Guid.Parse throws if its text is
            // malformed.
            instance.DomainInstanceId = System.Guid.Parse(System.Linq.Enumerable.Single(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id").Value);
            System.Collections.Generic.IEnumerable<string> returnNameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "returnName"), (System.Xml.Linq.XAttribute a) => a.Value);
            // An absent returnName attribute leaves ReturnName null.
            if ((System.Linq.Enumerable.Count(returnNameValues) == 0)) {
                instance.ReturnName = default(string);
            }
            else {
                instance.ReturnName = System.Linq.Enumerable.Single(returnNameValues);
            }
            System.Collections.Generic.IEnumerable<string> nameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value);
            // An absent name attribute leaves Name null.
            if ((System.Linq.Enumerable.Count(nameValues) == 0)) {
                instance.Name = default(string);
            }
            else {
                instance.Name = System.Linq.Enumerable.Single(nameValues);
            }
            // Collects Id GUIDs from value, then choiceReturnValueReferencesValue, then their
            // child elements. Parsing happens now, so a bad GUID fails this load immediately.
            System.Collections.Generic.List<System.Guid> choiceReturnValueReferencesValueList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "choiceReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id"), (System.Xml.Linq.XAttribute a) => System.Guid.Parse(a.Value)));
            // Raw name paths from the same nested elements, resolved later by their final segment.
            System.Collections.Generic.List<string> choiceReturnValueReferencesValueStringList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "choiceReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value));
            // Deferred until the model is complete, because the referenced ChoiceDataItem may be
            // defined anywhere in the document.
            loadActions.Add((CarbonModel model) => {
                    // Every object found by Id must be a ChoiceDataItem, or Cast throws when the
                    // action executes.
                    System.Collections.Generic.List<ChoiceDataItem> choiceReturnValueReferencesValueList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<ChoiceDataItem>(System.Linq.Enumerable.Select(choiceReturnValueReferencesValueList, (System.Guid id) => CarbonModelExtensionMethods.FindSelfOrChildByDomainInstanceId(model, id))));
                    // "A/B/C" is looked up as "C". Only the final segment after the last slash
                    // reaches FindSelfOrChildByName.
                    System.Collections.Generic.List<ChoiceDataItem> choiceReturnValueReferencesValueStringList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<ChoiceDataItem>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Select(choiceReturnValueReferencesValueStringList, (string laterName) => System.Linq.Enumerable.Last(laterName.Split('/'))), (string laterName) => CarbonModelExtensionMethods.FindSelfOrChildByName(model, laterName))));
                    System.Collections.Generic.List<ChoiceDataItem> value_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(choiceReturnValueReferencesValueList_WB, choiceReturnValueReferencesValueStringList_WB));
                    // The combined list must hold at most one entry. More than one makes
                    // SingleOrDefault throw during action execution, and none leaves Value null.
                    instance.Value = System.Linq.Enumerable.SingleOrDefault(value_WB);
                });
            // Value is still unset at this point and is filled only when loadActions are run with
            // the model.
            return instance;
        }
        
        /// <summary>
        ///   Loads an instance of the type 'GuidReturnValue' from the given <paramref name="element" />.</summary>
        /// <param name="element"> The <see cref="XElement" /> to load the instance from. </param>
        /// <param name="loadActions"> 
        ///   A IList&lt;Action&gt; to which actions can be added with follow-up logic that need to be executed after 
        ///   the Model has been loaded. 
        /// </param>
        /// <returns> The model element loaded from the XML data. </returns> 
        private GuidReturnValue LoadGuidReturnValue(System.Xml.Linq.XElement element, System.Collections.Generic.List<System.Action<CarbonModel>> loadActions) {
            // Mirrors LoadChoiceReturnValue, with GuidDataItem as the type of the referenced item.
            GuidReturnValue instance = new GuidReturnValue();
            // A missing Id attribute or malformed GUID text throws and aborts loading this
            // element.
            instance.DomainInstanceId = System.Guid.Parse(System.Linq.Enumerable.Single(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id").Value);
            System.Collections.Generic.IEnumerable<string> returnNameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "returnName"), (System.Xml.Linq.XAttribute a) => a.Value);
            // A missing returnName leaves ReturnName null.
            if ((System.Linq.Enumerable.Count(returnNameValues) == 0)) {
                instance.ReturnName = default(string);
            }
            else {
                instance.ReturnName = System.Linq.Enumerable.Single(returnNameValues);
            }
            System.Collections.Generic.IEnumerable<string> nameValues = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(element.Attributes(), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value);
            // A missing name leaves Name null.
            if ((System.Linq.Enumerable.Count(nameValues) == 0)) {
                instance.Name = default(string);
            }
            else {
                instance.Name = System.Linq.Enumerable.Single(nameValues);
            }
            // Path is value, then guidReturnValueReferencesValue, then any child carrying an Id.
            // These GUIDs identify the referenced item, not the value it holds.
            System.Collections.Generic.List<System.Guid> guidReturnValueReferencesValueList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "guidReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "Id"), (System.Xml.Linq.XAttribute a) => System.Guid.Parse(a.Value)));
            // Name paths taken from the same reference elements, kept as strings until the model
            // can be searched.
            System.Collections.Generic.List<string> guidReturnValueReferencesValueStringList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.Where(element.Elements(), (System.Xml.Linq.XElement e) => e.Name.LocalName == "value"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Name.LocalName == "guidReturnValueReferencesValue"), (System.Xml.Linq.XElement e) => e.Elements()), (System.Xml.Linq.XElement e) => e.Attributes()), (System.Xml.Linq.XAttribute a) => a.Name.LocalName == "name"), (System.Xml.Linq.XAttribute a) => a.Value));
            loadActions.Add((CarbonModel model) => {
                    // Lookup results must be GuidDataItem objects, or Cast throws when the
                    // deferred action runs.
                    System.Collections.Generic.List<GuidDataItem> guidReturnValueReferencesValueList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<GuidDataItem>(System.Linq.Enumerable.Select(guidReturnValueReferencesValueList, (System.Guid id) => CarbonModelExtensionMethods.FindSelfOrChildByDomainInstanceId(model, id))));
                    // Only the segment after the last slash is used, so "X/Y" resolves the name
                    // "Y".
                    System.Collections.Generic.List<GuidDataItem> guidReturnValueReferencesValueStringList_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<GuidDataItem>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Select(guidReturnValueReferencesValueStringList, (string laterName) => System.Linq.Enumerable.Last(laterName.Split('/'))), (string laterName) => CarbonModelExtensionMethods.FindSelfOrChildByName(model, laterName))));
                    System.Collections.Generic.List<GuidDataItem> value_WB = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(guidReturnValueReferencesValueList_WB, guidReturnValueReferencesValueStringList_WB));
                    // One resolved item becomes Value and none leaves it null. Two or more,
                    // whether from Ids, names or one of each, throw when the action runs.
                    instance.Value = System.Linq.Enumerable.SingleOrDefault(value_WB);
                });
            // Returned before its reference is resolved. Value is set only once the queued action
            // has run against the model.
            return instance;
        }
    }
}
