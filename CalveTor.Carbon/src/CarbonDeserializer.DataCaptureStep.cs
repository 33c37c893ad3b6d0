/*
 * Builds DataCaptureStep and RegexAssignment objects from XML elements and matches every attribute
 * and child element by local name only, so namespaces are ignored. Plain attributes are read at
 * once. References to other model objects are gathered as Id Guids and name paths, then resolved
 * in closures added to loadActions. The caller must run those closures against a CarbonModel after
 * every referenced object has been loaded. Nested regex assignments share the step's loadActions
 * list, so all deferred lookups run together.
 */
namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.CodeDom.Compiler;
    using System.Xml.Linq;


    #region CarbonDeserializer
    public sealed partial class CarbonDeserializer
    {
        #region DataCaptureStep
        
        /// <summary>
        /// Returns the step with its attributes and regex assignments filled in. DataItems and
        /// NextStep stay unset until the closures this method adds to loadActions are run.
        /// </summary>
        private DataCaptureStep LoadDataCaptureStep(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new DataCaptureStep();
            // The Id attribute is required. Single throws if it is missing or appears twice, and
            // Guid.Parse throws on malformed text.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            #region DataCaptureStep AllowBackNavigation
            // The query is lazy, so Count and Single each enumerate it again. bool.Parse runs only
            // during those calls and throws on text other than true or false.
            var allowBackNavigationItems = from a in element.Attributes() where a.Name.LocalName == "allowBackNavigation" select bool.Parse(a.Value);
            // A missing attribute defaults to true. The string attributes below default to null
            // instead. Two attributes with the same local name in different namespaces make Single
            // throw.
            if (allowBackNavigationItems.Count() == 0)
            {
                instance.AllowBackNavigation = true;
            }
            else
            {
                instance.AllowBackNavigation = allowBackNavigationItems.Single();
            }
            #endregion
            #region DataCaptureStep Name
            var nameItems = from a in element.Attributes() where a.Name.LocalName == "name" select a.Value;
            if (nameItems.Count() == 0)
            {
                instance.Name = (string)null;
            }
            else
            {
                instance.Name = nameItems.Single();
            }
            #endregion
            #region DataCaptureStep RegexAssignments
            var regexAssignmentsList = new List<RegexAssignment>();
            // Walks regexAssignments, then dataCaptureStepHasRegexAssignments, then loads every
            // child element as a RegexAssignment whatever its name, keeping document order. A
            // missing wrapper gives an empty list, never null.
            foreach (var regexAssignmentsItem in (from e in (from e in element.Elements() where e.Name.LocalName == "regexAssignments" select e).Elements() where e.Name.LocalName == "dataCaptureStepHasRegexAssignments" select e).Elements())
            {
                var regexAssignmentItem = LoadRegexAssignment(regexAssignmentsItem, loadActions);
                regexAssignmentsList.Add(regexAssignmentItem);
            }
            instance.RegexAssignments = regexAssignmentsList;
            #endregion
            #region DataCaptureStep DataItems
            // ToList runs the query now, so a bad Id makes Guid.Parse throw during this load
            // rather than later in the deferred step. A reference element carrying both Id and
            // name is counted once in each list.
            var dataCaptureStepReferencesDataItemsList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItems" select e).Elements() where e.Name.LocalName == "dataCaptureStepReferencesDataItems" select e).Elements().Attributes() where a.Name.LocalName == "Id" select Guid.Parse(a.Value)).ToList();
            var dataCaptureStepReferencesDataItemsStringList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItems" select e).Elements() where e.Name.LocalName == "dataCaptureStepReferencesDataItems" select e).Elements().Attributes() where a.Name.LocalName == "name" select a.Value).ToList();
            // The closure captures instance and both lists. DataItems is assigned only when the
            // caller invokes the action with the finished model.
            loadActions.Add(model => 
            {
                var dataItemsDataItemsFromId = (from id in dataCaptureStepReferencesDataItemsList select model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                // Only the last '/' segment of a name path is looked up, so "Forms/Intake/Age"
                // searches for "Age". Cast throws InvalidCastException if the found object is not
                // a DataItem.
                var dataItemsDataItemsFromString = (from laterName in dataCaptureStepReferencesDataItemsStringList select laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                // Items resolved by Id come first and items resolved by name follow. When both
                // forms are mixed, the final order is not document order.
                var dataItemsDataItems = dataItemsDataItemsFromId.Concat(dataItemsDataItemsFromString).ToList();
                instance.DataItems = dataItemsDataItems;
            });
            #endregion
            #region DataCaptureStep NextStep
            // Uses the same reference pattern as DataItems, but under nextStep and
            // dataCaptureStepReferencesNextStep.
            var dataCaptureStepReferencesNextStepList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "nextStep" select e).Elements() where e.Name.LocalName == "dataCaptureStepReferencesNextStep" select e).Elements().Attributes() where a.Name.LocalName == "Id" select Guid.Parse(a.Value)).ToList();
            var dataCaptureStepReferencesNextStepStringList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "nextStep" select e).Elements() where e.Name.LocalName == "dataCaptureStepReferencesNextStep" select e).Elements().Attributes() where a.Name.LocalName == "name" select a.Value).ToList();
            loadActions.Add(model => 
            {
                var nextStepStepFromId = (from id in dataCaptureStepReferencesNextStepList select model.FindSelfOrChildByDomainInstanceId(id)).Cast<Step>().ToList();
                var nextStepStepFromString = (from laterName in dataCaptureStepReferencesNextStepStringList select laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<Step>().ToList();
                var nextStepStep = nextStepStepFromId.Concat(nextStepStepFromString).ToList();
                // With no references, NextStep gets the default value. More than one reference in
                // total, counting Id and name together, makes SingleOrDefault throw
                // InvalidOperationException.
                instance.NextStep = nextStepStep.SingleOrDefault();
            });
            #endregion

            return instance;
        }
        #endregion

        #region RegexAssignment
        
        /// <summary>
        /// Reads the regex text, group name and name immediately. The source and target data items
        /// are resolved later through the closures added to the caller's loadActions list.
        /// </summary>
        private RegexAssignment LoadRegexAssignment(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new RegexAssignment();
            // The Id attribute is required here too, and a missing, duplicated or malformed value
            // throws.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            #region RegexAssignment RegularExpression
            var regularExpressionItems = from a in element.Attributes() where a.Name.LocalName == "regularExpression" select a.Value;
            // A missing regularExpression leaves the property null. The stored text is not
            // compiled or checked here.
            if (regularExpressionItems.Count() == 0)
            {
                instance.RegularExpression = (string)null;
            }
            else
            {
                instance.RegularExpression = regularExpressionItems.Single();
            }
            #endregion
            #region RegexAssignment MatchGroupName
            var matchGroupNameItems = from a in element.Attributes() where a.Name.LocalName == "matchGroupName" select a.Value;
            // A missing matchGroupName also gives null. Nothing checks here that the group exists
            // in the expression.
            if (matchGroupNameItems.Count() == 0)
            {
                instance.MatchGroupName = (string)null;
            }
            else
            {
                instance.MatchGroupName = matchGroupNameItems.Single();
            }
            #endregion
            #region RegexAssignment Name
            var nameItems = from a in element.Attributes() where a.Name.LocalName == "name" select a.Value;
            if (nameItems.Count() == 0)
            {
                instance.Name = (string)null;
            }
            else
            {
                instance.Name = nameItems.Single();
            }
            #endregion
            #region RegexAssignment DataItemSource
            // Ids and names are read from the children of dataItemSource, then
            // regexAssignmentReferencesDataItemSource, and materialised now for use in the closure
            // below.
            var regexAssignmentReferencesDataItemSourceList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItemSource" select e).Elements() where e.Name.LocalName == "regexAssignmentReferencesDataItemSource" select e).Elements().Attributes() where a.Name.LocalName == "Id" select Guid.Parse(a.Value)).ToList();
            var regexAssignmentReferencesDataItemSourceStringList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItemSource" select e).Elements() where e.Name.LocalName == "regexAssignmentReferencesDataItemSource" select e).Elements().Attributes() where a.Name.LocalName == "name" select a.Value).ToList();
            loadActions.Add(model => 
            {
                var dataItemSourceDataItemFromId = (from id in regexAssignmentReferencesDataItemSourceList select model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                // As with the step's data items, only the last path segment is used as the lookup
                // name, and a non-DataItem result makes Cast throw.
                var dataItemSourceDataItemFromString = (from laterName in regexAssignmentReferencesDataItemSourceStringList select laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                var dataItemSourceDataItem = dataItemSourceDataItemFromId.Concat(dataItemSourceDataItemFromString).ToList();
                // At most one source is allowed. Zero references give the default value, and two
                // or more throw.
                instance.DataItemSource = dataItemSourceDataItem.SingleOrDefault();
            });
            #endregion
            #region RegexAssignment DataItemTarget
            // Uses the same pattern as the source, but read from dataItemTarget and
            // regexAssignmentReferencesDataItemTarget.
            var regexAssignmentReferencesDataItemTargetList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItemTarget" select e).Elements() where e.Name.LocalName == "regexAssignmentReferencesDataItemTarget" select e).Elements().Attributes() where a.Name.LocalName == "Id" select Guid.Parse(a.Value)).ToList();
            var regexAssignmentReferencesDataItemTargetStringList = (from a in (from e in (from e in element.Elements() where e.Name.LocalName == "dataItemTarget" select e).Elements() where e.Name.LocalName == "regexAssignmentReferencesDataItemTarget" select e).Elements().Attributes() where a.Name.LocalName == "name" select a.Value).ToList();
            loadActions.Add(model => 
            {
                var dataItemTargetDataItemFromId = (from id in regexAssignmentReferencesDataItemTargetList select model.FindSelfOrChildByDomainInstanceId(id)).Cast<DataItem>().ToList();
                var dataItemTargetDataItemFromString = (from laterName in regexAssignmentReferencesDataItemTargetStringList select laterName.Split('/').Last()).Select(laterName => model.FindSelfOrChildByName(laterName)).Cast<DataItem>().ToList();
                var dataItemTargetDataItem = dataItemTargetDataItemFromId.Concat(dataItemTargetDataItemFromString).ToList();
                // Target follows the same rule: none gives the default value and more than one
                // throws. Both source and target are set only once loadActions runs.
                instance.DataItemTarget = dataItemTargetDataItem.SingleOrDefault();
            });
            #endregion

            return instance;
        }
        #endregion

        
    }
    #endregion
}
