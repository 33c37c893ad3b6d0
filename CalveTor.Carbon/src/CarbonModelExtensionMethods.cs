/*
 * Extension methods that search a tree of carbon objects. Two of them find the first object whose
 * name or domain instance id matches: each builds a small visitor, hands it to Accept, and takes
 * the first element of the sequence that comes back. GetParent hands a ParentFinder to a
 * CarbonModel and gets back the node that directly holds an object with the same domain instance
 * id. ParentFinder has one Visit overload per model type. An overload with children compares the
 * id of each direct child, returns itself on a hit, and otherwise recurses into that child before
 * moving on, stopping at the first non-null answer. Each search builds its own visitor, so no
 * state is shared between calls.
 */
using CalveTor.Beryllium.ArgumentValidation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalveTor.Carbon
{
    public static class CarbonModelExtensionMethods
    {
        /// <summary>
        /// Returns the first element of the sequence FindByNameVisitor yields through Accept, or
        /// null when that sequence is empty. Which objects are visited, and in what order, is
        /// decided by the visitor's base class, not here.
        /// </summary>
        public static NamedCarbonObject FindSelfOrChildByName(this CarbonObject carbonObject, string name)
        {
            // The argument checks run before any visitor is built, so a bad call fails before
            // anything in the tree is touched.
            Validate.Argument(carbonObject, "carbonObject").IsNotNull().AndArgument(name, "name").IsNotNullOrWhiteSpace();

            // A fresh visitor holds the wanted name in its own field for this one search; nothing
            // carries over to later calls.
            var tree = new FindByNameVisitor(name);
            // FirstOrDefault stops enumerating at the first element, so if the sequence is
            // produced lazily, objects after the first match are never tested.
            return carbonObject.Accept(tree).FirstOrDefault();
        }

        /// <summary>
        /// Same shape as the name search, but it matches on DomainInstanceId and is visible only
        /// inside this assembly. Guid is a value type and cannot be null, so only the object
        /// argument is checked.
        /// </summary>
        internal static CarbonObject FindSelfOrChildByDomainInstanceId(this CarbonObject carbonObject, Guid id)
        {
            Validate.Argument(carbonObject, "carbonObject").IsNotNull();

            // The visitor keeps its own copy of the id. The comparison inside it is by Guid value,
            // so any object carrying an equal id counts as a match, whatever its reference.
            var tree = new FindByDomainInstanceIdVisitor(id);
            return carbonObject.Accept(tree).FirstOrDefault();
        }

        /// <summary>
        /// Finds the object that directly contains carbonObject within model, matching on
        /// carbonObject's DomainInstanceId rather than on the reference. Returns null when no child
        /// anywhere in the model carries that id. Passing the model itself also gives null unless
        /// something inside it shares the model's id, because ParentFinder only ever compares
        /// children, never the node it starts from.
        /// </summary>
        public static CarbonObject GetParent(this CarbonObject carbonObject, CarbonModel model)
        {
            // Checked by hand, with the parameter name in the exception. The id is read from
            // carbonObject just below, so without this check a null would fail there with a less
            // helpful error.
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // A null model is rejected here, so the null guard inside Visit(CarbonModel) is not
            // what trips on this path.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Only the id travels into the finder; the reference is not kept. If two objects in
            // the model share an id, whichever is met first in the finder's fixed search order
            // decides the parent that comes back.
            var tree = new ParentFinder(carbonObject.DomainInstanceId);
            // Entering through the model means the walk always starts at Visit(CarbonModel) and
            // works down from the top-level parts. An object taken from another model gets a
            // parent here only if something in this model has the same id.
            return model.Accept(tree);
        }

        #region Inner classes for making this extension possible

        /// <summary>
        /// Supplies the name test to the preorder base visitor. The plain-object handler
        /// contributes nothing, and the named-object handler contributes the object itself when its
        /// Name matches.
        /// </summary>
        private sealed class FindByNameVisitor : HierarchicalPreorderVisitor<NamedCarbonObject>
        {
            /// <summary>
            /// The name being looked for. It is set once in the constructor and only read
            /// afterwards.
            /// </summary>
            string _nameToFind;

            internal FindByNameVisitor(string nameToFind)
            {
                _nameToFind = nameToFind;
            }

            /// <summary>
            /// Returns an empty array rather than null, so code that combines handler results can
            /// enumerate every answer without a null check.
            /// </summary>
            protected sealed override IEnumerable<NamedCarbonObject> HandleCarbonObject(CarbonObject carbonObject)
            {
                return new NamedCarbonObject[] { };
            }

            /// <summary>
            /// String equality here is ordinal and case-sensitive. With a wanted name of "Total",
            /// an object named "total" or "Total " is not yielded. Because this is an iterator, the
            /// comparison runs only when the returned sequence is enumerated, not when the method
            /// is called.
            /// </summary>
            protected sealed override IEnumerable<NamedCarbonObject> HandleNamedCarbonObject(NamedCarbonObject carbonObject)
            {
                if (carbonObject.Name == _nameToFind)
                {
                    yield return carbonObject;
                }
            }
        }

        /// <summary>
        /// Yields an object when its DomainInstanceId equals the id captured at construction. Only
        /// the plain-object handler is overridden; the base class decides which objects reach it.
        /// </summary>
        private sealed class FindByDomainInstanceIdVisitor : HierarchicalPreorderVisitor<CarbonObject>
        {
            /// <summary>
            /// Readonly, so the target cannot change partway through a traversal.
            /// </summary>
            private readonly Guid _id;

            internal FindByDomainInstanceIdVisitor(Guid id)
            {
                _id = id;
            }

            protected sealed override IEnumerable<CarbonObject> HandleCarbonObject(CarbonObject carbonObject)
            {
                // Guid equality compares all sixteen bytes by value, so an equal id held by a
                // different instance still matches.
                if (carbonObject.DomainInstanceId == _id)
                {
                    yield return carbonObject;
                }
            }
        }

        /// <summary>
        /// Implements the visitor interface directly instead of going through the preorder base, so
        /// each overload chooses which children to search and in what order. The answer flows back
        /// up as a return value: an overload returns null when nothing below it matched, and the
        /// first non-null result is passed unchanged through every level above it.
        /// </summary>
        private sealed class ParentFinder : ICarbonVisitor<CarbonObject>
        {
            /// <summary>
            /// The id being looked for. It is set once and only read, so the single finder instance
            /// passed down by Accept(this) serves the whole recursive walk.
            /// </summary>
            private readonly Guid _domainInstanceId;

            internal ParentFinder(Guid domainInstanceId)
            {
                _domainInstanceId = domainInstanceId;
            }

            /// <summary>
            /// Searches the model's top-level parts in a fixed order: data groups, workflow logic,
            /// global validation logic, then presentations. Example: take data groups G1 and G2,
            /// with the wanted item inside G2. G1's id differs and its subtree returns null. G2's
            /// id differs, but Visit(G2) finds the item among its DataItems and returns G2. The
            /// model then passes G2 up.
            /// </summary>
            public CarbonObject Visit(CarbonModel carbonObject)
            {
                // Only trips when this overload is called with null directly. GetParent rejects a
                // null model before the walk begins.
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                // A null collection is skipped just like an empty one, so a model without data
                // groups goes straight on to its workflow logic.
                if (carbonObject.DataGroups != null)
                {
                    foreach (var dataGroup in carbonObject.DataGroups)
                    {
                        // The direct-child test comes before descending. When a child itself
                        // matches, this node is reported as its parent and the child's own subtree
                        // is never entered.
                        if (dataGroup.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        // Recursion is depth first: the whole subtree of this group is searched
                        // before the next group's id is compared.
                        var result = dataGroup.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                // WorkflowLogic is a single child rather than a list, so it gets the same
                // test-then-descend pair without a loop.
                if (carbonObject.WorkflowLogic != null)
                {
                    if (carbonObject.WorkflowLogic.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.WorkflowLogic.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                // Searched only after every data group and the workflow logic came back empty. If
                // one of those held the same id, their match wins.
                if (carbonObject.GlobalValidationLogic != null)
                {
                    if (carbonObject.GlobalValidationLogic.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.GlobalValidationLogic.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                // Presentations come last, so a presentation holding an id that also appears in an
                // earlier part of the model is never the one reported.
                if (carbonObject.Presentations != null)
                {
                    foreach (var presentation in carbonObject.Presentations)
                    {
                        if (presentation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presentation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                // Reached only when no part of the model holds the id; GetParent then returns
                // null.
                return null;
            }

            /// <summary>
            /// A data group's only searched children are its data items. A hit on an item returns
            /// the group; a hit deeper down comes back from that item's own overload.
            /// </summary>
            public CarbonObject Visit(DataGroup carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.DataItems != null)
                {
                    foreach (var dataItem in carbonObject.DataItems)
                    {
                        if (dataItem.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = dataItem.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Looks only at FreeStringValidations. A validation in that list is reported with this
            /// data item as its parent.
            /// </summary>
            public CarbonObject Visit(FreeStringDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.FreeStringValidations != null)
                {
                    foreach (var validation in carbonObject.FreeStringValidations)
                    {
                        if (validation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = validation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Has no children to search, so an ImageDataItem is never returned as a parent. The
            /// null tells the calling loop to move on to the next sibling.
            /// </summary>
            public CarbonObject Visit(ImageDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Handled as a leaf: the walk reaching a GlobalRegularExpressionValidation ends that
            /// branch with null.
            /// </summary>
            public CarbonObject Visit(GlobalRegularExpressionValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// An EndStep holds nothing the finder looks at. A matching EndStep is reported by
            /// whatever holds it in its list, never by this overload.
            /// </summary>
            public CarbonObject Visit(EndStep carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Searches RegexAssignments. The RegexAssignment overload has no children, so the
            /// search below a data capture step ends one level down.
            /// </summary>
            public CarbonObject Visit(DataCaptureStep carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.RegexAssignments != null)
                {
                    foreach (var regex in carbonObject.RegexAssignments)
                    {
                        if (regex.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }

                        var result = regex.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Steps are searched before workflows. If a step's subtree and a workflow's subtree
            /// both held the id, the step side would win because its loop returns first.
            /// </summary>
            public CarbonObject Visit(WorkflowLogic carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.Steps != null)
                {
                    foreach (var step in carbonObject.Steps)
                    {
                        // A step that matches directly has the workflow logic as its parent, even
                        // when the step is a DecisionStep or DataCaptureStep with children of its
                        // own.
                        if (step.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = step.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                // Only reached when no step, nor anything under one, carried the id.
                if (carbonObject.Workflows != null)
                {
                    foreach (var workflow in carbonObject.Workflows)
                    {
                        if (workflow.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = workflow.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Walks GlobalValidations in list order. A validation with a ValidationPrerequisite or
            /// other nested parts is entered through its own overload.
            /// </summary>
            public CarbonObject Visit(GlobalValidationLogic carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.GlobalValidations != null)
                {
                    foreach (var validation in carbonObject.GlobalValidations)
                    {
                        if (validation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }

                        var result = validation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Initiation parameters come first and have no children of their own. Output
            /// parameters follow, and each may hold a value provider, so a provider inside an
            /// output parameter has the parameter as its parent, not the workflow.
            /// </summary>
            public CarbonObject Visit(Workflow carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.WorkflowInitiationParameters != null)
                {
                    foreach (var param in carbonObject.WorkflowInitiationParameters)
                    {
                        if (param.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }

                        var result = param.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.WorkflowOutputParameters != null)
                {
                    foreach (var param in carbonObject.WorkflowOutputParameters)
                    {
                        if (param.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }

                        var result = param.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Searches condition groups, which in turn search their conditions. A condition's
            /// parent is therefore its group, and the group's parent is this step.
            /// </summary>
            public CarbonObject Visit(DecisionStep carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ConditionGroups != null)
                {
                    foreach (var cond in carbonObject.ConditionGroups)
                    {
                        if (cond.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = cond.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Four lists are searched in this order: step presentations, workflow upload
            /// presentations, web service call step presentations, then workflow presentations. A
            /// match in an earlier list ends the search before later lists are looked at.
            /// </summary>
            public CarbonObject Visit(Presentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }
                if (carbonObject.StepPresentations != null)
                {
                    foreach (var presentation in carbonObject.StepPresentations)
                    {
                        if (presentation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presentation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                // Upload presentations can hold a display text value provider, so a provider found
                // under one is reported with the upload presentation as parent.
                if (carbonObject.WorkflowUploadPresentations != null)
                {
                    foreach (var presentation in carbonObject.WorkflowUploadPresentations)
                    {
                        if (presentation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presentation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.WebServiceCallStepPresentations != null)
                {
                    foreach (var presentation in carbonObject.WebServiceCallStepPresentations)
                    {
                        if (presentation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presentation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                // The WorkflowPresentation overload has no children, so this loop only ever
                // matches on the entries' own ids.
                if (carbonObject.WorkflowPresentations != null)
                {
                    foreach (var presentation in carbonObject.WorkflowPresentations)
                    {
                        if (presentation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presentation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Walks PresentationItems. An item that holds a value provider, such as a detail text
            /// or barcode display, is searched through its own overload, so that item, not the step
            /// presentation, is the provider's parent.
            /// </summary>
            public CarbonObject Visit(StepPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.PresentationItems != null)
                {
                    foreach (var presItem in carbonObject.PresentationItems)
                    {
                        if (presItem.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presItem.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Handled as a leaf; a FreeStringDataItemPresentation is never returned as a parent.
            /// </summary>
            public CarbonObject Visit(FreeStringDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ImageDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Caption text is treated as having no parts of its own to search.
            /// </summary>
            public CarbonObject Visit(CaptionText carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// This reference to a global validation is a leaf here. The global validation it
            /// refers to is not followed, so the search never jumps from the data item's side into
            /// the global validation logic.
            /// </summary>
            public CarbonObject Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Walks Conditions. Among the overloads for types named ...Condition, only
            /// ComparisonCondition looks further down, at its left and right value providers.
            /// </summary>
            public CarbonObject Visit(ConditionGroup carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.Conditions != null)
                {
                    foreach (var cond in carbonObject.Conditions)
                    {
                        if (cond.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = cond.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// A leaf, like the other simple conditions below, so the walk under a condition group
            /// usually stops at the condition itself.
            /// </summary>
            public CarbonObject Visit(IsActiveWorkflowCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(HasValueCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(GlobalRequiredValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Searches BooleanValidations. A validation in that list reports this data item as its
            /// parent.
            /// </summary>
            public CarbonObject Visit(BooleanDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.BooleanValidations != null)
                {
                    foreach (var validation in carbonObject.BooleanValidations)
                    {
                        if (validation.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }

                        var result = validation.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// No children; ends the branch under a step presentation's items.
            /// </summary>
            public CarbonObject Visit(BooleanDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Treated as a leaf, so nothing inside a vehicle license disk data item is searched.
            /// </summary>
            public CarbonObject Visit(VehicleLicenseDiskDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Choices are searched before ChoiceValidations. The Choice overload is a leaf, so a
            /// choice found in this list has this data item as its parent.
            /// </summary>
            public CarbonObject Visit(ChoiceDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.Choices != null)
                {
                    foreach (var ch in carbonObject.Choices)
                    {
                        if (ch.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = ch.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.ChoiceValidations != null)
                {
                    foreach (var val in carbonObject.ChoiceValidations)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            public CarbonObject Visit(ChoiceDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A Choice holds nothing searched here. It can still be reported as a child, for
            /// example through this data item's Choices list or a validation's RequiredValue.
            /// </summary>
            public CarbonObject Visit(Choice carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(IsSetCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Searches StockIdValidations in list order and returns this item on a direct hit.
            /// </summary>
            public CarbonObject Visit(StockIdDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.StockIdValidations != null)
                {
                    foreach (var val in carbonObject.StockIdValidations)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            public CarbonObject Visit(StockIdDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// DisplayTextValueProvider is a single optional child. When it is null, the upload
            /// presentation has nothing to search and returns null.
            /// </summary>
            public CarbonObject Visit(WorkflowUploadPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.DisplayTextValueProvider != null)
                {
                    if (carbonObject.DisplayTextValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.DisplayTextValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Return values are searched first, then input parameters, then the URI value
            /// provider. Example: a value provider inside an input parameter is found by
            /// Visit(InputParameter) and reported with that parameter as its parent, not this step.
            /// </summary>
            public CarbonObject Visit(WebServiceCallStep carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ReturnValues != null)
                {
                    foreach (var val in carbonObject.ReturnValues)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.InputParameters != null)
                {
                    foreach (var val in carbonObject.InputParameters)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.UriValueProvider != null)
                {
                    if (carbonObject.UriValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    // The URI provider may be a composite provider, so descending here can go
                    // several levels deep before an answer comes back.
                    var result = carbonObject.UriValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Value providers can nest: a concatenation may hold another concatenation. The
            /// recursion follows that nesting, and the innermost owner of the matching provider's
            /// list is reported as its parent.
            /// </summary>
            public CarbonObject Visit(ConcatenatedTextValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProviders != null)
                {
                    foreach (var val in carbonObject.ValueProviders)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Constant providers are leaves, so a concatenation or formatted provider is the
            /// deepest parent a constant can get through these lists.
            /// </summary>
            public CarbonObject Visit(ConstantTextValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A data item value provider is not followed to the data item it names; the walk here
            /// stays inside the tree's ownership links.
            /// </summary>
            public CarbonObject Visit(DataItemValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(RegularExpressionDataItemValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Same walk as the concatenated provider, over its own ValueProviders list.
            /// </summary>
            public CarbonObject Visit(FormattedTextValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProviders != null)
                {
                    foreach (var val in carbonObject.ValueProviders)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Return values are leaves. Under a web service call step, the step itself is the
            /// deepest parent one can have.
            /// </summary>
            public CarbonObject Visit(FreeStringReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A ListDataItem is treated as having no searchable children.
            /// </summary>
            public CarbonObject Visit(ListDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ListReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A leaf, like ListDataItem; nothing below a selection data item is searched.
            /// </summary>
            public CarbonObject Visit(SelectionDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(SelectionDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ListDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(BooleanReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Walks PresentationItems the same way a step presentation does. An item matched here
            /// reports this web service call step presentation as its parent.
            /// </summary>
            public CarbonObject Visit(WebServiceCallStepPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.PresentationItems != null)
                {
                    foreach (var presItem in carbonObject.PresentationItems)
                    {
                        if (presItem.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = presItem.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// The value provider is a single optional child. On a direct hit the input parameter
            /// is the parent; otherwise the search continues inside the provider.
            /// </summary>
            public CarbonObject Visit(InputParameter carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }

                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// The detail text's value provider is searched like an input parameter's, so a
            /// provider under a detail text has the detail text as parent.
            /// </summary>
            public CarbonObject Visit(DetailTextPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            public CarbonObject Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// RequiredValue is the one child searched. A matching value there reports this
            /// validation as its parent.
            /// </summary>
            public CarbonObject Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.RequiredValue != null)
                {
                    if (carbonObject.RequiredValue.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.RequiredValue.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Treated as a leaf, like the other global validations without nested values.
            /// </summary>
            public CarbonObject Visit(GlobalXorRequiredValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// No children, so a DataItemHasValueProvider is never returned as a parent.
            /// </summary>
            public CarbonObject Visit(DataItemHasValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(DataItemHasValuePresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }
                return null;
            }

            public CarbonObject Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ChoiceHasSpecificValueCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ClaimValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// The true branch is searched before the false one. Example: constant C sits in true
            /// reference R inside conditional P. Visit(P) sees R's id differ and descends. Visit(R)
            /// finds C as its ValueProvider and returns R. So C's parent is R, and R's parent is P.
            /// </summary>
            public CarbonObject Visit(ConditionalValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.TrueValueProviderReference != null)
                {
                    if (carbonObject.TrueValueProviderReference.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.TrueValueProviderReference.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                if (carbonObject.FalseValueProviderReference != null)
                {
                    if (carbonObject.FalseValueProviderReference.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.FalseValueProviderReference.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Wraps one value provider. The wrapper, not the conditional above it, is reported as
            /// the parent of that provider.
            /// </summary>
            public CarbonObject Visit(ConditionalTrueValueProviderReference carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Mirror of the true-branch reference; searched only after the true branch came back
            /// null.
            /// </summary>
            public CarbonObject Visit(ConditionalFalseValueProviderReference carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// DataItemValueProviders are searched before DataViewItemNames. SodiumDataViewItemName
            /// is a leaf, so the name list contributes only direct hits.
            /// </summary>
            public CarbonObject Visit(SodiumWorkflowRequestValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.DataItemValueProviders != null)
                {
                    foreach (var val in carbonObject.DataItemValueProviders)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                if (carbonObject.DataViewItemNames != null)
                {
                    foreach (var val in carbonObject.DataViewItemNames)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Wraps one provider under a name. A provider found here has the named wrapper as
            /// parent, so a request provider's data item providers sit two levels above their inner
            /// providers.
            /// </summary>
            public CarbonObject Visit(NamedValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Leaf; ends the search for each entry in a request provider's DataViewItemNames.
            /// </summary>
            public CarbonObject Visit(SodiumDataViewItemName carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(DataItemValuePresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Treated as a leaf. Entries in a presentation's WorkflowPresentations list only ever
            /// match on their own ids.
            /// </summary>
            public CarbonObject Visit(WorkflowPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(SelectionReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ChoiceReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A cache instruction is treated as having no children.
            /// </summary>
            public CarbonObject Visit(CacheInstruction carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Initiation parameters are leaves, unlike output parameters, which hold a value
            /// provider.
            /// </summary>
            public CarbonObject Visit(WorkflowInitiationParameter carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Searches its single value provider. The output parameter is reported as the
            /// provider's parent, and the workflow as the parameter's parent.
            /// </summary>
            public CarbonObject Visit(WorkflowOutputParameter carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ValueProvider != null)
                {
                    if (carbonObject.ValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.ValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            public CarbonObject Visit(WorkflowInitiationParameterValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(GuidDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(GuidReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Numeric constant providers are leaves like the text constant.
            /// </summary>
            public CarbonObject Visit(ConstantIntegerValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ConstantByteValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ConstantDoubleValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Walks ConditionGroups the same way DecisionStep does, so a group under a
            /// prerequisite reports the prerequisite as its parent.
            /// </summary>
            public CarbonObject Visit(ValidationPrerequisite carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.ConditionGroups != null)
                {
                    foreach (var cond in carbonObject.ConditionGroups)
                    {
                        if (cond.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = cond.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// No nested parts searched; ends the branch with null.
            /// </summary>
            public CarbonObject Visit(GlobalStockIdTenantValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(DataItemHasSpecificValueCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Vehicle damage data items and their presentations and return values are all leaves
            /// in this finder.
            /// </summary>
            public CarbonObject Visit(VehicleDamageDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(VehicleDamageDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(VehicleDamageReturnValue carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(ImageDataItemSignaturePresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// A TernaryDataItem has no searched children, so it is never returned as a parent.
            /// </summary>
            public CarbonObject Visit(TernaryDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(TernaryDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// DynamicUriValueProvider is the one child searched. An icon with no dynamic URI
            /// provider has nothing below it to search.
            /// </summary>
            public CarbonObject Visit(IconPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.DynamicUriValueProvider != null)
                {
                    if (carbonObject.DynamicUriValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.DynamicUriValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Searches VehicleIdentificationValidations and reports this item as parent on a
            /// direct hit.
            /// </summary>
            public CarbonObject Visit(VehicleIdentificationDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.VehicleIdentificationValidations != null)
                {
                    foreach (var val in carbonObject.VehicleIdentificationValidations)
                    {
                        if (val.DomainInstanceId == _domainInstanceId)
                        {
                            return carbonObject;
                        }
                        var result = val.Accept(this);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

                return null;
            }

            public CarbonObject Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(VehicleIdentificationDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// This provider is a leaf; anything it refers to is not searched from here.
            /// </summary>
            public CarbonObject Visit(VehicleIdentificationValueProvider carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// Stock take data items and their presentations are leaves.
            /// </summary>
            public CarbonObject Visit(StockTakeDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(StockTakeDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// The left provider is searched before the right. If both subtrees held the id, the
            /// left side's answer is returned and the right is never entered.
            /// </summary>
            public CarbonObject Visit(ComparisonCondition carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.LeftValueProvider != null)
                {
                    if (carbonObject.LeftValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.LeftValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                if (carbonObject.RightValueProvider != null)
                {
                    if (carbonObject.RightValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.RightValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Date-time data items and their presentations hold nothing searched here.
            /// </summary>
            public CarbonObject Visit(DateTimeDataItem carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(DateTimeDataItemPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            public CarbonObject Visit(SeparatorPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// DataValueProvider is the only child searched. A barcode display without one returns
            /// null at once.
            /// </summary>
            public CarbonObject Visit(BarcodeDisplayPresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                if (carbonObject.DataValueProvider != null)
                {
                    if (carbonObject.DataValueProvider.DomainInstanceId == _domainInstanceId)
                    {
                        return carbonObject;
                    }
                    var result = carbonObject.DataValueProvider.Accept(this);
                    if (result != null)
                    {
                        return result;
                    }
                }

                return null;
            }

            /// <summary>
            /// Unlike the display form, barcode capture has no provider to search and is treated as
            /// a leaf.
            /// </summary>
            public CarbonObject Visit(BarcodeCapturePresentation carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }

            /// <summary>
            /// RegexAssignment is a leaf. A DataCaptureStep's regex assignments are therefore
            /// matched only on their own ids, with the step as their parent.
            /// </summary>
            public CarbonObject Visit(RegexAssignment carbonObject)
            {
                if (carbonObject == null)
                {
                    throw new ArgumentNullException("carbonObject");
                }

                return null;
            }
        }

        #endregion
    }
}
