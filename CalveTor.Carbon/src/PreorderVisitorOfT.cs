/*
 * Walks a CarbonModel tree in pre-order and flattens what each node's handler produces into one
 * lazy sequence of T. For every node type a public Visit overload first yields all results of the
 * matching abstract Handle method. It then passes this same visitor to the Accept of each non-null
 * child it knows about and re-yields that sequence, so a node's results always come before those
 * of its children. Subclasses supply only the Handle methods, while the choice and order of walked
 * members is fixed here. Every Visit is an iterator, so nothing runs, not even the null check,
 * until the returned sequence is enumerated, and each new enumeration repeats the whole walk and
 * calls the handlers again.
 */
using System;
using System.Collections.Generic;

// ReSharper disable PossibleNullReferenceException

namespace CalveTor.Carbon
{
    /// <summary>
    /// Implements ICarbonVisitor with IEnumerable&lt;T&gt; as the result type, so each Visit
    /// returns a sequence of zero or more results rather than one value. The Visit overloads are
    /// public and not virtual, so a subclass cannot reorder the walk or prune a subtree; it shapes
    /// only what each Handle method yields. The class holds no fields, so any state shared across
    /// nodes, such as counters or collected names, lives in the subclass and carries over between
    /// walks unless the subclass resets it.
    /// </summary>
    public abstract class PreorderVisitor<T> : ICarbonVisitor<IEnumerable<T>>
    {
        /// <summary>
        /// Each Handle method gets the node its Visit overload was called with, already checked for
        /// null, and its sequence is read to the end before any child of that node is walked,
        /// unless the consumer stops first. Return an empty sequence to contribute nothing, and
        /// yield several items to contribute several. Returning null makes the foreach in the
        /// calling Visit throw NullReferenceException at the moment enumeration reaches that node.
        /// </summary>
        protected abstract IEnumerable<T> HandleCarbonModel(CarbonModel carbonObject);
        /// <summary>
        /// Its results are yielded before any item from the group's DataItems list, so a handler
        /// that yields a group heading has it appear ahead of that group's items.
        /// </summary>
        protected abstract IEnumerable<T> HandleDataGroup(DataGroup carbonObject);
        protected abstract IEnumerable<T> HandleFreeStringDataItem(FreeStringDataItem carbonObject);
        protected abstract IEnumerable<T> HandleImageDataItem(ImageDataItem carbonObject);
        protected abstract IEnumerable<T> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject);
        protected abstract IEnumerable<T> HandleEndStep(EndStep carbonObject);
        /// <summary>
        /// Runs before the step's RegexAssignments are walked, so an entry this handler yields for
        /// the step precedes the entries for its assignments.
        /// </summary>
        protected abstract IEnumerable<T> HandleDataCaptureStep(DataCaptureStep carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowLogic(WorkflowLogic carbonObject);
        protected abstract IEnumerable<T> HandleGlobalValidationLogic(GlobalValidationLogic carbonObject);
        /// <summary>
        /// Called once per workflow, before that workflow's initiation parameters and output
        /// parameters are walked.
        /// </summary>
        protected abstract IEnumerable<T> HandleWorkflow(Workflow carbonObject);
        protected abstract IEnumerable<T> HandleDecisionStep(DecisionStep carbonObject);
        protected abstract IEnumerable<T> HandlePresentation(Presentation carbonObject);
        protected abstract IEnumerable<T> HandleStepPresentation(StepPresentation carbonObject);
        protected abstract IEnumerable<T> HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleCaptionText(CaptionText carbonObject);
        protected abstract IEnumerable<T> HandleFreeStringDataItemReferenceGlobalStringValidation(
            FreeStringDataItemReferenceGlobalStringValidation carbonObject);
        /// <summary>
        /// Runs before the group's Conditions, and the same group node can be reached from both
        /// decision steps and validation prerequisites, so this handler cannot tell its parent from
        /// the shown calls alone.
        /// </summary>
        protected abstract IEnumerable<T> HandleConditionGroup(ConditionGroup carbonObject);
        protected abstract IEnumerable<T> HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject);
        protected abstract IEnumerable<T> HandleHasValueCondition(HasValueCondition carbonObject);
        protected abstract IEnumerable<T> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject);
        protected abstract IEnumerable<T> HandleGenericValidationReferenceGlobalGenericValidation(
            GenericValidationReferenceGlobalGenericValidation carbonObject);
        protected abstract IEnumerable<T> HandleBooleanDataItem(BooleanDataItem carbonObject);
        protected abstract IEnumerable<T> HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject);
        protected abstract IEnumerable<T> HandleVehicleLicenseDiskDataItemPresentation(
            VehicleLicenseDiskDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleChoiceDataItem(ChoiceDataItem carbonObject);
        protected abstract IEnumerable<T> HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleChoice(Choice carbonObject);
        protected abstract IEnumerable<T> HandleIsSetCondition(IsSetCondition carbonObject);
        protected abstract IEnumerable<T> HandleStockIdDataItem(StockIdDataItem carbonObject);
        protected abstract IEnumerable<T> HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject);
        protected abstract IEnumerable<T> HandleWebServiceCallStep(WebServiceCallStep carbonObject);
        protected abstract IEnumerable<T> HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleDataItemValueProvider(DataItemValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleFreeStringReturnValue(FreeStringReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleListDataItem(ListDataItem carbonObject);
        protected abstract IEnumerable<T> HandleListReturnValue(ListReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleSelectionDataItem(SelectionDataItem carbonObject);
        protected abstract IEnumerable<T> HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleListDataItemPresentation(ListDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleBooleanReturnValue(BooleanReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject);
        /// <summary>
        /// An input parameter's handler output precedes that of its ValueProvider, which is walked
        /// next when it is not null.
        /// </summary>
        protected abstract IEnumerable<T> HandleInputParameter(InputParameter carbonObject);
        protected abstract IEnumerable<T> HandleDetailTextPresentation(DetailTextPresentation carbonObject);
        protected abstract IEnumerable<T> HandleGlobalHasSpecificFreeStringValueValidation(
            GlobalHasSpecificFreeStringValueValidation carbonObject);
        protected abstract IEnumerable<T> HandleGlobalHasSpecificBooleanValueValidation(
            GlobalHasSpecificBooleanValueValidation carbonObject);
        protected abstract IEnumerable<T> HandleGlobalHasSpecificChoiceValueValidation(
            GlobalHasSpecificChoiceValueValidation carbonObject);
        protected abstract IEnumerable<T> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject);
        protected abstract IEnumerable<T> HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject);
        protected abstract IEnumerable<T> HandleBooleanDataItemReferenceGlobalBooleanValidation(
            BooleanDataItemReferenceGlobalBooleanValidation carbonObject);
        protected abstract IEnumerable<T> HandleChoiceDataItemReferenceGlobalChoiceValidation(
            ChoiceDataItemReferenceGlobalChoiceValidation carbonObject);
        protected abstract IEnumerable<T> HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject);
        protected abstract IEnumerable<T> HandleClaimValueProvider(ClaimValueProvider carbonObject);
        /// <summary>
        /// Runs before the true reference and the false reference are walked, and both references
        /// are walked whenever they are set, so this handler sees the node once whichever branch
        /// would apply at run time.
        /// </summary>
        protected abstract IEnumerable<T> HandleConditionalValueProvider(ConditionalValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleConditionalTrueValueProviderReference(
            ConditionalTrueValueProviderReference carbonObject);
        protected abstract IEnumerable<T> HandleConditionalFalseValueProviderReference(
            ConditionalFalseValueProviderReference carbonObject);
        protected abstract IEnumerable<T> HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleNamedValueProvider(NamedValueProvider carbonObject);

        protected abstract IEnumerable<T> HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject);
        protected abstract IEnumerable<T> HandleDataItemValuePresentation(DataItemValuePresentation carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowPresentation(WorkflowPresentation carbonObject);
        protected abstract IEnumerable<T> HandleSelectionReturnValue(SelectionReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleChoiceReturnValue(ChoiceReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleCacheInstruction(CacheInstruction carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject);
        protected abstract IEnumerable<T> HandleWorkflowInitiationParameterValueProvider(
            WorkflowInitiationParameterValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleGuidDataItem(GuidDataItem carbonObject);
        protected abstract IEnumerable<T> HandleGuidReturnValue(GuidReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject);

        /// <summary>
        /// Its results precede those of the prerequisite's ConditionGroups, mirroring the order
        /// used for DecisionStep.
        /// </summary>
        protected abstract IEnumerable<T> HandleValidationPrerequisite(ValidationPrerequisite carbonObject);
        protected abstract IEnumerable<T> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject);
        protected abstract IEnumerable<T> HandleStockIdDataItemReferenceGlobalStockIdValidation(
            StockIdDataItemReferenceGlobalStockIdValidation carbonObject);
        protected abstract IEnumerable<T> HandleDataItemHasSpecificValueCondition(
            DataItemHasSpecificValueCondition carbonObject);
        protected abstract IEnumerable<T> HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject);
        protected abstract IEnumerable<T> HandleVehicleDamageDataItemPresentation(
            VehicleDamageDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject);
        protected abstract IEnumerable<T> HandleImageDataItemSignaturePresentation(
            ImageDataItemSignaturePresentation carbonObject);
        protected abstract IEnumerable<T> HandleTernaryDataItem(TernaryDataItem carbonObject);
        protected abstract IEnumerable<T> HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleIconPresentation(IconPresentation carbonObject);
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject);
        protected abstract IEnumerable<T> HandleGlobalVehicleIdentificationCompleteValidation(
            GlobalVehicleIdentificationCompleteValidation carbonObject);
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItemPresentation(
            VehicleIdentificationDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleVehicleIdentificationValueProvider(
            VehicleIdentificationValueProvider carbonObject);
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(
            VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject);
        protected abstract IEnumerable<T> HandleStockTakeDataItem(StockTakeDataItem carbonObject);
        protected abstract IEnumerable<T> HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject);
        /// <summary>
        /// Called before the comparison's left and right value providers, so a handler that yields
        /// an operator entry has it appear before both operand entries.
        /// </summary>
        protected abstract IEnumerable<T> HandleComparisonCondition(ComparisonCondition carbonObject);
        protected abstract IEnumerable<T> HandleDateTimeDataItem(DateTimeDataItem carbonObject);
        protected abstract IEnumerable<T> HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject);
        protected abstract IEnumerable<T> HandleSeparatorPresentation(SeparatorPresentation carbonObject);
        protected abstract IEnumerable<T> HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject);
        protected abstract IEnumerable<T> HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject);
        /// <summary>
        /// A regex assignment is walked without children here, so this handler is its only source
        /// of results.
        /// </summary>
        protected abstract IEnumerable<T> HandleRegexAssignment(RegexAssignment carbonObject);

        /// <summary>
        /// Entry point for a whole model. Output comes in a fixed order: the model's handler
        /// results, then each DataGroup in list order, then WorkflowLogic, then
        /// GlobalValidationLogic, then each Presentation. Example: groups g1 and g2, a
        /// WorkflowLogic, no GlobalValidationLogic and an empty Presentations list yield
        /// HandleCarbonModel's items, g1's sequence, g2's sequence and the logic's sequence; the
        /// missing and empty parts add nothing.
        /// </summary>
        public IEnumerable<T> Visit(CarbonModel carbonObject)
        {
            // Because this body contains yield return, it runs lazily: Visit(null) returns a
            // sequence without error, and ArgumentNullException is thrown only on the first
            // MoveNext, for example inside the caller's foreach or a ToList call, which may be far
            // from the call site.
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The model's own results go out first, which is what makes the walk pre-order; a
            // consumer that takes only the first item never causes any child to be visited.
            foreach (var result in HandleCarbonModel(carbonObject))
            {
                yield return result;
            }

            // A null DataGroups collection is treated as empty rather than as an error. The same
            // rule, null means nothing to walk, is applied to every child collection and every
            // single child in this class.
            if (carbonObject.DataGroups != null)
            {
                foreach (var dataGroup in carbonObject.DataGroups)
                {
                    // Each group gets this same visitor through its Accept, and the sequence
                    // returned is re-yielded item by item, so one group's whole subtree is
                    // finished before the next group starts.
                    foreach (var result in dataGroup.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            // WorkflowLogic is a single child walked only after all data groups, and its whole
            // sequence is spliced in at this point.
            if (carbonObject.WorkflowLogic != null)
            {
                foreach (var result in carbonObject.WorkflowLogic.Accept(this))
                {
                    yield return result;
                }
            }

            // Global validation logic follows the workflow logic, so every result from the
            // workflow logic's subtree precedes every result from the validation subtree.
            if (carbonObject.GlobalValidationLogic != null)
            {
                foreach (var result in carbonObject.GlobalValidationLogic.Accept(this))
                {
                    yield return result;
                }
            }

            // Presentations come last, so a single pass that records data items and steps as they
            // appear has already seen all of them by the time presentation results arrive.
            if (carbonObject.Presentations != null)
            {
                foreach (var presentation in carbonObject.Presentations)
                {
                    foreach (var result in presentation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the group's handler results, then each data item's sequence in the order the
        /// DataItems collection enumerates them; reordering that collection reorders the output.
        /// </summary>
        public IEnumerable<T> Visit(DataGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataGroup(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.DataItems != null)
            {
                foreach (var dataItem in carbonObject.DataItems)
                {
                    // Items are walked through Accept rather than a Visit call on a fixed type, so
                    // the list can hold several kinds of data item and each still reaches this
                    // visitor.
                    foreach (var result in dataItem.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// After the item's own results come its FreeStringValidations in list order, so each
        /// validation's output sits between the item that owns it and the next item in the group.
        /// </summary>
        public IEnumerable<T> Visit(FreeStringDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleFreeStringDataItem(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.FreeStringValidations != null)
            {
                foreach (var freeStringValidation in carbonObject.FreeStringValidations)
                {
                    foreach (var result in freeStringValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Only HandleImageDataItem contributes here; no member of the image item is passed to
        /// Accept, so anything nested inside it must be produced by the handler itself.
        /// </summary>
        public IEnumerable<T> Visit(ImageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleImageDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Yields only the handler's results. The single foreach still sits inside an iterator,
        /// which keeps both the null check and the handler call deferred until enumeration, the
        /// same as in every other overload.
        /// </summary>
        public IEnumerable<T> Visit(GlobalRegularExpressionValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalRegularExpressionValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// No member of an end step is walked, so the handler alone decides whether the step shows
        /// up; an empty handler sequence leaves no trace of it in the output.
        /// </summary>
        public IEnumerable<T> Visit(EndStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleEndStep(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// The step's results come first, then every RegexAssignment in list order; a null
        /// RegexAssignments collection yields only the step's own results.
        /// </summary>
        public IEnumerable<T> Visit(DataCaptureStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataCaptureStep(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.RegexAssignments != null)
            {
                foreach (var regexAssignment in carbonObject.RegexAssignments)
                {
                    foreach (var result in regexAssignment.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Steps are walked before Workflows, each list in order. Example: two steps and one
        /// workflow yield HandleWorkflowLogic's items, step one's sequence, step two's sequence,
        /// then the workflow's sequence.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowLogic(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.Steps != null)
            {
                // Each step is handed to Accept, so data capture, decision, end and web service
                // call steps can share this one list and still be walked by the same visitor.
                foreach (var step in carbonObject.Steps)
                {
                    foreach (var result in step.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            if (carbonObject.Workflows != null)
            {
                foreach (var workflow in carbonObject.Workflows)
                {
                    foreach (var result in workflow.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the validation logic's handler results, then each entry of GlobalValidations in
        /// list order; a null list adds nothing.
        /// </summary>
        public IEnumerable<T> Visit(GlobalValidationLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalValidationLogic(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.GlobalValidations != null)
            {
                foreach (var globalValidation in carbonObject.GlobalValidations)
                {
                    foreach (var result in globalValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Initiation parameters are walked before output parameters. Of the two, only output
        /// parameters have a ValueProvider walked beneath them, as Visit(WorkflowOutputParameter)
        /// shows, so initiation parameters contribute only their handler's items.
        /// </summary>
        public IEnumerable<T> Visit(Workflow carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflow(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.WorkflowInitiationParameters != null)
            {
                foreach (var workflowInitiationParameter in carbonObject.WorkflowInitiationParameters)
                {
                    foreach (var result in workflowInitiationParameter.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            if (carbonObject.WorkflowOutputParameters != null)
            {
                foreach (var workflowOutputParameter in carbonObject.WorkflowOutputParameters)
                {
                    foreach (var result in workflowOutputParameter.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// After the step's own results, each condition group and, through Visit(ConditionGroup),
        /// its conditions follow in list order, giving output such as step, group one, its
        /// conditions, group two, its conditions.
        /// </summary>
        public IEnumerable<T> Visit(DecisionStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDecisionStep(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ConditionGroups != null)
            {
                foreach (var conditionGroup in carbonObject.ConditionGroups)
                {
                    foreach (var result in conditionGroup.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Walks four child lists in fixed order: StepPresentations, WorkflowUploadPresentations,
        /// WebServiceCallStepPresentations, then WorkflowPresentations. Each list is skipped when
        /// null, and an exception from any child stops the walk after the items already yielded.
        /// </summary>
        public IEnumerable<T> Visit(Presentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandlePresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.StepPresentations != null)
            {
                foreach (var stepPresentation in carbonObject.StepPresentations)
                {
                    foreach (var result in stepPresentation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            // Upload presentations follow all step presentations, so their
            // DisplayTextValueProvider results appear after every step presentation's items.
            if (carbonObject.WorkflowUploadPresentations != null)
            {
                foreach (var workflowUploadPresentation in carbonObject.WorkflowUploadPresentations)
                {
                    foreach (var result in workflowUploadPresentation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            if (carbonObject.WebServiceCallStepPresentations != null)
            {
                foreach (var webServiceCallStepPresentation in carbonObject.WebServiceCallStepPresentations)
                {
                    foreach (var result in webServiceCallStepPresentation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            // Workflow presentations are walked last and, by Visit(WorkflowPresentation), have no
            // children, so this list adds exactly what their handlers yield.
            if (carbonObject.WorkflowPresentations != null)
            {
                foreach (var workflowPresentation in carbonObject.WorkflowPresentations)
                {
                    foreach (var result in workflowPresentation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the step presentation's handler results, then each of its PresentationItems in
        /// list order through Accept, so mixed item kinds share one list.
        /// </summary>
        public IEnumerable<T> Visit(StepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStepPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.PresentationItems != null)
            {
                foreach (var presentationItem in carbonObject.PresentationItems)
                {
                    foreach (var result in presentationItem.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// A free string item presentation has no walked children; the handler is called only when
        /// enumeration reaches it, so a consumer that stops earlier never triggers it.
        /// </summary>
        public IEnumerable<T> Visit(FreeStringDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleFreeStringDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf in this walk; if HandleImageDataItemPresentation throws, the exception surfaces
        /// mid-enumeration, after the results of all earlier nodes have already been handed to the
        /// consumer.
        /// </summary>
        public IEnumerable<T> Visit(ImageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleImageDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Yields only HandleCaptionText's items; nothing below a caption text is visited.
        /// </summary>
        public IEnumerable<T> Visit(CaptionText carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleCaptionText(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// No member of this node is walked, so whatever it refers to is not visited from here; it
        /// is visited only if it also sits somewhere in the tree this class walks.
        /// </summary>
        public IEnumerable<T> Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Yields the group's results, then each of its Conditions in list order through Accept, so
        /// different condition kinds can share the list.
        /// </summary>
        public IEnumerable<T> Visit(ConditionGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConditionGroup(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.Conditions != null)
            {
                foreach (var condition in carbonObject.Conditions)
                {
                    foreach (var result in condition.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Leaf node; since every enumeration starts the walk again, this handler runs once per
        /// enumeration of the outer sequence, not once per model.
        /// </summary>
        public IEnumerable<T> Visit(IsActiveWorkflowCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleIsActiveWorkflowCondition(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes. Any value the condition depends on is not walked from
        /// here.
        /// </summary>
        public IEnumerable<T> Visit(HasValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleHasValueCondition(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf validation; its handler output lands wherever its parent list places it, with no
        /// extra results of its own children.
        /// </summary>
        public IEnumerable<T> Visit(GlobalRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalRequiredValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Like the other reference nodes, this is walked without children, so the referenced
        /// validation is not reached through it.
        /// </summary>
        public IEnumerable<T> Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGenericValidationReferenceGlobalGenericValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// After the item's own results come its BooleanValidations, walked in list order through
        /// Accept.
        /// </summary>
        public IEnumerable<T> Visit(BooleanDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleBooleanDataItem(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.BooleanValidations != null)
            {
                foreach (var booleanValidation in carbonObject.BooleanValidations)
                {
                    foreach (var result in booleanValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Yields only the presentation's handler results.
        /// </summary>
        public IEnumerable<T> Visit(BooleanDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleBooleanDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this data item; no validations or other members are
        /// walked beneath it.
        /// </summary>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleLicenseDiskDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node; the handler is the only source of its results.
        /// </summary>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleLicenseDiskDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// The choice item's results come first, then every Choice, then every ChoiceValidation.
        /// Example: two choices and one validation yield the item's items, choice one, choice two,
        /// then the validation's sequence.
        /// </summary>
        public IEnumerable<T> Visit(ChoiceDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoiceDataItem(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.Choices != null)
            {
                foreach (var choice in carbonObject.Choices)
                {
                    foreach (var result in choice.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            if (carbonObject.ChoiceValidations != null)
            {
                foreach (var choiceValidation in carbonObject.ChoiceValidations)
                {
                    foreach (var result in choiceValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Only the presentation's handler contributes; the choices are walked under the data item,
        /// not under its presentation.
        /// </summary>
        public IEnumerable<T> Visit(ChoiceDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoiceDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// A single choice has no walked children, so its handler alone represents it in the
        /// output.
        /// </summary>
        public IEnumerable<T> Visit(Choice carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoice(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf condition; an enumerator stopped early through break or First is disposed by the
        /// enclosing foreach loops, so a handler written with try and finally still runs its
        /// finally block.
        /// </summary>
        public IEnumerable<T> Visit(IsSetCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleIsSetCondition(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// After the item's own results come its StockIdValidations in list order; a null list adds
        /// nothing.
        /// </summary>
        public IEnumerable<T> Visit(StockIdDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStockIdDataItem(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.StockIdValidations != null)
            {
                foreach (var stockIdValidation in carbonObject.StockIdValidations)
                {
                    foreach (var result in stockIdValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Yields only HandleStockIdDataItemPresentation's items.
        /// </summary>
        public IEnumerable<T> Visit(StockIdDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStockIdDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// The upload presentation's results come first, then, when set, its
        /// DisplayTextValueProvider's sequence, which may itself recurse through nested value
        /// providers.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowUploadPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowUploadPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.DisplayTextValueProvider != null)
            {
                foreach (var result in carbonObject.DisplayTextValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Walks three children after the step's own results, ReturnValues, then InputParameters,
        /// then UriValueProvider, so the URI provider's results always come last. Example: two
        /// return values, one input and a URI provider yield the step, return one, return two, the
        /// input with its value provider, then the URI provider.
        /// </summary>
        public IEnumerable<T> Visit(WebServiceCallStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWebServiceCallStep(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ReturnValues != null)
            {
                foreach (var returnValue in carbonObject.ReturnValues)
                {
                    foreach (var result in returnValue.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            // Each input parameter brings its own ValueProvider along through
            // Visit(InputParameter), so one input can add several results.
            if (carbonObject.InputParameters != null)
            {
                foreach (var inputParameter in carbonObject.InputParameters)
                {
                    foreach (var result in inputParameter.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            // A single child, not a list; it is skipped when null and otherwise spliced in whole.
            if (carbonObject.UriValueProvider != null)
            {
                foreach (var result in carbonObject.UriValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Yields the provider's results, then each nested provider in list order. The walk keeps
        /// no record of visited nodes, so a provider listed under two parents is passed to Accept
        /// once per parent and handled each time.
        /// </summary>
        public IEnumerable<T> Visit(ConcatenatedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConcatenatedTextValueProvider(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProviders != null)
            {
                foreach (var valueProvider in carbonObject.ValueProviders)
                {
                    foreach (var result in valueProvider.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Leaf provider; the handler is its only source of results.
        /// </summary>
        public IEnumerable<T> Visit(ConstantTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConstantTextValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes; the data item this provider may read is not walked from
        /// here.
        /// </summary>
        public IEnumerable<T> Visit(DataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataItemValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Leaf provider with no walked children.
        /// </summary>
        public IEnumerable<T> Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleRegularExpressionDataItemValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Same shape as the concatenated provider: handler results, then each entry in
        /// ValueProviders in list order.
        /// </summary>
        public IEnumerable<T> Visit(FormattedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleFormattedTextValueProvider(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProviders != null)
            {
                // Each nested provider's whole subtree is finished before the next one starts,
                // which keeps argument order intact for a consumer that rebuilds the format
                // arguments from the stream.
                foreach (var valueProvider in carbonObject.ValueProviders)
                {
                    foreach (var result in valueProvider.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Only the handler contributes for this return value.
        /// </summary>
        public IEnumerable<T> Visit(FreeStringReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleFreeStringReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// A list data item is walked without children here, unlike free string or boolean items,
        /// whose validation lists are walked.
        /// </summary>
        public IEnumerable<T> Visit(ListDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleListDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf return value; its handler output appears among the step's ReturnValues, before any
        /// input parameter.
        /// </summary>
        public IEnumerable<T> Visit(ListReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleListReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this data item.
        /// </summary>
        public IEnumerable<T> Visit(SelectionDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleSelectionDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation; the handler is its only source of results.
        /// </summary>
        public IEnumerable<T> Visit(SelectionDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleSelectionDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Yields only HandleListDataItemPresentation's items.
        /// </summary>
        public IEnumerable<T> Visit(ListDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleListDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf return value node.
        /// </summary>
        public IEnumerable<T> Visit(BooleanReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in HandleBooleanReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Same shape as Visit(StepPresentation): handler results, then each PresentationItem in
        /// list order through Accept.
        /// </summary>
        public IEnumerable<T> Visit(WebServiceCallStepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWebServiceCallStepPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.PresentationItems != null)
            {
                foreach (var presentationItem in carbonObject.PresentationItems)
                {
                    foreach (var result in presentationItem.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter's results come first, then its ValueProvider's sequence when set, so each
        /// parameter's provider output follows it directly.
        /// </summary>
        public IEnumerable<T> Visit(InputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleInputParameter(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Handler results, then the ValueProvider's sequence when it is not null.
        /// </summary>
        public IEnumerable<T> Visit(DetailTextPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDetailTextPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }
         
        /// <summary>
        /// Leaf validation; any expected value it holds is not walked from here.
        /// </summary>
        public IEnumerable<T> Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalHasSpecificFreeStringValueValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalHasSpecificBooleanValueValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// After the validation's own results, RequiredValue is walked when set; it is the one
        /// specific-value validation here with a walked child.
        /// </summary>
        public IEnumerable<T> Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalHasSpecificChoiceValueValidation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.RequiredValue != null)
            {
                foreach (var result in carbonObject.RequiredValue.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Leaf validation; only the handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(GlobalXorRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalXorRequiredValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this provider.
        /// </summary>
        public IEnumerable<T> Visit(DataItemHasValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataItemHasValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(DataItemHasValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataItemHasValuePresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Reference node with no walked children.
        /// </summary>
        public IEnumerable<T> Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Reference node; the referenced validation is not reached through it.
        /// </summary>
        public IEnumerable<T> Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf condition; any choice it compares against is not walked from here.
        /// </summary>
        public IEnumerable<T> Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoiceHasSpecificValueCondition(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this provider.
        /// </summary>
        public IEnumerable<T> Visit(ClaimValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleClaimValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Both branches are walked whenever set, the true reference before the false one; no
        /// condition is evaluated here, so output is the same whatever value the condition would
        /// take at run time.
        /// </summary>
        public IEnumerable<T> Visit(ConditionalValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConditionalValueProvider(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.TrueValueProviderReference != null)
            {
                foreach (var result in carbonObject.TrueValueProviderReference.Accept(this))
                {
                    yield return result;
                }
            }

            if (carbonObject.FalseValueProviderReference != null)
            {
                foreach (var result in carbonObject.FalseValueProviderReference.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Handler results, then the wrapped ValueProvider's sequence when set.
        /// </summary>
        public IEnumerable<T> Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConditionalTrueValueProviderReference(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Mirrors the true reference: handler first, then its ValueProvider when not null.
        /// </summary>
        public IEnumerable<T> Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConditionalFalseValueProviderReference(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Handler results, then every DataItemValueProviders entry, then every DataViewItemNames
        /// entry, each in list order; either list may be null and is then skipped.
        /// </summary>
        public IEnumerable<T> Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleSodiumWorkflowRequestValueProvider(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.DataItemValueProviders != null)
            {
                // Entries of this list are walked through Accept; those that are named value
                // providers bring their own ValueProvider through Visit(NamedValueProvider).
                foreach (var namedValueProvider in carbonObject.DataItemValueProviders)
                {
                    foreach (var result in namedValueProvider.Accept(this))
                    {
                        yield return result;
                    }
                }
            }

            if (carbonObject.DataViewItemNames != null)
            {
                foreach (var sodiumDataViewItemName in carbonObject.DataViewItemNames)
                {
                    foreach (var result in sodiumDataViewItemName.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Handler results, then the wrapped ValueProvider's sequence when set.
        /// </summary>
        public IEnumerable<T> Visit(NamedValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleNamedValueProvider(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Leaf node; only the handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(SodiumDataViewItemName carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleSodiumDataViewItemName(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Only the handler contributes for this presentation.
        /// </summary>
        public IEnumerable<T> Visit(DataItemValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataItemValuePresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation, reached here only as an entry of Presentation.WorkflowPresentations.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf return value node.
        /// </summary>
        public IEnumerable<T> Visit(SelectionReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleSelectionReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this return value.
        /// </summary>
        public IEnumerable<T> Visit(ChoiceReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleChoiceReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf node; only HandleCacheInstruction contributes.
        /// </summary>
        public IEnumerable<T> Visit(CacheInstruction carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleCacheInstruction(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Unlike output parameters, initiation parameters have nothing walked beneath them.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowInitiationParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowInitiationParameter(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Handler results, then the ValueProvider's sequence when it is not null.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowOutputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowOutputParameter(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Leaf provider; the initiation parameter it may name is not walked from here.
        /// </summary>
        public IEnumerable<T> Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleWorkflowInitiationParameterValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        /// <summary>
        /// Only the handler contributes for this data item.
        /// </summary>
        public IEnumerable<T> Visit(GuidDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGuidDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf return value node.
        /// </summary>
        public IEnumerable<T> Visit(GuidReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGuidReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Only the handler contributes for this constant provider.
        /// </summary>
        public IEnumerable<T> Visit(ConstantIntegerValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConstantIntegerValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf constant provider.
        /// </summary>
        public IEnumerable<T> Visit(ConstantByteValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConstantByteValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this constant provider.
        /// </summary>
        public IEnumerable<T> Visit(ConstantDoubleValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleConstantDoubleValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Handler results, then each ConditionGroup in list order, with each group's conditions
        /// following it, the same shape as Visit(DecisionStep).
        /// </summary>
        public IEnumerable<T> Visit(ValidationPrerequisite carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleValidationPrerequisite(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.ConditionGroups != null)
            {
                foreach (var conditionGroup in carbonObject.ConditionGroups)
                {
                    foreach (var result in conditionGroup.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Leaf validation; only the handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(GlobalStockIdTenantValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalStockIdTenantValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Reference node with no walked children.
        /// </summary>
        public IEnumerable<T> Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf condition; the value it compares against is not walked from here.
        /// </summary>
        public IEnumerable<T> Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDataItemHasSpecificValueCondition(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes; no validations are walked under this item.
        /// </summary>
        public IEnumerable<T> Visit(VehicleDamageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleDamageDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleDamageDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this return value.
        /// </summary>
        public IEnumerable<T> Visit(VehicleDamageReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleDamageReturnValue(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleImageDataItemSignaturePresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this data item.
        /// </summary>
        public IEnumerable<T> Visit(TernaryDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleTernaryDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(TernaryDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleTernaryDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Handler results, then the DynamicUriValueProvider's sequence when set; a null provider
        /// leaves only the icon's own results.
        /// </summary>
        public IEnumerable<T> Visit(IconPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleIconPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.DynamicUriValueProvider != null)
            {
                foreach (var result in carbonObject.DynamicUriValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// After the item's own results come its VehicleIdentificationValidations in list order,
        /// walked through Accept.
        /// </summary>
        public IEnumerable<T> Visit(VehicleIdentificationDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleIdentificationDataItem(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.VehicleIdentificationValidations != null)
            {
                foreach (var vehicleIdentificationValidation in carbonObject.VehicleIdentificationValidations)
                {
                    foreach (var result in vehicleIdentificationValidation.Accept(this))
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Leaf validation; only the handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleGlobalVehicleIdentificationCompleteValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this presentation.
        /// </summary>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleIdentificationDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf provider node.
        /// </summary>
        public IEnumerable<T> Visit(VehicleIdentificationValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleVehicleIdentificationValueProvider(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Reference node with no walked children, so the referenced validation is not reached
        /// through it.
        /// </summary>
        public IEnumerable<T> Visit(
            VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (
                var result in HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Only the handler contributes for this data item.
        /// </summary>
        public IEnumerable<T> Visit(StockTakeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStockTakeDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(StockTakeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleStockTakeDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Handler results, then LeftValueProvider, then RightValueProvider, each skipped when
        /// null. Example: a comparison with both sides set yields the condition's items, the left
        /// provider's subtree, then the right's, so operand order is kept in the stream.
        /// </summary>
        public IEnumerable<T> Visit(ComparisonCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleComparisonCondition(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.LeftValueProvider != null)
            {
                foreach (var result in carbonObject.LeftValueProvider.Accept(this))
                {
                    yield return result;
                }
            }

            if (carbonObject.RightValueProvider != null)
            {
                foreach (var result in carbonObject.RightValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Only the handler contributes for this data item.
        /// </summary>
        public IEnumerable<T> Visit(DateTimeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDateTimeDataItem(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf presentation node.
        /// </summary>
        public IEnumerable<T> Visit(DateTimeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleDateTimeDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// A separator has no walked children, so its handler alone decides whether it appears.
        /// </summary>
        public IEnumerable<T> Visit(SeparatorPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleSeparatorPresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Handler results, then the DataValueProvider's sequence when it is not null.
        /// </summary>
        public IEnumerable<T> Visit(BarcodeDisplayPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleBarcodeDisplayPresentation(carbonObject))
            {
                yield return result;
            }

            if (carbonObject.DataValueProvider != null)
            {
                foreach (var result in carbonObject.DataValueProvider.Accept(this))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Unlike the display presentation, the capture presentation has no provider walked, so
        /// only its handler contributes.
        /// </summary>
        public IEnumerable<T> Visit(BarcodeCapturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleBarcodeCapturePresentation(carbonObject))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Leaf reached through DataCaptureStep.RegexAssignments; the handler is its only source of
        /// results.
        /// </summary>
        public IEnumerable<T> Visit(RegexAssignment carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            foreach (var result in HandleRegexAssignment(carbonObject))
            {
                yield return result;
            }
        }
    }
}
