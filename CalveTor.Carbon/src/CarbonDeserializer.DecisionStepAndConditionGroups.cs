/*
 * Builds decision steps, their condition groups and their conditions from XML elements, reading
 * optional attributes with fixed defaults and walking wrapper elements to reach child lists.
 * LoadDecisionStep calls LoadConditionGroup for each group, and that calls LoadCondition, which
 * picks a type-specific loader by element name. Links to other model items, such as true and false
 * steps or workflows, are not resolved during parsing. The loader records their Ids and names and
 * appends a closure to the shared loadActions list, which later receives a CarbonModel and looks
 * the targets up there.
 */
namespace CalveTor.Carbon {
    
    
    /// <summary>
    /// Instances of this class deserialize Carbon models.
    /// </summary>
    public sealed partial class CarbonDeserializer {
        
        /// <summary>
        /// Reads one decision step from its element, including its nested condition groups, and
        /// queues two deferred actions that set TrueStep and FalseStep once a model is available.
        /// </summary>
        private DecisionStep LoadDecisionStep(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<CarbonModel>> loadActions) {
            DecisionStep instance = new DecisionStep();
            // The Id attribute is required: Single throws if no attribute has that local name, or
            // if two do (same local name in different namespaces), and Guid.Parse throws on a
            // malformed value.
            instance.DomainInstanceId = global::System.Guid.Parse(global::System.Linq.Enumerable.Single(element.Attributes(), a=>(a.Name.LocalName == "Id")).Value);
            // The query is lazy, so Count and Single each enumerate it and parse the value again.
            // An absent attribute gives false, and bool.Parse throws on anything other than true
            // or false (case-insensitive).
            global::System.Collections.Generic.IEnumerable<bool> negateAnswer167 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "negateAnswer")), a=>bool.Parse(a.Value));
            if ((global::System.Linq.Enumerable.Count(negateAnswer167) == 0)) {
                instance.NegateAnswer = false;
            }
            else {
                instance.NegateAnswer = global::System.Linq.Enumerable.Single(negateAnswer167);
            }
            // Enum.Parse here is case-sensitive and throws on an unknown name. An absent attribute
            // gives Or for how groups combine, whereas a condition group's own operation defaults
            // to And.
            global::System.Collections.Generic.IEnumerable<BinaryBooleanOperation> groupsOperation168 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "groupsOperation")), a=>(global::CalveTor.Carbon.BinaryBooleanOperation)global::System.Enum.Parse(typeof(global::CalveTor.Carbon.BinaryBooleanOperation), a.Value));
            if ((global::System.Linq.Enumerable.Count(groupsOperation168) == 0)) {
                instance.GroupsOperation = CalveTor.Carbon.BinaryBooleanOperation.Or;
            }
            else {
                instance.GroupsOperation = global::System.Linq.Enumerable.Single(groupsOperation168);
            }
            // Back navigation is on by default, so only an explicit false turns it off.
            global::System.Collections.Generic.IEnumerable<bool> allowBackNavigation169 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "allowBackNavigation")), a=>bool.Parse(a.Value));
            if ((global::System.Linq.Enumerable.Count(allowBackNavigation169) == 0)) {
                instance.AllowBackNavigation = true;
            }
            else {
                instance.AllowBackNavigation = global::System.Linq.Enumerable.Single(allowBackNavigation169);
            }
            // A missing name leaves Name null rather than empty.
            global::System.Collections.Generic.IEnumerable<string> name170 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "name")), a=>a.Value);
            if ((global::System.Linq.Enumerable.Count(name170) == 0)) {
                instance.Name = null;
            }
            else {
                instance.Name = global::System.Linq.Enumerable.Single(name170);
            }
            global::System.Collections.Generic.List<ConditionGroup> conditionGroups171 = new global::System.Collections.Generic.List<ConditionGroup>();
            // Walks conditionGroups, then decisionStepHasConditionGroups, then every child of
            // those, without checking the child's name. Several wrapper elements are concatenated
            // in document order, and no wrappers give an empty list, not null.
            foreach (var listElement in global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "conditionGroups")), e=>e.Elements()), e=>(e.Name.LocalName == "decisionStepHasConditionGroups")), e=>e.Elements())) {
                ConditionGroup listItem = LoadConditionGroup(listElement, loadActions);
                conditionGroups171.Add(listItem);
            }
            instance.ConditionGroups = conditionGroups171;
            // Gathers the Id of each element under trueStep/decisionStepReferencesTrueStep. ToList
            // runs the query now, so a bad Guid throws during parsing rather than when the
            // deferred action runs.
            global::System.Collections.Generic.List<global::System.Guid> decisionStepReferencesTrueStepList172 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "trueStep")), e=>e.Elements()), e=>(e.Name.LocalName == "decisionStepReferencesTrueStep")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "Id")), a=>global::System.Guid.Parse(a.Value)));
            // Gathers the name attributes of the same reference elements. A reference carrying
            // both Id and name lands in both lists.
            global::System.Collections.Generic.List<string> decisionStepReferencesTrueStepStringList173 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "trueStep")), e=>e.Elements()), e=>(e.Name.LocalName == "decisionStepReferencesTrueStep")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "name")), a=>a.Value));
            // Deferred because the target step may appear later in the document. The closure
            // captures the instance and both lists, and does nothing until the caller invokes it
            // with a model.
            loadActions.Add(new System.Action<global::CalveTor.Carbon.CarbonModel>(model =>
            {
                // Cast<Step> throws InvalidCastException if a lookup yields an item that is not a
                // Step.
                global::System.Collections.Generic.List<Step> foundByIdList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Step>(global::System.Linq.Enumerable.Select(decisionStepReferencesTrueStepList172, id=>model.FindSelfOrChildByDomainInstanceId(id))));
                // Names are treated as slash-separated paths and only the last segment is looked
                // up, so "Main/Steps/Ask" searches for "Ask". A name without a slash is used
                // whole.
                global::System.Collections.Generic.List<Step> foundByNameList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Step>(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Select(decisionStepReferencesTrueStepStringList173, laterName=>global::System.Linq.Enumerable.Last(laterName.Split('/'))), laterName=>model.FindSelfOrChildByName(laterName))));
                global::System.Collections.Generic.List<Step> combinedList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Concat(foundByIdList, foundByNameList));
                // SingleOrDefault leaves TrueStep null when there are no references, and throws if
                // the combined list has two or more entries. For example, one reference element
                // with both Id and name yields two entries, and the action fails when run.
                instance.TrueStep = global::System.Linq.Enumerable.SingleOrDefault(combinedList);
            }
            ));
            // Same Id collection as for the true step, under
            // falseStep/decisionStepReferencesFalseStep.
            global::System.Collections.Generic.List<global::System.Guid> decisionStepReferencesFalseStepList174 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "falseStep")), e=>e.Elements()), e=>(e.Name.LocalName == "decisionStepReferencesFalseStep")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "Id")), a=>global::System.Guid.Parse(a.Value)));
            // Name collection for the false step, with the same path handling as the true step.
            global::System.Collections.Generic.List<string> decisionStepReferencesFalseStepStringList175 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "falseStep")), e=>e.Elements()), e=>(e.Name.LocalName == "decisionStepReferencesFalseStep")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "name")), a=>a.Value));
            // Second deferred action for this step. It is added after the true-step action, so the
            // two run in that order.
            loadActions.Add(new System.Action<global::CalveTor.Carbon.CarbonModel>(model =>
            {
                global::System.Collections.Generic.List<Step> foundByIdList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Step>(global::System.Linq.Enumerable.Select(decisionStepReferencesFalseStepList174, id=>model.FindSelfOrChildByDomainInstanceId(id))));
                global::System.Collections.Generic.List<Step> foundByNameList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Step>(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Select(decisionStepReferencesFalseStepStringList175, laterName=>global::System.Linq.Enumerable.Last(laterName.Split('/'))), laterName=>model.FindSelfOrChildByName(laterName))));
                global::System.Collections.Generic.List<Step> combinedList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Concat(foundByIdList, foundByNameList));
                // Null when no false-step reference exists, and throws when more than one entry
                // resolves.
                instance.FalseStep = global::System.Linq.Enumerable.SingleOrDefault(combinedList);
            }
            ));
            return instance;
        }
        
        /// <summary>
        /// Reads one condition group: its Id, negation flag, combining operation and its list of
        /// conditions. It queues no deferred work itself, but passes loadActions down to the
        /// condition loaders.
        /// </summary>
        private CalveTor.Carbon.ConditionGroup LoadConditionGroup(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<CarbonModel>> loadActions) {
            ConditionGroup instance = new ConditionGroup();
            instance.DomainInstanceId = global::System.Guid.Parse(global::System.Linq.Enumerable.Single(element.Attributes(), a=>(a.Name.LocalName == "Id")).Value);
            // Same optional-flag pattern as the decision step: absent means false, and a
            // non-boolean value throws.
            global::System.Collections.Generic.IEnumerable<bool> negateAnswer176 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "negateAnswer")), a=>bool.Parse(a.Value));
            if ((global::System.Linq.Enumerable.Count(negateAnswer176) == 0)) {
                instance.NegateAnswer = false;
            }
            else {
                instance.NegateAnswer = global::System.Linq.Enumerable.Single(negateAnswer176);
            }
            // An absent operation defaults to And, so conditions in a group are combined with And
            // unless the element states otherwise.
            global::System.Collections.Generic.IEnumerable<BinaryBooleanOperation> operation177 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "operation")), a=>(global::CalveTor.Carbon.BinaryBooleanOperation)global::System.Enum.Parse(typeof(global::CalveTor.Carbon.BinaryBooleanOperation), a.Value));
            if ((global::System.Linq.Enumerable.Count(operation177) == 0)) {
                instance.Operation = CalveTor.Carbon.BinaryBooleanOperation.And;
            }
            else {
                instance.Operation = global::System.Linq.Enumerable.Single(operation177);
            }
            global::System.Collections.Generic.List<Condition> conditions178 = new global::System.Collections.Generic.List<Condition>();
            // Walks conditions, then conditionGroupHasConditions, then each child, and hands every
            // child to LoadCondition whatever its name. No wrapper elements give an empty
            // Conditions list.
            foreach (var listElement in global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "conditions")), e=>e.Elements()), e=>(e.Name.LocalName == "conditionGroupHasConditions")), e=>e.Elements())) {
                // LoadCondition can return null for an unrecognised element, and that null is
                // added to the list as is.
                Condition listItem = LoadCondition(listElement, loadActions);
                conditions178.Add(listItem);
            }
            instance.Conditions = conditions178;
            return instance;
        }
        
        /// <summary>
        /// Chooses the concrete condition loader by the element's local name. The names are
        /// distinct, so at most one branch assigns. An unrecognised name returns null instead of
        /// throwing.
        /// </summary>
        private CalveTor.Carbon.Condition LoadCondition(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<CarbonModel>> loadActions) {
            global::System.String elementName = element.Name.LocalName;
            Condition instance = null;
            // Of these loaders, only LoadIsActiveWorkflowCondition is defined in this file.
            if ((elementName == "isActiveWorkflowCondition")) {
                instance = LoadIsActiveWorkflowCondition(element, loadActions);
            }
            if ((elementName == "hasValueCondition")) {
                instance = LoadHasValueCondition(element, loadActions);
            }
            if ((elementName == "isSetCondition")) {
                instance = LoadIsSetCondition(element, loadActions);
            }
            if ((elementName == "choiceHasSpecificValueCondition")) {
                instance = LoadChoiceHasSpecificValueCondition(element, loadActions);
            }
            if ((elementName == "dataItemHasSpecificValueCondition")) {
                instance = LoadDataItemHasSpecificValueCondition(element, loadActions);
            }
            if ((elementName == "comparisonCondition")) {
                instance = LoadComparisonCondition(element, loadActions);
            }
            return instance;
        }
        
        /// <summary>
        /// Reads a condition that refers to a workflow. It parses the Id and negation flag directly
        /// and defers the workflow link through loadActions in the same way as the step references.
        /// </summary>
        private CalveTor.Carbon.IsActiveWorkflowCondition LoadIsActiveWorkflowCondition(global::System.Xml.Linq.XElement element, global::System.Collections.Generic.List<global::System.Action<CarbonModel>> loadActions) {
            IsActiveWorkflowCondition instance = new IsActiveWorkflowCondition();
            // Required Id: throws if absent, duplicated by local name, or not a valid Guid.
            instance.DomainInstanceId = global::System.Guid.Parse(global::System.Linq.Enumerable.Single(element.Attributes(), a=>(a.Name.LocalName == "Id")).Value);
            global::System.Collections.Generic.IEnumerable<bool> negateAnswer179 = global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(element.Attributes(), a=>(a.Name.LocalName == "negateAnswer")), a=>bool.Parse(a.Value));
            if ((global::System.Linq.Enumerable.Count(negateAnswer179) == 0)) {
                instance.NegateAnswer = false;
            }
            else {
                instance.NegateAnswer = global::System.Linq.Enumerable.Single(negateAnswer179);
            }
            // Collects the Id of each element under
            // workflow/isActiveWorkflowConditionReferencesWorkflow, parsed now so that format
            // errors surface during loading.
            global::System.Collections.Generic.List<global::System.Guid> isActiveWorkflowConditionReferencesWorkflowList180 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "workflow")), e=>e.Elements()), e=>(e.Name.LocalName == "isActiveWorkflowConditionReferencesWorkflow")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "Id")), a=>global::System.Guid.Parse(a.Value)));
            // Collects name paths from the same reference elements. They are trimmed to their last
            // slash segment only when the deferred action runs.
            global::System.Collections.Generic.List<string> isActiveWorkflowConditionReferencesWorkflowStringList181 = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(global::System.Linq.Enumerable.SelectMany(global::System.Linq.Enumerable.Where(element.Elements(), e=>(e.Name.LocalName == "workflow")), e=>e.Elements()), e=>(e.Name.LocalName == "isActiveWorkflowConditionReferencesWorkflow")), e=>e.Elements()), e=>e.Attributes()), a=>(a.Name.LocalName == "name")), a=>a.Value));
            loadActions.Add(new System.Action<global::CalveTor.Carbon.CarbonModel>(model =>
            {
                // Cast<Workflow> throws if an Id resolves to an item of another type.
                global::System.Collections.Generic.List<Workflow> foundByIdList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Workflow>(global::System.Linq.Enumerable.Select(isActiveWorkflowConditionReferencesWorkflowList180, id=>model.FindSelfOrChildByDomainInstanceId(id))));
                global::System.Collections.Generic.List<Workflow> foundByNameList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Cast<Workflow>(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Select(isActiveWorkflowConditionReferencesWorkflowStringList181, laterName=>global::System.Linq.Enumerable.Last(laterName.Split('/'))), laterName=>model.FindSelfOrChildByName(laterName))));
                global::System.Collections.Generic.List<Workflow> combinedList = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Concat(foundByIdList, foundByNameList));
                // Workflow stays null with no references and throws when Id and name lookups
                // together produce more than one entry.
                instance.Workflow = global::System.Linq.Enumerable.SingleOrDefault(combinedList);
            }
            ));
            return instance;
        }
    }
}
