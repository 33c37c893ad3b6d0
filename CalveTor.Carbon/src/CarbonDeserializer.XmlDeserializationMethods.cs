/*
 * Builds domain objects from XML elements. Each loader creates an instance, reads its required Id
 * attribute as a Guid, and fills scalar properties from optional attributes, using a default when
 * an attribute is absent. References to other objects are not resolved at once. Instead, a closure
 * is appended to the shared loadActions list and is later given a CarbonModel, where it looks the
 * targets up by id or by name. Nested collections are loaded by calling other loaders with the
 * same list, so all deferred lookups end up in one place.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace CalveTor.Carbon
{
    public sealed partial class CarbonDeserializer
    {
        private GenericValidationReferenceGlobalGenericValidation LoadGenericValidationReferenceGlobalGenericValidation(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new GenericValidationReferenceGlobalGenericValidation();
            // Single throws if the Id attribute is missing or appears more than once by local
            // name, and Guid.Parse throws on malformed text.
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);

            // Takes the Id attributes of the grandchildren found under globalGenericValidation,
            // then
            // genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation.
            // They are parsed now, so a bad Guid fails during loading rather than inside the
            // deferred action.
            var genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationList = (from reference in (from reference in element.Elements().Where(e => e.Name.LocalName == "globalGenericValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "Id") select Guid.Parse(reference.Value))
                                                                       select reference).ToList();
            // Follows the same element path but keeps the raw name attribute strings, because
            // names can only be resolved against the model later.
            var genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationStringList = (from reference in (from reference in element.Elements().Where(e => e.Name.LocalName == "globalGenericValidation").SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidation").SelectMany(e => e.Elements()).SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "name") select reference.Value)
                                                                                select reference).ToList();
            // The closure captures the instance and both lists, and sets the reference only when
            // it runs with a model.
            loadActions.Add((CarbonModel model) =>
            {
                // If the object found has another type, the cast throws InvalidCastException. A
                // null lookup result casts to null and stays in the list.
                var genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationById = (from id in genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationList
                                                                                                              select (GlobalGenericValidation)(model.FindSelfOrChildByDomainInstanceId(id))).ToList();
                // Only the segment after the last slash is used as the name, so "a/b/Check" looks
                // up "Check". A name with no slash is used whole.
                var genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationByName = (from laterName in from laterName in genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationStringList
                                                                                                                                 select laterName.Split('/').Last()
                                                                                                               select (GlobalGenericValidation)(model.FindSelfOrChildByName(laterName))).ToList();
                // Id matches come first, then name matches, and duplicates are not removed.
                var genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationUnion = (from item in genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationById.Concat(genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationByName)
                                                                                                               select item).ToList();
                // With no references the property becomes null. Two or more items, such as one
                // target listed both by id and by name, make SingleOrDefault throw. Null entries
                // count as items.
                instance.GlobalGenericValidation = (from item in genericValidationReferenceGlobalGenericValidationReferencesGlobalGenericValidationUnion
                                                     select (GlobalGenericValidation)(item)).SingleOrDefault();
            });

            return instance;
        }

        /// <summary>
        /// Reads only attributes and registers nothing in loadActions.
        /// </summary>
        private CacheInstruction LoadCacheInstruction(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new CacheInstruction();
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            // Attributes are gathered into a list by local name. An empty list means the default
            // applies. If two attributes share a local name in different namespaces, Single
            // throws.
            var cacheInstructionPerUserList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "perUser")
                                                select bool.Parse(attribute.Value)).ToList();
            // bool.Parse accepts only "true" or "false", in any letter case. A value such as "1"
            // throws.
            if (cacheInstructionPerUserList.Count == 0)
            {
                instance.PerUser = false;
            }
            else
            {
                instance.PerUser = cacheInstructionPerUserList.Single();
            }
            // Days, Hours and Minutes each default to 0. int.Parse throws on non-numeric or
            // out-of-range text, and negative numbers are kept as given.
            var cacheInstructionDaysList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "days")
                                             select int.Parse(attribute.Value)).ToList();
            if (cacheInstructionDaysList.Count == 0)
            {
                instance.Days = 0;
            }
            else
            {
                instance.Days = cacheInstructionDaysList.Single();
            }
            var cacheInstructionHoursList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "hours")
                                              select int.Parse(attribute.Value)).ToList();
            if (cacheInstructionHoursList.Count == 0)
            {
                instance.Hours = 0;
            }
            else
            {
                instance.Hours = cacheInstructionHoursList.Single();
            }
            var cacheInstructionMinutesList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "minutes")
                                                select int.Parse(attribute.Value)).ToList();
            if (cacheInstructionMinutesList.Count == 0)
            {
                instance.Minutes = 0;
            }
            else
            {
                instance.Minutes = cacheInstructionMinutesList.Single();
            }
            // Enum.Parse matches member names case-sensitively. It also accepts a numeric string,
            // even one that matches no defined member. The default is OnExpiry.
            var cacheInstructionRefreshModeList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "refreshMode")
                                                    select (CacheRefreshMode)Enum.Parse(typeof(CacheRefreshMode), attribute.Value)).ToList();
            if (cacheInstructionRefreshModeList.Count == 0)
            {
                instance.RefreshMode = CacheRefreshMode.OnExpiry;
            }
            else
            {
                instance.RefreshMode = cacheInstructionRefreshModeList.Single();
            }

            return instance;
        }

        /// <summary>
        /// Steps and workflows are nested elements owned by this object, so they are loaded now,
        /// not deferred.
        /// </summary>
        private WorkflowLogic LoadWorkflowLogic(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new WorkflowLogic();
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var workflowLogicStepsMembershipList = new List<Step>();
            // Walks steps, then workflowLogicHasSteps, then each child, keeping document order.
            // The child's element name selects the step subtype.
            foreach (var item in (from item in from item in ((from item in element.Elements() where item.Name.LocalName == "steps" select item).SelectMany(e => e.Elements())) where item.Name.LocalName == "workflowLogicHasSteps" select item select item).SelectMany(e => e.Elements()))
            {
                // The same loadActions list is passed down, so references inside each step join
                // the shared deferred work.
                var member = LoadStep(item, loadActions);
                // A child element with an unrecognised name produces null from LoadStep, and that
                // null is still added to the list.
                workflowLogicStepsMembershipList.Add(member);
            }
            instance.Steps = workflowLogicStepsMembershipList;
            var workflowLogicWorkflowsMembershipList = new List<Workflow>();
            // Walks workflows, then workflowLogicHasWorkflows, then each child, and loads each
            // child as a Workflow in document order.
            foreach (var item in (from item in from item in ((from item in element.Elements() where item.Name.LocalName == "workflows" select item).SelectMany(e => e.Elements())) where item.Name.LocalName == "workflowLogicHasWorkflows" select item select item).SelectMany(e => e.Elements()))
            {
                var member = LoadWorkflow(item, loadActions);
                workflowLogicWorkflowsMembershipList.Add(member);
            }
            instance.Workflows = workflowLogicWorkflowsMembershipList;

            return instance;
        }

        /// <summary>
        /// Picks the concrete loader from the element's local name. The checks are separate ifs,
        /// but the names differ, so at most one matches. Any other name returns null.
        /// </summary>
        private Step LoadStep(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var elementLocalName = element.Name.LocalName;
            Step instance = null;
            if (elementLocalName == "endStep")
            {
                instance = LoadEndStep(element, loadActions);
            }
            if (elementLocalName == "dataCaptureStep")
            {
                instance = LoadDataCaptureStep(element, loadActions);
            }
            if (elementLocalName == "decisionStep")
            {
                instance = LoadDecisionStep(element, loadActions);
            }
            if (elementLocalName == "webServiceCallStep")
            {
                instance = LoadWebServiceCallStep(element, loadActions);
            }
            return instance;
        }

        private EndStep LoadEndStep(XElement element, List<Action<CarbonModel>> loadActions)
        {
            var instance = new EndStep();
            instance.DomainInstanceId = Guid.Parse(element.Attributes().Single(a => a.Name.LocalName == "Id").Value);
            var endStepAllowBackNavigationList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "allowBackNavigation")
                                                   select bool.Parse(attribute.Value)).ToList();
            // A missing allowBackNavigation attribute defaults to true, whereas PerUser above
            // defaults to false.
            if (endStepAllowBackNavigationList.Count == 0)
            {
                instance.AllowBackNavigation = true;
            }
            else
            {
                instance.AllowBackNavigation = endStepAllowBackNavigationList.Single();
            }
            var endStepNameList = (from attribute in element.Attributes().Where(a => a.Name.LocalName == "name")
                                    select attribute.Value).ToList();
            // A missing name attribute gives null, but an empty name attribute gives an empty
            // string.
            if (endStepNameList.Count == 0)
            {
                instance.Name = null;
            }
            else
            {
                instance.Name = endStepNameList.Single();
            }

            return instance;
        }
    }
}
