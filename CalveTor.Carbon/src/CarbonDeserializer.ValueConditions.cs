/*
 * Four loaders build condition objects from XML elements in two phases. Plain attributes are read
 * at once, but references to data items are first collected as Guid ids and name strings. Each
 * loader then appends a deferred action to loadActions that resolves those references against a
 * CarbonModel. The caller must run the actions only after every element is loaded, so a referenced
 * item can appear anywhere in the document. All four share one shape: a required Id, optional
 * attributes with defaults, and an id-plus-name lookup that yields at most one referenced item.
 */
namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Newtonsoft.Json;
    using CalveTor.Carbon;
    using System.Xml.Linq;
    
    
    public sealed partial class CarbonDeserializer
    {
        
        /// <summary>
        /// Reads a HasValueCondition and schedules resolution of its DataItem reference. The
        /// returned instance has DataItem still null until loadActions runs.
        /// </summary>
        private HasValueCondition LoadHasValueCondition(XElement element, List<Action<CarbonModel>> loadActions)
        {
            HasValueCondition instance = new HasValueCondition();
            // Single throws when the Id attribute is missing or appears twice under different
            // namespaces, and Guid.Parse throws on a malformed value, so every condition must
            // carry a valid id.
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => (a.Name.LocalName == "Id")).Value);
            // The query is lazy and runs twice, once for Count and once for Single. bool.Parse
            // accepts "true" or "false" in any letter case and throws on anything else, such as
            // "1".
            IEnumerable<System.Boolean> negateAnswerAttrs = element.Attributes().Where(a => (a.Name.LocalName == "negateAnswer")).Select(a => bool.Parse(a.Value));
            // An absent negateAnswer attribute means the condition is not negated.
            if ((negateAnswerAttrs.Count() == 0))
            {
                instance.NegateAnswer = false;
            }
            else
            {
                instance.NegateAnswer = negateAnswerAttrs.Single();
            }
            // Walks element, then a dataItem child, then a hasValueConditionReferencesDataItem
            // child, then any grandchild, and keeps its Id attribute. For example,
            // <dataItem><hasValueConditionReferencesDataItem><ref
            // Id="…"/></hasValueConditionReferencesDataItem></dataItem> yields one Guid, and a
            // grandchild without Id adds nothing.
            List<System.Guid> hasValueConditionReferencesDataItemList = element.Elements().Where(e => (e.Name.LocalName == "dataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "hasValueConditionReferencesDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "Id")).Select(a => System.Guid.Parse(a.Value)).ToList();
            
            // Same path, but collects name attributes instead. A reference is expected to be
            // written either by id or by name.
            List<System.String> hasValueConditionReferencesDataItemStringList = element.Elements().Where(e => (e.Name.LocalName == "dataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "hasValueConditionReferencesDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "name")).Select(a => a.Value).ToList();
            
            // Resolution is deferred because the referenced item may not exist yet while this
            // element is read. The closure captures instance and both lists until the action runs.
            loadActions.Add(
                model=> {
                            // A lookup result of another type makes Cast throw
                            // InvalidCastException. A null result passes through as a null entry.
                            List<DataItem> hasValueConditionReferencesDataItemIdReferencedList = hasValueConditionReferencesDataItemList.Select((id)=> model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                            // Only the last '/' segment of a name is looked up. For example,
                            // "Section/Group/Age" searches for "Age", and a name without '/' is
                            // used whole, so path prefixes do not disambiguate items that share a
                            // final name.
                            List<DataItem> hasValueConditionReferencesDataItemStringReferencedList = hasValueConditionReferencesDataItemStringList.Select((laterName)=> laterName.Split(new[] { '/' }).Last()).Select((laterName)=> model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                            // Id matches come first, then name matches. The merged list holds one
                            // entry per collected reference.
                            List<DataItem> hasValueConditionReferencesDataItemMergedReferencedList = hasValueConditionReferencesDataItemIdReferencedList.Concat(hasValueConditionReferencesDataItemStringReferencedList).ToList();
                            // SingleOrDefault gives null for no reference and the item for one. It
                            // throws InvalidOperationException for two or more, including one
                            // grandchild that carries both Id and name, since that counts once in
                            // each list.
                            instance.DataItem = hasValueConditionReferencesDataItemMergedReferencedList.SingleOrDefault();
                        });
            
            return instance;
        }

        
        /// <summary>
        /// Reads an IsSetCondition, which refers to a BooleanDataItem through the booleanDataItem
        /// wrapper, and schedules resolution like the loader above.
        /// </summary>
        private IsSetCondition LoadIsSetCondition(XElement element, List<Action<CarbonModel>> loadActions)
        {
            IsSetCondition instance = new IsSetCondition();
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => (a.Name.LocalName == "Id")).Value);
            IEnumerable<System.Boolean> negateAnswerAttrs = element.Attributes().Where(a => (a.Name.LocalName == "negateAnswer")).Select(a => bool.Parse(a.Value));
            if ((negateAnswerAttrs.Count() == 0))
            {
                instance.NegateAnswer = false;
            }
            else
            {
                instance.NegateAnswer = negateAnswerAttrs.Single();
            }
            // The path uses booleanDataItem and isSetConditionReferencesBooleanDataItem. A
            // reference under the dataItem wrapper is not picked up here.
            List<System.Guid> isSetConditionReferencesBooleanDataItemList = element.Elements().Where(e => (e.Name.LocalName == "booleanDataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "isSetConditionReferencesBooleanDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "Id")).Select(a => System.Guid.Parse(a.Value)).ToList();
            
            List<System.String> isSetConditionReferencesBooleanDataItemStringList = element.Elements().Where(e => (e.Name.LocalName == "booleanDataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "isSetConditionReferencesBooleanDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "name")).Select(a => a.Value).ToList();
            
            loadActions.Add(
                model=> {
                            // The cast requires the found item to be a BooleanDataItem. An id
                            // pointing at any other item type fails when the action runs, not
                            // while the XML is read.
                            List<BooleanDataItem> isSetConditionReferencesBooleanDataItemIdReferencedList = isSetConditionReferencesBooleanDataItemList.Select((id)=> model.FindSelfOrChildByDomainInstanceId(id)).Cast<BooleanDataItem>().ToList();
                            List<BooleanDataItem> isSetConditionReferencesBooleanDataItemStringReferencedList = isSetConditionReferencesBooleanDataItemStringList.Select((laterName)=> laterName.Split(new[] { '/' }).Last()).Select((laterName)=> model.FindSelfOrChildByName(laterName)).Cast<BooleanDataItem>().ToList();
                            List<BooleanDataItem> isSetConditionReferencesBooleanDataItemMergedReferencedList = isSetConditionReferencesBooleanDataItemIdReferencedList.Concat(isSetConditionReferencesBooleanDataItemStringReferencedList).ToList();
                            // With zero references, BooleanDataItem stays null. More than one
                            // throws.
                            instance.BooleanDataItem = isSetConditionReferencesBooleanDataItemMergedReferencedList.SingleOrDefault();
                        });
            return instance;
        }

        
        /// <summary>
        /// Reads a ChoiceHasSpecificValueCondition: an optional specificKey, the negate flag, and
        /// one ChoiceDataItem reference resolved later.
        /// </summary>
        private ChoiceHasSpecificValueCondition LoadChoiceHasSpecificValueCondition(XElement element, List<Action<CarbonModel>> loadActions)
        {
            ChoiceHasSpecificValueCondition instance = new ChoiceHasSpecificValueCondition();
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => (a.Name.LocalName == "Id")).Value);
            // specificKey is stored as the raw attribute string and is not checked against the
            // choice's options here.
            IEnumerable<System.String> specificKeyAttrs = element.Attributes().Where(a => (a.Name.LocalName == "specificKey")).Select(a => a.Value);
            if ((specificKeyAttrs.Count() == 0))
            {
                // A missing attribute gives null rather than an empty string, so null and an
                // explicit empty value stay distinguishable.
                instance.SpecificKey = null;
            }
            else
            {
                instance.SpecificKey = specificKeyAttrs.Single();
            }
            IEnumerable<System.Boolean> negateAnswerAttrs = element.Attributes().Where(a => (a.Name.LocalName == "negateAnswer")).Select(a => bool.Parse(a.Value));
            if ((negateAnswerAttrs.Count() == 0))
            {
                instance.NegateAnswer = false;
            }
            else
            {
                instance.NegateAnswer = negateAnswerAttrs.Single();
            }
            // The reference sits under choiceDataItem and
            // choiceHasSpecificValueConditionReferencesChoiceDataItem.
            List<System.Guid> choiceHasSpecificValueConditionReferencesChoiceDataItemList = element.Elements().Where(e => (e.Name.LocalName == "choiceDataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "choiceHasSpecificValueConditionReferencesChoiceDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "Id")).Select(a => System.Guid.Parse(a.Value)).ToList();
            
            List<System.String> choiceHasSpecificValueConditionReferencesChoiceDataItemStringList = element.Elements().Where(e => (e.Name.LocalName == "choiceDataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "choiceHasSpecificValueConditionReferencesChoiceDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "name")).Select(a => a.Value).ToList();
            
            loadActions.Add(
                model=> {
                            List<ChoiceDataItem> choiceHasSpecificValueConditionReferencesChoiceDataItemIdReferencedList = choiceHasSpecificValueConditionReferencesChoiceDataItemList.Select((id)=> model.FindSelfOrChildByDomainInstanceId(id)).Cast<ChoiceDataItem>().ToList();
                            // Name lookups are cast to ChoiceDataItem too. A name whose last
                            // segment matches a non-choice item throws InvalidCastException during
                            // the action.
                            List<ChoiceDataItem> choiceHasSpecificValueConditionReferencesChoiceDataItemStringReferencedList = choiceHasSpecificValueConditionReferencesChoiceDataItemStringList.Select((laterName)=> laterName.Split(new[] { '/' }).Last()).Select((laterName)=> model.FindSelfOrChildByName(laterName)).Cast<ChoiceDataItem>().ToList();
                            List<ChoiceDataItem> choiceHasSpecificValueConditionReferencesChoiceDataItemMergedReferencedList = choiceHasSpecificValueConditionReferencesChoiceDataItemIdReferencedList.Concat(choiceHasSpecificValueConditionReferencesChoiceDataItemStringReferencedList).ToList();
                            instance.ChoiceDataItem = choiceHasSpecificValueConditionReferencesChoiceDataItemMergedReferencedList.SingleOrDefault();
                        });
            return instance;
        }
        
        /// <summary>
        /// Reads a DataItemHasSpecificValueCondition. It uses the same dataItem wrapper as
        /// HasValueCondition, but a different inner element name, so the inner name decides which
        /// condition type claims a reference.
        /// </summary>
        private DataItemHasSpecificValueCondition LoadDataItemHasSpecificValueCondition(XElement element, List<Action<CarbonModel>> loadActions)
        {
            DataItemHasSpecificValueCondition instance = new DataItemHasSpecificValueCondition();
            instance.DomainInstanceId = System.Guid.Parse(element.Attributes().Single(a => (a.Name.LocalName == "Id")).Value);
            // specificValue stays an unparsed string whatever the type of the referenced item. Any
            // comparison against typed values happens elsewhere.
            IEnumerable<System.String> specificValueAttrs = element.Attributes().Where(a => (a.Name.LocalName == "specificValue")).Select(a => a.Value);
            if ((specificValueAttrs.Count() == 0))
            {
                instance.SpecificValue = null;
            }
            else
            {
                instance.SpecificValue = specificValueAttrs.Single();
            }
            IEnumerable<System.Boolean> negateAnswerAttrs = element.Attributes().Where(a => (a.Name.LocalName == "negateAnswer")).Select(a => bool.Parse(a.Value));
            if ((negateAnswerAttrs.Count() == 0))
            {
                instance.NegateAnswer = false;
            }
            else
            {
                instance.NegateAnswer = negateAnswerAttrs.Single();
            }
            // The path is dataItem, then dataItemHasSpecificValueConditionReferencesDataItem, then
            // any grandchild's Id.
            List<System.Guid> dataItemHasSpecificValueConditionReferencesDataItemList = element.Elements().Where(e => (e.Name.LocalName == "dataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "dataItemHasSpecificValueConditionReferencesDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "Id")).Select(a => System.Guid.Parse(a.Value)).ToList();
            
            List<System.String> dataItemHasSpecificValueConditionReferencesDataItemStringList = element.Elements().Where(e => (e.Name.LocalName == "dataItem")).SelectMany(e => e.Elements()).Where(e => (e.Name.LocalName == "dataItemHasSpecificValueConditionReferencesDataItem")).SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => (a.Name.LocalName == "name")).Select(a => a.Value).ToList();
            
            loadActions.Add(
                model=> {
                            List<DataItem> dataItemHasSpecificValueConditionReferencesDataItemIdReferencedList = dataItemHasSpecificValueConditionReferencesDataItemList.Select((id)=> model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                            List<DataItem> dataItemHasSpecificValueConditionReferencesDataItemStringReferencedList = dataItemHasSpecificValueConditionReferencesDataItemStringList.Select((laterName)=> laterName.Split(new[] { '/' }).Last()).Select((laterName)=> model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                            List<DataItem> dataItemHasSpecificValueConditionReferencesDataItemMergedReferencedList = dataItemHasSpecificValueConditionReferencesDataItemIdReferencedList.Concat(dataItemHasSpecificValueConditionReferencesDataItemStringReferencedList).ToList();
                            // The assignment happens only when the caller runs the action. Reading
                            // DataItem before then sees null.
                            instance.DataItem = dataItemHasSpecificValueConditionReferencesDataItemMergedReferencedList.SingleOrDefault();
                        });
            // The instance is returned half-built. Its reference is filled in later through the
            // action queued above.
            return instance;
        }
    }
}
