namespace CalveTor.Carbon {

    using System;
    using System.Collections.Generic;

    using CalveTor.Beryllium.ArgumentValidation;

    /// <summary>
    /// Represents an abstract class that utilizes a hierarchical pre-order traversal of a <see cref="ICarbonVisitor{T}"/>.
    /// </summary>
    public abstract class HierarchicalPreorderVisitor<T> : ICarbonVisitor<IEnumerable<T>> {

        #region Visit Methods

        /// <summary>
        /// Visits a <see cref="CarbonModel"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CarbonModel"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(CarbonModel carbonObject) {
            // Because this method is an iterator, the null check runs only when enumeration
            // begins, not when Visit is called. A null model therefore fails on the first
            // MoveNext, not at the call site.
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // Pre-order: the node's own results are yielded before any child's. Moving this block
            // below the child loops would make the walk post-order for every consumer.
            foreach (T item in this.HandleCarbonModel(carbonObject)) {
                yield return item;
            }

            // A null collection is skipped, so a model with no data groups yields only its own
            // results. A null element inside the collection would throw NullReferenceException at
            // Accept, because nothing filters elements.
            if (carbonObject.DataGroups != null) {
                foreach (DataGroup dataGroup in carbonObject.DataGroups) {
                    // The loop variable is typed as the base class, so the child is dispatched
                    // through its Accept. Calling a Visit overload directly here would not reach
                    // the derived type's overload.
                    foreach (T item in dataGroup.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // The order of these sections fixes the output order: data groups, then workflow
            // logic, then global validation logic, then presentations. Consumers that rely on
            // definitions coming before references depend on this order.
            if (carbonObject.WorkflowLogic != null) {
                foreach (T item in carbonObject.WorkflowLogic.Accept(this)) {
                    yield return item;
                }
            }

            // Global validations are yielded after all data items and workflow logic. They are
            // never yielded before them.
            if (carbonObject.GlobalValidationLogic != null) {
                foreach (T item in carbonObject.GlobalValidationLogic.Accept(this)) {
                    yield return item;
                }
            }

            // Presentations come last, so a handler building a lookup from data items has seen
            // every item before any presentation is handled.
            if (carbonObject.Presentations != null) {
                foreach (Presentation presentation in carbonObject.Presentations) {
                    foreach (T item in presentation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="DataGroup"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataGroup"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataGroup carbonObject) {
            // Like every Visit here, the null check is deferred until enumeration.
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The group is handled before its data items, so per-group state set up in
            // HandleDataGroup is in place while its items are yielded.
            foreach (T item in this.HandleDataGroup(carbonObject)) {
                yield return item;
            }

            if (carbonObject.DataItems != null) {
                foreach (DataItem dataItem in carbonObject.DataItems) {
                    foreach (T item in dataItem.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="FreeStringDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(FreeStringDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The item is handled before its validations, so validations always follow the item
            // they belong to.
            foreach (T item in this.HandleFreeStringDataItem(carbonObject)) {
                yield return item;
            }

            // Null means no validations, not an error. Each validation picks its handler through
            // its own Accept.
            if (carbonObject.FreeStringValidations != null) {
                foreach (FreeStringValidation freeStringValidation in carbonObject.FreeStringValidations) {
                    foreach (T item in freeStringValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ImageDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ImageDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // Image data items have no child nodes walked here, so only the handler's results
            // appear.
            foreach (T item in this.HandleImageDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a the <see cref="GlobalRegularExpressionValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalRegularExpressionValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalRegularExpressionValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // This is a leaf. The result is whatever HandleGlobalRegularExpressionValidation
            // yields, which by default falls back through the string-validation and
            // global-validation handlers.
            foreach (T item in this.HandleGlobalRegularExpressionValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="EndStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="EndStep"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(EndStep carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleEndStep(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataCaptureStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataCaptureStep"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataCaptureStep carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The step itself is yielded before its regex assignments.
            foreach (T item in this.HandleDataCaptureStep(carbonObject)) {
                yield return item;
            }

            // Regex assignments are the only children walked for a data capture step.
            if (carbonObject.RegexAssignments != null) {
                foreach (RegexAssignment regexAssignment in carbonObject.RegexAssignments) {
                    foreach (T item in regexAssignment.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowLogic"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowLogic"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowLogic carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // Workflow logic falls back directly to HandleCarbonObject, not
            // HandleNamedCarbonObject. An override of HandleNamedCarbonObject alone does not cover
            // it.
            foreach (T item in this.HandleWorkflowLogic(carbonObject)) {
                yield return item;
            }

            // All steps are walked before any workflow, so step results always precede workflow
            // results in the sequence.
            if (carbonObject.Steps != null) {
                foreach (Step step in carbonObject.Steps) {
                    foreach (T item in step.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Workflows follow the steps. Each workflow then yields its initiation parameters
            // before its output parameters.
            if (carbonObject.Workflows != null) {
                foreach (Workflow workflow in carbonObject.Workflows) {
                    foreach (T item in workflow.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalValidationLogic"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalValidationLogic"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalValidationLogic carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // Like workflow logic, this container falls back to HandleCarbonObject.
            foreach (T item in this.HandleGlobalValidationLogic(carbonObject)) {
                yield return item;
            }

            // Each global validation dispatches to its concrete Visit overload, so differently
            // typed validations can be mixed in one list.
            if (carbonObject.GlobalValidations != null) {
                foreach (GlobalValidation globalValidation in carbonObject.GlobalValidations) {
                    foreach (T item in globalValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="Workflow"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Workflow"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(Workflow carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWorkflow(carbonObject)) {
                yield return item;
            }

            // Initiation parameters are walked before output parameters.
            if (carbonObject.WorkflowInitiationParameters != null) {
                foreach (WorkflowInitiationParameter workflowInitiationParameter in carbonObject.WorkflowInitiationParameters) {
                    foreach (T item in workflowInitiationParameter.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Output parameters may carry a value provider, which is walked under each parameter.
            if (carbonObject.WorkflowOutputParameters != null) {
                foreach (WorkflowOutputParameter workflowOutputParameter in carbonObject.WorkflowOutputParameters) {
                    foreach (T item in workflowOutputParameter.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="DecisionStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DecisionStep"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DecisionStep carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDecisionStep(carbonObject)) {
                yield return item;
            }

            // Condition groups, and then their conditions, follow the decision step's own results.
            if (carbonObject.ConditionGroups != null) {
                foreach (ConditionGroup conditionGroup in carbonObject.ConditionGroups) {
                    foreach (T item in conditionGroup.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="Presentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Presentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(Presentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The presentation's own results come before its four child lists. The order of those
            // lists below is fixed.
            foreach (T item in this.HandlePresentation(carbonObject)) {
                yield return item;
            }

            // Step presentations come first. Their presentation items follow each step
            // presentation directly, because the walk is depth-first.
            if (carbonObject.StepPresentations != null) {
                foreach (StepPresentation stepPresentation in carbonObject.StepPresentations) {
                    foreach (T item in stepPresentation.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Workflow upload presentations follow all step presentations.
            if (carbonObject.WorkflowUploadPresentations != null) {
                foreach (WorkflowUploadPresentation workflowUploadPresentation in carbonObject.WorkflowUploadPresentations) {
                    foreach (T item in workflowUploadPresentation.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Web service call step presentations come third.
            if (carbonObject.WebServiceCallStepPresentations != null) {
                foreach (WebServiceCallStepPresentation webServiceCallStepPresentation in carbonObject.WebServiceCallStepPresentations) {
                    foreach (T item in webServiceCallStepPresentation.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Workflow presentations come last. They have no children walked here.
            if (carbonObject.WorkflowPresentations != null) {
                foreach (WorkflowPresentation workflowPresentation in carbonObject.WorkflowPresentations) {
                    foreach (T item in workflowPresentation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="StepPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StepPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StepPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The step presentation falls back to HandleCarbonObject, not HandleNamedCarbonObject.
            foreach (T item in this.HandleStepPresentation(carbonObject)) {
                yield return item;
            }

            // Presentation items are typed as the base class and dispatched through Accept, so
            // each concrete presentation kind reaches its own overload.
            if (carbonObject.PresentationItems != null) {
                foreach (PresentationItem presentationItem in carbonObject.PresentationItems) {
                    foreach (T item in presentationItem.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="FreeStringDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(FreeStringDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleFreeStringDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ImageDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ImageDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleImageDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="CaptionText"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CaptionText"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(CaptionText carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleCaptionText(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="FreeStringDataItemReferenceGlobalStringValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItemReferenceGlobalStringValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ConditionGroup"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionGroup"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConditionGroup carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The group is yielded before the conditions it contains.
            foreach (T item in this.HandleConditionGroup(carbonObject)) {
                yield return item;
            }

            // A group with a null condition list yields only the group's own results.
            if (carbonObject.Conditions != null) {
                foreach (Condition condition in carbonObject.Conditions) {
                    foreach (T item in condition.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="IsActiveWorkflowCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IsActiveWorkflowCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(IsActiveWorkflowCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleIsActiveWorkflowCondition(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="HasValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="HasValueCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(HasValueCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleHasValueCondition(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalRequiredValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalRequiredValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalRequiredValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalRequiredValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GenericValidationReferenceGlobalGenericValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GenericValidationReferenceGlobalGenericValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GenericValidationReferenceGlobalGenericValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGenericValidationReferenceGlobalGenericValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="BooleanDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BooleanDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBooleanDataItem(carbonObject)) {
                yield return item;
            }

            if (carbonObject.BooleanValidations != null) {
                foreach (BooleanValidation booleanValidation in carbonObject.BooleanValidations) {
                    foreach (T item in booleanValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="BooleanDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BooleanDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBooleanDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleLicenseDiskDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleLicenseDiskDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleLicenseDiskDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleLicenseDiskDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleLicenseDiskDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleLicenseDiskDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ChoiceDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ChoiceDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The item is handled before its children.
            foreach (T item in this.HandleChoiceDataItem(carbonObject)) {
                yield return item;
            }

            // All choices are walked before any choice validation, so choice results precede
            // validation results for the same item.
            if (carbonObject.Choices != null) {
                foreach (Choice choice in carbonObject.Choices) {
                    foreach (T item in choice.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Choice validations follow the choices.
            if (carbonObject.ChoiceValidations != null) {
                foreach (ChoiceValidation choiceValidation in carbonObject.ChoiceValidations) {
                    foreach (T item in choiceValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ChoiceDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ChoiceDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleChoiceDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="Choice"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Choice"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(Choice carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleChoice(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="IsSetCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IsSetCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(IsSetCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleIsSetCondition(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="StockIdDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StockIdDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleStockIdDataItem(carbonObject)) {
                yield return item;
            }

            if (carbonObject.StockIdValidations != null) {
                foreach (StockIdValidation stockIdValidation in carbonObject.StockIdValidations) {
                    foreach (T item in stockIdValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="StockIdDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StockIdDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleStockIdDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowUploadPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowUploadPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowUploadPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The presentation is handled before its display text value provider.
            foreach (T item in this.HandleWorkflowUploadPresentation(carbonObject)) {
                yield return item;
            }

            // The display text provider is optional. When present, its whole provider subtree,
            // including nested providers, follows the presentation.
            if (carbonObject.DisplayTextValueProvider != null) {
                foreach (T item in carbonObject.DisplayTextValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="WebServiceCallStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WebServiceCallStep"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WebServiceCallStep carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The step is handled before any of its children.
            foreach (T item in this.HandleWebServiceCallStep(carbonObject)) {
                yield return item;
            }

            // Return values come first, then input parameters, then the URI value provider.
            // Consumers that index results by position depend on this order.
            if (carbonObject.ReturnValues != null) {
                foreach (ReturnValue returnValue in carbonObject.ReturnValues) {
                    foreach (T item in returnValue.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Each input parameter yields itself and then its own value provider before the next
            // parameter starts.
            if (carbonObject.InputParameters != null) {
                foreach (InputParameter inputParameter in carbonObject.InputParameters) {
                    foreach (T item in inputParameter.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // The URI provider comes last and is skipped when null.
            if (carbonObject.UriValueProvider != null) {
                foreach (T item in carbonObject.UriValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ConcatenatedTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConcatenatedTextValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConcatenatedTextValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The provider is handled before the providers it concatenates.
            foreach (T item in this.HandleConcatenatedTextValueProvider(carbonObject)) {
                yield return item;
            }

            // Nested providers are walked recursively, so a deeply nested provider tree produces a
            // correspondingly deep chain of nested iterators.
            if (carbonObject.ValueProviders != null) {
                foreach (ValueProvider valueProvider in carbonObject.ValueProviders) {
                    foreach (T item in valueProvider.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ConstantTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantTextValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConstantTextValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleConstantTextValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataItemValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataItemValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDataItemValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="RegularExpressionDataItemValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="RegularExpressionDataItemValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(RegularExpressionDataItemValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleRegularExpressionDataItemValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="FormattedTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FormattedTextValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(FormattedTextValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleFormattedTextValueProvider(carbonObject)) {
                yield return item;
            }

            // This walks the same child pattern as the concatenated provider: the provider first,
            // then its nested providers in list order.
            if (carbonObject.ValueProviders != null) {
                foreach (ValueProvider valueProvider in carbonObject.ValueProviders) {
                    foreach (T item in valueProvider.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="FreeStringReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(FreeStringReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleFreeStringReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ListDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ListDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleListDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ListReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ListReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleListReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="SelectionDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SelectionDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleSelectionDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="SelectionDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SelectionDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleSelectionDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ListDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ListDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleListDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="BooleanReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BooleanReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBooleanReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="WebServiceCallStepPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WebServiceCallStepPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WebServiceCallStepPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWebServiceCallStepPresentation(carbonObject)) {
                yield return item;
            }

            // This uses the same item walk as StepPresentation, but this presentation falls back
            // to HandleNamedCarbonObject, while StepPresentation falls back to HandleCarbonObject.
            if (carbonObject.PresentationItems != null) {
                foreach (PresentationItem presentationItem in carbonObject.PresentationItems) {
                    foreach (T item in presentationItem.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="InputParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="InputParameter"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(InputParameter carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleInputParameter(carbonObject)) {
                yield return item;
            }

            // The parameter's value provider is optional and is walked after the parameter itself.
            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="DetailTextPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DetailTextPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DetailTextPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDetailTextPresentation(carbonObject)) {
                yield return item;
            }

            // The detail text is handled as a captioned presentation item, then its optional value
            // provider is walked.
            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalHasSpecificFreeStringValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificFreeStringValueValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalHasSpecificFreeStringValueValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalHasSpecificFreeStringValueValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalHasSpecificBooleanValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificBooleanValueValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalHasSpecificBooleanValueValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalHasSpecificBooleanValueValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalHasSpecificChoiceValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificChoiceValueValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalHasSpecificChoiceValueValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalHasSpecificChoiceValueValidation(carbonObject)) {
                yield return item;
            }

            // The required value is an optional child walked through its own Accept. It follows
            // this validation's own results.
            if (carbonObject.RequiredValue != null) {
                foreach (T item in carbonObject.RequiredValue.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalXorRequiredValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalXorRequiredValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalXorRequiredValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalXorRequiredValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataItemHasValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataItemHasValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDataItemHasValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataItemHasValuePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasValuePresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataItemHasValuePresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDataItemHasValuePresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="BooleanDataItemReferenceGlobalBooleanValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItemReferenceGlobalBooleanValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ChoiceDataItemReferenceGlobalChoiceValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItemReferenceGlobalChoiceValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ChoiceHasSpecificValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceHasSpecificValueCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ChoiceHasSpecificValueCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleChoiceHasSpecificValueCondition(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ClaimValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ClaimValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ClaimValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleClaimValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ConditionalValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConditionalValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The provider is handled before either branch reference.
            foreach (T item in this.HandleConditionalValueProvider(carbonObject)) {
                yield return item;
            }

            // The true branch is always walked before the false branch. Either branch may be null
            // and is then skipped.
            if (carbonObject.TrueValueProviderReference != null) {
                foreach (T item in carbonObject.TrueValueProviderReference.Accept(this)) {
                    yield return item;
                }
            }

            // The false branch reference follows. Each reference yields itself before its wrapped
            // provider.
            if (carbonObject.FalseValueProviderReference != null) {
                foreach (T item in carbonObject.FalseValueProviderReference.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ConditionalTrueValueProviderReference"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalTrueValueProviderReference"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConditionalTrueValueProviderReference carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The reference falls back to HandleCarbonObject, not HandleValueProvider, even though
            // it wraps a provider.
            foreach (T item in this.HandleConditionalTrueValueProviderReference(carbonObject)) {
                yield return item;
            }

            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="ConditionalFalseValueProviderReference"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalFalseValueProviderReference"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConditionalFalseValueProviderReference carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleConditionalFalseValueProviderReference(carbonObject)) {
                yield return item;
            }

            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="SodiumWorkflowRequestValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SodiumWorkflowRequestValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The provider is handled before its children.
            foreach (T item in this.HandleSodiumWorkflowRequestValueProvider(carbonObject)) {
                yield return item;
            }

            // All named data item providers are walked before the data view item names.
            if (carbonObject.DataItemValueProviders != null) {
                foreach (NamedValueProvider namedValueProvider in carbonObject.DataItemValueProviders) {
                    foreach (T item in namedValueProvider.Accept(this)) {
                        yield return item;
                    }
                }
            }

            // Data view item names are leaves and come last.
            if (carbonObject.DataViewItemNames != null) {
                foreach (SodiumDataViewItemName sodiumDataItemName in carbonObject.DataViewItemNames) {
                    foreach (T item in sodiumDataItemName.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="NamedValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="NamedValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(NamedValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            // The named provider falls back through HandleValueProvider and is then followed by
            // the provider it wraps.
            foreach (T item in this.HandleNamedValueProvider(carbonObject)) {
                yield return item;
            }

            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="SodiumDataViewItemName"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SodiumDataViewItemName"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SodiumDataViewItemName carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleSodiumDataViewItemName(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataItemValuePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemValuePresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataItemValuePresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDataItemValuePresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWorkflowPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="SelectionReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SelectionReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleSelectionReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ChoiceReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ChoiceReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleChoiceReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="CacheInstruction"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CacheInstruction"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(CacheInstruction carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleCacheInstruction(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowInitiationParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowInitiationParameter"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowInitiationParameter carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWorkflowInitiationParameter(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowOutputParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowOutputParameter"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowOutputParameter carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWorkflowOutputParameter(carbonObject)) {
                yield return item;
            }

            // Only output parameters walk a value provider. Initiation parameters are leaves.
            if (carbonObject.ValueProvider != null) {
                foreach (T item in carbonObject.ValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="WorkflowInitiationParameterValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowInitiationParameterValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(WorkflowInitiationParameterValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleWorkflowInitiationParameterValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GuidDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GuidDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GuidDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGuidDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="GuidReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GuidReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GuidReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGuidReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ConstantIntegerValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantIntegerValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConstantIntegerValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleConstantIntegerValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ConstantByteValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantByteValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConstantByteValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleConstantByteValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ConstantDoubleValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantDoubleValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ConstantDoubleValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleConstantDoubleValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ValidationPrerequisite"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ValidationPrerequisite"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ValidationPrerequisite carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleValidationPrerequisite(carbonObject)) {
                yield return item;
            }

            // The prerequisite is handled before its condition groups, which then yield their
            // conditions.
            if (carbonObject.ConditionGroups != null) {
                foreach (ConditionGroup conditionGroup in carbonObject.ConditionGroups) {
                    foreach (T item in conditionGroup.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalStockIdTenantValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalStockIdTenantValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalStockIdTenantValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalStockIdTenantValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="StockIdDataItemReferenceGlobalStockIdValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItemReferenceGlobalStockIdValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DataItemHasSpecificValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasSpecificValueCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DataItemHasSpecificValueCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDataItemHasSpecificValueCondition(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleDamageDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleDamageDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleDamageDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleDamageDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleDamageDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleDamageDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleDamageReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageReturnValue"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleDamageReturnValue carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleDamageReturnValue(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ImageDataItemSignaturePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItemSignaturePresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ImageDataItemSignaturePresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleImageDataItemSignaturePresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="TernaryDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="TernaryDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(TernaryDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleTernaryDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="TernaryDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="TernaryDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(TernaryDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleTernaryDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="IconPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IconPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(IconPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleIconPresentation(carbonObject)) {
                yield return item;
            }

            // The dynamic URI provider is optional and follows the icon's own results.
            if (carbonObject.DynamicUriValueProvider != null) {
                foreach (T item in carbonObject.DynamicUriValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleIdentificationDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleIdentificationDataItem(carbonObject)) {
                yield return item;
            }

            // The item is handled before its validations. A null list yields the item alone.
            if (carbonObject.VehicleIdentificationValidations != null) {
                foreach (VehicleIdentificationValidation vehicleIdentificationValidation in carbonObject.VehicleIdentificationValidations) {
                    foreach (T item in vehicleIdentificationValidation.Accept(this)) {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="GlobalVehicleIdentificationCompleteValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalVehicleIdentificationCompleteValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(GlobalVehicleIdentificationCompleteValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleGlobalVehicleIdentificationCompleteValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleIdentificationDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleIdentificationDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleIdentificationValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationValueProvider"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleIdentificationValueProvider carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleIdentificationValueProvider(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="StockTakeDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockTakeDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StockTakeDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleStockTakeDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="StockTakeDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockTakeDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(StockTakeDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleStockTakeDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="ComparisonCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ComparisonCondition"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(ComparisonCondition carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleComparisonCondition(carbonObject)) {
                yield return item;
            }

            // The left provider is always walked before the right. Either may be null and is then
            // skipped.
            if (carbonObject.LeftValueProvider != null) {
                foreach (T item in carbonObject.LeftValueProvider.Accept(this)) {
                    yield return item;
                }
            }

            if (carbonObject.RightValueProvider != null) {
                foreach (T item in carbonObject.RightValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="DateTimeDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DateTimeDataItem"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DateTimeDataItem carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDateTimeDataItem(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="DateTimeDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DateTimeDataItemPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(DateTimeDataItemPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleDateTimeDataItemPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="SeparatorPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SeparatorPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(SeparatorPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleSeparatorPresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="BarcodeDisplayPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BarcodeDisplayPresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BarcodeDisplayPresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBarcodeDisplayPresentation(carbonObject)) {
                yield return item;
            }

            // The data value provider is optional and follows the barcode display's own results.
            if (carbonObject.DataValueProvider != null) {
                foreach (T item in carbonObject.DataValueProvider.Accept(this)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Visits a <see cref="BarcodeCapturePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BarcodeCapturePresentation"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(BarcodeCapturePresentation carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleBarcodeCapturePresentation(carbonObject)) {
                yield return item;
            }
        }

        /// <summary>
        /// Visits a <see cref="RegexAssignment"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="RegexAssignment"/> to visit.
        /// </param>
        public IEnumerable<T> Visit(RegexAssignment carbonObject) {
            if (carbonObject == null) {
                throw new ArgumentNullException(nameof(carbonObject));
            }

            foreach (T item in this.HandleRegexAssignment(carbonObject)) {
                yield return item;
            }
        }

        #endregion

        #region Handle Methods

        /// <summary>
        /// Handles a <see cref="CarbonModel"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CarbonModel"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCarbonModel(CarbonModel carbonObject) {
            // This is the default fallback chain: CarbonModel goes to HandleNamedCarbonObject,
            // which goes to HandleCarbonObject, which throws. A subclass must override somewhere
            // along this chain before enumerating a model.
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataGroup"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataGroup"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataGroup(DataGroup carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItem(DataItem carbonObject) {
            // Every concrete data item handler falls back here by default. Overriding this one
            // method covers all data item kinds at once.
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FreeStringDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFreeStringDataItem(FreeStringDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ImageDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleImageDataItem(ImageDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalValidation(GlobalValidation carbonObject) {
            // Every global validation handler ends up here, sometimes through an intermediate
            // category handler such as string, boolean, choice, generic, stock id or vehicle
            // identification.
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalStringValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalStringValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalStringValidation(GlobalStringValidation carbonObject) {
            // This is only reached through derived handlers, because no Visit overload calls it
            // directly.
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a the <see cref="GlobalRegularExpressionValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalRegularExpressionValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject) {
            return this.HandleGlobalStringValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="Step"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Step"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStep(Step carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="EndStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="EndStep"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleEndStep(EndStep carbonObject) {
            return this.HandleStep(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataCaptureStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataCaptureStep"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataCaptureStep(DataCaptureStep carbonObject) {
            return this.HandleStep(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WorkflowLogic"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowLogic"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowLogic(WorkflowLogic carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalValidationLogic"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalValidationLogic"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalValidationLogic(GlobalValidationLogic carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="Workflow"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Workflow"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflow(Workflow carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DecisionStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DecisionStep"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDecisionStep(DecisionStep carbonObject) {
            return this.HandleStep(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="Presentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Presentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandlePresentation(Presentation carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StepPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StepPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStepPresentation(StepPresentation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="PresentationItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="PresentationItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandlePresentationItem(PresentationItem carbonObject) {
            // All presentation items end here, whether captioned or not. It falls back to
            // HandleCarbonObject, not HandleNamedCarbonObject.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FreeStringDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ImageDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="CaptionText"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CaptionText"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCaptionText(CaptionText carbonObject) {
            return this.HandlePresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FreeStringValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFreeStringValidation(FreeStringValidation carbonObject) {
            // This is reached only from derived validation handlers. It goes straight to
            // HandleCarbonObject.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FreeStringDataItemReferenceGlobalStringValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringDataItemReferenceGlobalStringValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject) {
            return this.HandleFreeStringValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConditionGroup"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionGroup"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConditionGroup(ConditionGroup carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="Condition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Condition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCondition(Condition carbonObject) {
            // Every condition kind falls back here. Overriding this one method covers all of them.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="IsActiveWorkflowCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IsActiveWorkflowCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="HasValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="HasValueCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleHasValueCondition(HasValueCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="CarbonObject"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CarbonObject"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCarbonObject(CarbonObject carbonObject) {
            // This is the end of every fallback chain. Any node type whose chain is not overridden
            // throws here. Because the throw happens while the iterator is enumerated, results
            // yielded before the failing node have already reached the consumer. The message names
            // the base class, not the type of the node that failed.
            throw new NotSupportedException($"No supported handler for {nameof(CarbonObject)} found");
        }

        /// <summary>
        /// Handles a <see cref="GlobalGenericValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalGenericValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalGenericValidation(GlobalGenericValidation carbonObject) {
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalRequiredValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalRequiredValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject) {
            return this.HandleGlobalGenericValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GenericValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GenericValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGenericValidation(GenericValidation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GenericValidationReferenceGlobalGenericValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GenericValidationReferenceGlobalGenericValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject) {
            return this.HandleGenericValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="NamedCarbonObject"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="NamedCarbonObject"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleNamedCarbonObject(NamedCarbonObject carbonObject) {
            // Named objects fall back to the unnamed handler, so overriding HandleCarbonObject
            // alone catches every node type.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BooleanDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBooleanDataItem(BooleanDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BooleanDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleLicenseDiskDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleLicenseDiskDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleLicenseDiskDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleLicenseDiskDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceDataItem(ChoiceDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="Choice"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="Choice"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoice(Choice carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="IsSetCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IsSetCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleIsSetCondition(IsSetCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="CaptionedPresentationItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CaptionedPresentationItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCaptionedPresentationItem(CaptionedPresentationItem carbonObject) {
            // Captioned items fall back to the plain presentation item handler, so one override of
            // HandlePresentationItem also covers every captioned kind.
            return this.HandlePresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockIdDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockIdDataItem(StockIdDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockIdDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WorkflowUploadPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowUploadPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WebServiceCallStep"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WebServiceCallStep"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWebServiceCallStep(WebServiceCallStep carbonObject) {
            return this.HandleStep(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConcatenatedTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConcatenatedTextValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConstantTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantTextValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItemValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItemValueProvider(DataItemValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="RegularExpressionDataItemValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="RegularExpressionDataItemValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FormattedTextValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FormattedTextValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleReturnValue(ReturnValue carbonObject) {
            // All return value kinds share this fallback.
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="FreeStringReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="FreeStringReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleFreeStringReturnValue(FreeStringReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ListDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleListDataItem(ListDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ListReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleListReturnValue(ListReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SelectionDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSelectionDataItem(SelectionDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SelectionDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ListDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ListDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleListDataItemPresentation(ListDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BooleanReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBooleanReturnValue(BooleanReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WebServiceCallStepPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WebServiceCallStepPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="InputParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="InputParameter"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleInputParameter(InputParameter carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DetailTextPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DetailTextPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDetailTextPresentation(DetailTextPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalHasSpecificFreeStringValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificFreeStringValueValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject) {
            return this.HandleGlobalStringValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalBooleanValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalBooleanValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalBooleanValidation(GlobalBooleanValidation carbonObject) {
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalHasSpecificBooleanValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificBooleanValueValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject) {
            return this.HandleGlobalBooleanValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalChoiceValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalChoiceValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalChoiceValidation(GlobalChoiceValidation carbonObject) {
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalHasSpecificChoiceValueValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalHasSpecificChoiceValueValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject) {
            return this.HandleGlobalChoiceValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalXorRequiredValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalXorRequiredValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject) {
            return this.HandleGlobalGenericValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItemHasValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItemHasValuePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasValuePresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BooleanValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBooleanValidation(BooleanValidation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BooleanDataItemReferenceGlobalBooleanValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BooleanDataItemReferenceGlobalBooleanValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject) {
            return this.HandleBooleanValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceValidation(ChoiceValidation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceDataItemReferenceGlobalChoiceValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceDataItemReferenceGlobalChoiceValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject) {
            return this.HandleChoiceValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceHasSpecificValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceHasSpecificValueCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleValueProvider(ValueProvider carbonObject) {
            // Every value provider kind falls back here, including named and conditional
            // providers. The conditional branch references do not, because they go straight to
            // HandleCarbonObject.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ClaimValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ClaimValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleClaimValueProvider(ClaimValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConditionalValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConditionalValueProvider(ConditionalValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConditionalTrueValueProviderReference"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalTrueValueProviderReference"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject) {
            // This skips HandleValueProvider, so a value provider override does not see branch
            // reference nodes.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConditionalFalseValueProviderReference"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConditionalFalseValueProviderReference"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SodiumWorkflowRequestValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SodiumWorkflowRequestValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="NamedValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="NamedValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleNamedValueProvider(NamedValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SodiumDataViewItemName"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SodiumDataViewItemName"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItemValuePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemValuePresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItemValuePresentation(DataItemValuePresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WorkflowPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowPresentation(WorkflowPresentation carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SelectionReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SelectionReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSelectionReturnValue(SelectionReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ChoiceReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ChoiceReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleChoiceReturnValue(ChoiceReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="CacheInstruction"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="CacheInstruction"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleCacheInstruction(CacheInstruction carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>
        /// Handles a <see cref="WorkflowInitiationParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowInitiationParameter"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject) {
            return this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WorkflowOutputParameter"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowOutputParameter"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject) {
            // Output parameters go straight to HandleCarbonObject, while initiation parameters go
            // through HandleNamedCarbonObject.
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="WorkflowInitiationParameterValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="WorkflowInitiationParameterValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GuidDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GuidDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGuidDataItem(GuidDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GuidReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GuidReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGuidReturnValue(GuidReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConstantIntegerValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantIntegerValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConstantByteValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantByteValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ConstantDoubleValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ConstantDoubleValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ValidationPrerequisite"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ValidationPrerequisite"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleValidationPrerequisite(ValidationPrerequisite carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalStockIdValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalStockIdValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalStockIdValidation(GlobalStockIdValidation carbonObject) {
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalStockIdTenantValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalStockIdTenantValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject) {
            return this.HandleGlobalStockIdValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockIdValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockIdValidation(StockIdValidation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockIdDataItemReferenceGlobalStockIdValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockIdDataItemReferenceGlobalStockIdValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject) {
            return this.HandleStockIdValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DataItemHasSpecificValueCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DataItemHasSpecificValueCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleDamageDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleDamageDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleDamageReturnValue"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleDamageReturnValue"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject) {
            return this.HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ImageDataItemSignaturePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ImageDataItemSignaturePresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="TernaryDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="TernaryDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleTernaryDataItem(TernaryDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="TernaryDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="TernaryDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="IconPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="IconPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleIconPresentation(IconPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleIdentificationDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalVehicleIdentificationValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalVehicleIdentificationValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalVehicleIdentificationValidation(GlobalVehicleIdentificationValidation carbonObject) {
            return this.HandleGlobalValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="GlobalVehicleIdentificationCompleteValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="GlobalVehicleIdentificationCompleteValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject) {
            return this.HandleGlobalVehicleIdentificationValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleIdentificationDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleIdentificationValueProvider"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationValueProvider"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject) {
            return this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleIdentificationValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationValidation(VehicleIdentificationValidation carbonObject) {
            return this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject) {
            return this.HandleVehicleIdentificationValidation(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockTakeDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockTakeDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockTakeDataItem(StockTakeDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="StockTakeDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="StockTakeDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="ComparisonCondition"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="ComparisonCondition"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleComparisonCondition(ComparisonCondition carbonObject) {
            return this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DateTimeDataItem"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DateTimeDataItem"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDateTimeDataItem(DateTimeDataItem carbonObject) {
            return this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="DateTimeDataItemPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="DateTimeDataItemPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="SeparatorPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="SeparatorPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleSeparatorPresentation(SeparatorPresentation carbonObject) {
            return this.HandlePresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BarcodeDisplayPresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BarcodeDisplayPresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="BarcodeCapturePresentation"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="BarcodeCapturePresentation"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject) {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Handles a <see cref="RegexAssignment"/>.
        /// </summary>
        /// <param name="carbonObject">
        /// The <see cref="RegexAssignment"/> to visit.
        /// </param>
        protected virtual IEnumerable<T> HandleRegexAssignment(RegexAssignment carbonObject) {
            // Regex assignments fall back through HandleNamedCarbonObject.
            return this.HandleNamedCarbonObject(carbonObject);
        }

        #endregion
    }
}
