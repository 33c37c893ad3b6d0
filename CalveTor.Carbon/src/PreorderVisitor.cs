/*
 * Walks a CarbonModel object graph depth first in preorder, calling a per-type hook on each node
 * before moving on to that node's children. Every public Visit overload rejects a null argument,
 * calls the matching protected abstract Handle method, then calls Accept(this) on each non-null
 * child reference and on each element of each non-null child collection, in a fixed order. The
 * Accept calls lead back into the Visit overload for the child's type, so a subclass writes only
 * Handle bodies and never drives the recursion itself. A full walk starts at Visit(CarbonModel),
 * which reaches data groups, workflow logic, global validation logic and presentations in that
 * order.
 */
using System;

namespace CalveTor.Carbon
{
	/// <summary>
	/// Implements ICarbonVisitor by giving every Visit overload a fixed traversal and leaving the
	/// per-node work to subclasses. The class declares no fields. Any state an override gathers
	/// during a walk therefore lives in the subclass, which must clear that state itself before the
	/// same instance walks a second model.
	/// </summary>
	public abstract class PreorderVisitor : ICarbonVisitor
	{

		/// <summary>
		/// Each hook is abstract, so a concrete subclass must override all of them, with an empty
		/// body for any node type it ignores. A hook gets its node after the null check and before
		/// any child of that node is visited. It returns nothing, so it cannot prune the descent,
		/// and an exception it throws ends the whole walk with the remaining siblings unvisited.
		/// </summary>
		protected abstract void HandleCarbonModel(CarbonModel carbonObject);

		/// <summary>
		/// Runs once per element of CarbonModel.DataGroups, before any data item of that group is
		/// visited.
		/// </summary>
		protected abstract void HandleDataGroup(DataGroup carbonObject);

		/// <summary>
		/// Runs before the free string validations attached to this item, so an override sees the
		/// item first and each of its validations right after it.
		/// </summary>
		protected abstract void HandleFreeStringDataItem(FreeStringDataItem carbonObject);

		protected abstract void HandleImageDataItem(ImageDataItem carbonObject);

		protected abstract void HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject);

		protected abstract void HandleEndStep(EndStep carbonObject);

		protected abstract void HandleDataCaptureStep(DataCaptureStep carbonObject);

		protected abstract void HandleWorkflowLogic(WorkflowLogic carbonObject);

		protected abstract void HandleGlobalValidationLogic(GlobalValidationLogic carbonObject);

		protected abstract void HandleWorkflow(Workflow carbonObject);

		protected abstract void HandleDecisionStep(DecisionStep carbonObject);

		protected abstract void HandlePresentation(Presentation carbonObject);

		protected abstract void HandleStepPresentation(StepPresentation carbonObject);

		protected abstract void HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject);

		protected abstract void HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject);

		protected abstract void HandleCaptionText(CaptionText carbonObject);

		protected abstract void HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject);

		/// <summary>
		/// Reached from two owners, DecisionStep.ConditionGroups and
		/// ValidationPrerequisite.ConditionGroups. The hook gets no hint of which owner it came
		/// from, so an override that needs to know must record the owner in that owner's own hook.
		/// </summary>
		protected abstract void HandleConditionGroup(ConditionGroup carbonObject);

		protected abstract void HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject);

		protected abstract void HandleHasValueCondition(HasValueCondition carbonObject);

		protected abstract void HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject);

		protected abstract void HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject);

		protected abstract void HandleBooleanDataItem(BooleanDataItem carbonObject);

		protected abstract void HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject);

		protected abstract void HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject);

		protected abstract void HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject);

		protected abstract void HandleChoiceDataItem(ChoiceDataItem carbonObject);

		protected abstract void HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject);

		/// <summary>
		/// Called for each element of ChoiceDataItem.Choices, and for all of them before any choice
		/// validation of the same item.
		/// </summary>
		protected abstract void HandleChoice(Choice carbonObject);

		protected abstract void HandleIsSetCondition(IsSetCondition carbonObject);

		protected abstract void HandleStockIdDataItem(StockIdDataItem carbonObject);

		protected abstract void HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject);

		protected abstract void HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject);

		protected abstract void HandleWebServiceCallStep(WebServiceCallStep carbonObject);

		/// <summary>
		/// Fires before the nested ValueProviders, which may themselves be concatenated or
		/// formatted providers, so this hook can run several times along one branch of nesting.
		/// </summary>
		protected abstract void HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject);

		protected abstract void HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject);

		/// <summary>
		/// Value providers are reached from many owners in this walk, such as input parameters,
		/// detail text, workflow output parameters, comparison conditions and named providers. This
		/// hook alone cannot tell which owner a provider belongs to.
		/// </summary>
		protected abstract void HandleDataItemValueProvider(DataItemValueProvider carbonObject);

		protected abstract void HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject);

		protected abstract void HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject);

		protected abstract void HandleFreeStringReturnValue(FreeStringReturnValue carbonObject);

		protected abstract void HandleListDataItem(ListDataItem carbonObject);

		protected abstract void HandleListReturnValue(ListReturnValue carbonObject);

		protected abstract void HandleSelectionDataItem(SelectionDataItem carbonObject);

		protected abstract void HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject);

		protected abstract void HandleListDataItemPresentation(ListDataItemPresentation carbonObject);

		protected abstract void HandleBooleanReturnValue(BooleanReturnValue carbonObject);

		protected abstract void HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject);

		/// <summary>
		/// Runs after every return value of the same WebServiceCallStep, because that step visits
		/// its ReturnValues before its InputParameters.
		/// </summary>
		protected abstract void HandleInputParameter(InputParameter carbonObject);

		protected abstract void HandleDetailTextPresentation(DetailTextPresentation carbonObject);

		protected abstract void HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject);

		protected abstract void HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject);

		protected abstract void HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject);

		protected abstract void HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject);

		protected abstract void HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject);

		protected abstract void HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject);

		protected abstract void HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject);

		protected abstract void HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject);

		protected abstract void HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject);

		protected abstract void HandleClaimValueProvider(ClaimValueProvider carbonObject);

		/// <summary>
		/// Runs before both branch references: the true reference first, then the false one, each
		/// followed at once by the provider it wraps.
		/// </summary>
		protected abstract void HandleConditionalValueProvider(ConditionalValueProvider carbonObject);

		protected abstract void HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject);

		protected abstract void HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject);

		protected abstract void HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject);

		/// <summary>
		/// Reached from SodiumWorkflowRequestValueProvider.DataItemValueProviders; its wrapped
		/// ValueProvider is visited right after this hook.
		/// </summary>
		protected abstract void HandleNamedValueProvider(NamedValueProvider carbonObject);

		/// <summary>
		/// Runs for each element of DataViewItemNames, after every named provider of the same
		/// request provider has been walked.
		/// </summary>
		protected abstract void HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject);

		protected abstract void HandleDataItemValuePresentation(DataItemValuePresentation carbonObject);

		protected abstract void HandleWorkflowPresentation(WorkflowPresentation carbonObject);

		protected abstract void HandleSelectionReturnValue(SelectionReturnValue carbonObject);

		protected abstract void HandleChoiceReturnValue(ChoiceReturnValue carbonObject);

		protected abstract void HandleCacheInstruction(CacheInstruction carbonObject);

		protected abstract void HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject);

		protected abstract void HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject);

		protected abstract void HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject);

		protected abstract void HandleGuidDataItem(GuidDataItem carbonObject);

		protected abstract void HandleGuidReturnValue(GuidReturnValue carbonObject);

		protected abstract void HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject);

		protected abstract void HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject);

		protected abstract void HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject);

		/// <summary>
		/// Runs before the condition groups it holds, which then go through HandleConditionGroup
		/// just as the groups of a DecisionStep do.
		/// </summary>
		protected abstract void HandleValidationPrerequisite(ValidationPrerequisite carbonObject);

		protected abstract void HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject);

		protected abstract void HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject);

		protected abstract void HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject);

		protected abstract void HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject);

		protected abstract void HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject);

		protected abstract void HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject);

		protected abstract void HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject);

		protected abstract void HandleTernaryDataItem(TernaryDataItem carbonObject);

		protected abstract void HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject);

		protected abstract void HandleIconPresentation(IconPresentation carbonObject);

		protected abstract void HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject);

		protected abstract void HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject);

		protected abstract void HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject);

		protected abstract void HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject);

		protected abstract void HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject);

		protected abstract void HandleStockTakeDataItem(StockTakeDataItem carbonObject);

		protected abstract void HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject);

		/// <summary>
		/// Runs before either side is visited; the left value provider and everything below it are
		/// handled before the right one.
		/// </summary>
		protected abstract void HandleComparisonCondition(ComparisonCondition carbonObject);

		protected abstract void HandleDateTimeDataItem(DateTimeDataItem carbonObject);

		protected abstract void HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject);

		protected abstract void HandleSeparatorPresentation(SeparatorPresentation carbonObject);

		protected abstract void HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject);

		protected abstract void HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject);

		/// <summary>
		/// Reached through DataCaptureStep.RegexAssignments, after HandleDataCaptureStep for the
		/// owning step.
		/// </summary>
		protected abstract void HandleRegexAssignment(RegexAssignment carbonObject);


		/// <summary>
		/// Entry point for walking a whole model. The other overloads are reached from here through
		/// Accept calls on the nested objects, but any of them can also be called directly to walk
		/// just its own subtree.
		/// </summary>
		public void Visit(CarbonModel carbonObject) {
			// Only the argument itself is rejected. A null child reference or a null collection
			// further down is skipped without error, so a sparse model still walks, while a
			// missing root fails at once with ArgumentNullException.
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleCarbonModel(carbonObject);
			// Each data group is walked to the bottom before the next one begins. For a model with
			// two groups, each holding one FreeStringDataItem with one validation, the hooks run
			// as HandleCarbonModel, HandleDataGroup, HandleFreeStringDataItem, the validation
			// hook, then the same three for the second group, and only afterwards
			// HandleWorkflowLogic.
			if (carbonObject.DataGroups != null) {
				foreach (DataGroup item in carbonObject.DataGroups) {
					item.Accept(this);
				}
			}
			// Workflow logic comes after every data group, so by the time its hooks run, an
			// override has already seen every data item of the model.
			if (carbonObject.WorkflowLogic != null) {
				carbonObject.WorkflowLogic.Accept(this);
			}
			// Global validation logic follows the steps and workflows. Presentations come last, so
			// presentation hooks run only after every other part of the model has been handled.
			if (carbonObject.GlobalValidationLogic != null) {
				carbonObject.GlobalValidationLogic.Accept(this);
			}
			if (carbonObject.Presentations != null) {
				foreach (Presentation item in carbonObject.Presentations) {
					item.Accept(this);
				}
			}
		}

		/// <summary>
		/// Runs the group hook, then each data item in list order; an empty or null DataItems list
		/// leaves only the group hook.
		/// </summary>
		public void Visit(DataGroup carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataGroup(carbonObject);
			if (carbonObject.DataItems != null) {
				// The loop variable is typed as DataItem, but Accept selects the concrete
				// overload, so a group mixing boolean, choice and free string items reaches a
				// different Visit for each.
				foreach (DataItem item in carbonObject.DataItems) {
					item.Accept(this);
				}
			}
		}

		/// <summary>
		/// The item hook comes before its FreeStringValidations, so each validation is seen in the
		/// context of the item just handled.
		/// </summary>
		public void Visit(FreeStringDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleFreeStringDataItem(carbonObject);
			if (carbonObject.FreeStringValidations != null) {
				foreach (FreeStringValidation item in carbonObject.FreeStringValidations) {
					item.Accept(this);
				}
			}
		}

		/// <summary>
		/// Image items have no children walked here, so only their own hook fires. The same holds
		/// for every overload below that calls its hook and nothing else.
		/// </summary>
		public void Visit(ImageDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleImageDataItem(carbonObject);
		}

		public void Visit(GlobalRegularExpressionValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalRegularExpressionValidation(carbonObject);
		}

		public void Visit(EndStep carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleEndStep(carbonObject);
		}

		public void Visit(DataCaptureStep carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataCaptureStep(carbonObject);
			// Regex assignments are the only children walked under a data capture step.
			if (carbonObject.RegexAssignments != null) {
				foreach (RegexAssignment item in carbonObject.RegexAssignments) {
					item.Accept(this);
				}
			}
		}

		public void Visit(WorkflowLogic carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowLogic(carbonObject);
			// All steps are visited before any workflow. For logic with steps A and B and one
			// workflow W, the order is HandleWorkflowLogic, A's hook and its children, B's hook
			// and its children, then HandleWorkflow for W.
			if (carbonObject.Steps != null) {
				foreach (Step item in carbonObject.Steps) {
					item.Accept(this);
				}
			}
			if (carbonObject.Workflows != null) {
				foreach (Workflow item in carbonObject.Workflows) {
					item.Accept(this);
				}
			}
		}

		/// <summary>
		/// Each global validation is dispatched by its own type, and all of them come after every
		/// workflow under WorkflowLogic has been walked.
		/// </summary>
		public void Visit(GlobalValidationLogic carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalValidationLogic(carbonObject);
			if (carbonObject.GlobalValidations != null) {
				foreach (GlobalValidation item in carbonObject.GlobalValidations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(Workflow carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflow(carbonObject);
			// Initiation parameters come before output parameters. Only the output parameters
			// carry a value provider that is walked further.
			if (carbonObject.WorkflowInitiationParameters != null) {
				foreach (WorkflowInitiationParameter item in carbonObject.WorkflowInitiationParameters) {
					item.Accept(this);
				}
			}
			if (carbonObject.WorkflowOutputParameters != null) {
				foreach (WorkflowOutputParameter item in carbonObject.WorkflowOutputParameters) {
					item.Accept(this);
				}
			}
		}

		public void Visit(DecisionStep carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDecisionStep(carbonObject);
			// Each condition group is finished, its conditions included, before the next group
			// starts.
			if (carbonObject.ConditionGroups != null) {
				foreach (ConditionGroup item in carbonObject.ConditionGroups) {
					item.Accept(this);
				}
			}
		}

		/// <summary>
		/// Presentation children are walked in four passes: step presentations, then workflow
		/// upload presentations, then web service call step presentations, then workflow
		/// presentations. All items of one kind are handled before any item of the next kind.
		/// </summary>
		public void Visit(Presentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandlePresentation(carbonObject);
			if (carbonObject.StepPresentations != null) {
				foreach (StepPresentation item in carbonObject.StepPresentations) {
					item.Accept(this);
				}
			}
			if (carbonObject.WorkflowUploadPresentations != null) {
				foreach (WorkflowUploadPresentation item in carbonObject.WorkflowUploadPresentations) {
					item.Accept(this);
				}
			}
			if (carbonObject.WebServiceCallStepPresentations != null) {
				foreach (WebServiceCallStepPresentation item in carbonObject.WebServiceCallStepPresentations) {
					item.Accept(this);
				}
			}
			if (carbonObject.WorkflowPresentations != null) {
				foreach (WorkflowPresentation item in carbonObject.WorkflowPresentations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(StepPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStepPresentation(carbonObject);
			// Each element is dispatched by its concrete type, so one list can hold items of
			// several presentation types, each reaching its own hook.
			if (carbonObject.PresentationItems != null) {
				foreach (PresentationItem item in carbonObject.PresentationItems) {
					item.Accept(this);
				}
			}
		}

		public void Visit(FreeStringDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleFreeStringDataItemPresentation(carbonObject);
		}

		public void Visit(ImageDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleImageDataItemPresentation(carbonObject);
		}

		public void Visit(CaptionText carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleCaptionText(carbonObject);
		}

		public void Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject);
		}

		public void Visit(ConditionGroup carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConditionGroup(carbonObject);
			// Conditions within a group are visited in list order, each one together with any
			// children its own overload walks.
			if (carbonObject.Conditions != null) {
				foreach (Condition item in carbonObject.Conditions) {
					item.Accept(this);
				}
			}
		}

		public void Visit(IsActiveWorkflowCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleIsActiveWorkflowCondition(carbonObject);
		}

		public void Visit(HasValueCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleHasValueCondition(carbonObject);
		}

		public void Visit(GlobalRequiredValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalRequiredValidation(carbonObject);
		}

		public void Visit(GenericValidationReferenceGlobalGenericValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGenericValidationReferenceGlobalGenericValidation(carbonObject);
		}

		public void Visit(BooleanDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBooleanDataItem(carbonObject);
			// Boolean validations follow the item hook in list order, as free string, stock id and
			// vehicle identification validations do for their items.
			if (carbonObject.BooleanValidations != null) {
				foreach (BooleanValidation item in carbonObject.BooleanValidations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(BooleanDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBooleanDataItemPresentation(carbonObject);
		}

		public void Visit(VehicleLicenseDiskDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleLicenseDiskDataItem(carbonObject);
		}

		public void Visit(VehicleLicenseDiskDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleLicenseDiskDataItemPresentation(carbonObject);
		}

		public void Visit(ChoiceDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoiceDataItem(carbonObject);
			// All choices of the item are visited before any of its choice validations.
			if (carbonObject.Choices != null) {
				foreach (Choice item in carbonObject.Choices) {
					item.Accept(this);
				}
			}
			if (carbonObject.ChoiceValidations != null) {
				foreach (ChoiceValidation item in carbonObject.ChoiceValidations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(ChoiceDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoiceDataItemPresentation(carbonObject);
		}

		public void Visit(Choice carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoice(carbonObject);
		}

		public void Visit(IsSetCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleIsSetCondition(carbonObject);
		}

		public void Visit(StockIdDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStockIdDataItem(carbonObject);
			if (carbonObject.StockIdValidations != null) {
				foreach (StockIdValidation item in carbonObject.StockIdValidations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(StockIdDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStockIdDataItemPresentation(carbonObject);
		}

		public void Visit(WorkflowUploadPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowUploadPresentation(carbonObject);
			// A single optional provider rather than a list; when DisplayTextValueProvider is
			// null, only the upload presentation's own hook runs.
			if (carbonObject.DisplayTextValueProvider != null) {
				carbonObject.DisplayTextValueProvider.Accept(this);
			}
		}

		/// <summary>
		/// Children come in three groups: every return value, then every input parameter with its
		/// provider, then the URI provider last. For a step with two return values and one input
		/// parameter whose provider is constant text, the order is HandleWebServiceCallStep, two
		/// return value hooks, HandleInputParameter, HandleConstantTextValueProvider, then the URI
		/// provider's hooks.
		/// </summary>
		public void Visit(WebServiceCallStep carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWebServiceCallStep(carbonObject);
			if (carbonObject.ReturnValues != null) {
				foreach (ReturnValue item in carbonObject.ReturnValues) {
					item.Accept(this);
				}
			}
			if (carbonObject.InputParameters != null) {
				foreach (InputParameter item in carbonObject.InputParameters) {
					item.Accept(this);
				}
			}
			if (carbonObject.UriValueProvider != null) {
				carbonObject.UriValueProvider.Accept(this);
			}
		}

		public void Visit(ConcatenatedTextValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConcatenatedTextValueProvider(carbonObject);
			// Nested providers make this walk recursive. A concatenation of a constant and a
			// formatted provider whose list holds a data item provider runs
			// HandleConcatenatedTextValueProvider, HandleConstantTextValueProvider,
			// HandleFormattedTextValueProvider, then HandleDataItemValueProvider. The walk assumes
			// the providers form a tree: a list that led back to an enclosing provider would
			// recurse without end.
			if (carbonObject.ValueProviders != null) {
				foreach (ValueProvider item in carbonObject.ValueProviders) {
					item.Accept(this);
				}
			}
		}

		public void Visit(ConstantTextValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConstantTextValueProvider(carbonObject);
		}

		public void Visit(DataItemValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataItemValueProvider(carbonObject);
		}

		public void Visit(RegularExpressionDataItemValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleRegularExpressionDataItemValueProvider(carbonObject);
		}

		public void Visit(FormattedTextValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleFormattedTextValueProvider(carbonObject);
			// Formatted text visits its nested providers exactly as a concatenation does, in list
			// order after its own hook.
			if (carbonObject.ValueProviders != null) {
				foreach (ValueProvider item in carbonObject.ValueProviders) {
					item.Accept(this);
				}
			}
		}

		public void Visit(FreeStringReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleFreeStringReturnValue(carbonObject);
		}

		public void Visit(ListDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleListDataItem(carbonObject);
		}

		public void Visit(ListReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleListReturnValue(carbonObject);
		}

		public void Visit(SelectionDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSelectionDataItem(carbonObject);
		}

		public void Visit(SelectionDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSelectionDataItemPresentation(carbonObject);
		}

		public void Visit(ListDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleListDataItemPresentation(carbonObject);
		}

		public void Visit(BooleanReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBooleanReturnValue(carbonObject);
		}

		public void Visit(WebServiceCallStepPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWebServiceCallStepPresentation(carbonObject);
			// Shares the PresentationItem walk of StepPresentation, so the same item hooks fire
			// whether an item sits under a step presentation or a web service call step
			// presentation.
			if (carbonObject.PresentationItems != null) {
				foreach (PresentationItem item in carbonObject.PresentationItems) {
					item.Accept(this);
				}
			}
		}

		public void Visit(InputParameter carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleInputParameter(carbonObject);
			// The parameter hook runs before its provider's hook, so an override can note the
			// parameter and attribute the following provider hook to it.
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(DetailTextPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDetailTextPresentation(carbonObject);
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(GlobalHasSpecificFreeStringValueValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalHasSpecificFreeStringValueValidation(carbonObject);
		}

		public void Visit(GlobalHasSpecificBooleanValueValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalHasSpecificBooleanValueValidation(carbonObject);
		}

		public void Visit(GlobalHasSpecificChoiceValueValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalHasSpecificChoiceValueValidation(carbonObject);
			// Of the global validation overloads in this class, only this one walks a child: its
			// RequiredValue, which reaches whatever overload that value's Accept selects.
			if (carbonObject.RequiredValue != null) {
				carbonObject.RequiredValue.Accept(this);
			}
		}

		public void Visit(GlobalXorRequiredValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalXorRequiredValidation(carbonObject);
		}

		public void Visit(DataItemHasValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataItemHasValueProvider(carbonObject);
		}

		public void Visit(DataItemHasValuePresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataItemHasValuePresentation(carbonObject);
		}

		public void Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject);
		}

		public void Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject);
		}

		public void Visit(ChoiceHasSpecificValueCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoiceHasSpecificValueCondition(carbonObject);
		}

		public void Visit(ClaimValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleClaimValueProvider(carbonObject);
		}

		public void Visit(ConditionalValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConditionalValueProvider(carbonObject);
			// The true branch is walked before the false branch, each through its reference node.
			// Either branch may be null and is then skipped, while the other is still walked.
			if (carbonObject.TrueValueProviderReference != null) {
				carbonObject.TrueValueProviderReference.Accept(this);
			}
			if (carbonObject.FalseValueProviderReference != null) {
				carbonObject.FalseValueProviderReference.Accept(this);
			}
		}

		public void Visit(ConditionalTrueValueProviderReference carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConditionalTrueValueProviderReference(carbonObject);
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(ConditionalFalseValueProviderReference carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConditionalFalseValueProviderReference(carbonObject);
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(SodiumWorkflowRequestValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSodiumWorkflowRequestValueProvider(carbonObject);
			// Named data item providers are all walked, each with its wrapped provider, before any
			// data view item name.
			if (carbonObject.DataItemValueProviders != null) {
				foreach (NamedValueProvider item in carbonObject.DataItemValueProviders) {
					item.Accept(this);
				}
			}
			if (carbonObject.DataViewItemNames != null) {
				foreach (SodiumDataViewItemName item in carbonObject.DataViewItemNames) {
					item.Accept(this);
				}
			}
		}

		public void Visit(NamedValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleNamedValueProvider(carbonObject);
			// Each wrapping level adds one Visit frame, and the wrapped provider may itself nest
			// further providers.
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(SodiumDataViewItemName carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSodiumDataViewItemName(carbonObject);
		}

		public void Visit(DataItemValuePresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataItemValuePresentation(carbonObject);
		}

		public void Visit(WorkflowPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowPresentation(carbonObject);
		}

		public void Visit(SelectionReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSelectionReturnValue(carbonObject);
		}

		public void Visit(ChoiceReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleChoiceReturnValue(carbonObject);
		}

		public void Visit(CacheInstruction carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleCacheInstruction(carbonObject);
		}

		public void Visit(WorkflowInitiationParameter carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowInitiationParameter(carbonObject);
		}

		public void Visit(WorkflowOutputParameter carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowOutputParameter(carbonObject);
			// Unlike an initiation parameter, an output parameter has its provider walked, right
			// after the parameter's own hook.
			if (carbonObject.ValueProvider != null) {
				carbonObject.ValueProvider.Accept(this);
			}
		}

		public void Visit(WorkflowInitiationParameterValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleWorkflowInitiationParameterValueProvider(carbonObject);
		}

		public void Visit(GuidDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGuidDataItem(carbonObject);
		}

		public void Visit(GuidReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGuidReturnValue(carbonObject);
		}

		public void Visit(ConstantIntegerValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConstantIntegerValueProvider(carbonObject);
		}

		public void Visit(ConstantByteValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConstantByteValueProvider(carbonObject);
		}

		public void Visit(ConstantDoubleValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleConstantDoubleValueProvider(carbonObject);
		}

		public void Visit(ValidationPrerequisite carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleValidationPrerequisite(carbonObject);
			// The groups run through Visit(ConditionGroup), the same path a decision step's groups
			// take, so their conditions are walked too.
			if (carbonObject.ConditionGroups != null) {
				foreach (ConditionGroup item in carbonObject.ConditionGroups) {
					item.Accept(this);
				}
			}
		}

		public void Visit(GlobalStockIdTenantValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalStockIdTenantValidation(carbonObject);
		}

		public void Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject);
		}

		public void Visit(DataItemHasSpecificValueCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDataItemHasSpecificValueCondition(carbonObject);
		}

		public void Visit(VehicleDamageDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleDamageDataItem(carbonObject);
		}

		public void Visit(VehicleDamageDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleDamageDataItemPresentation(carbonObject);
		}

		public void Visit(VehicleDamageReturnValue carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleDamageReturnValue(carbonObject);
		}

		public void Visit(ImageDataItemSignaturePresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleImageDataItemSignaturePresentation(carbonObject);
		}

		public void Visit(TernaryDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleTernaryDataItem(carbonObject);
		}

		public void Visit(TernaryDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleTernaryDataItemPresentation(carbonObject);
		}

		public void Visit(IconPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleIconPresentation(carbonObject);
			// The dynamic URI provider is optional; an icon without one ends at its own hook.
			if (carbonObject.DynamicUriValueProvider != null) {
				carbonObject.DynamicUriValueProvider.Accept(this);
			}
		}

		public void Visit(VehicleIdentificationDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleIdentificationDataItem(carbonObject);
			if (carbonObject.VehicleIdentificationValidations != null) {
				foreach (VehicleIdentificationValidation item in carbonObject.VehicleIdentificationValidations) {
					item.Accept(this);
				}
			}
		}

		public void Visit(GlobalVehicleIdentificationCompleteValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleGlobalVehicleIdentificationCompleteValidation(carbonObject);
		}

		public void Visit(VehicleIdentificationDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleIdentificationDataItemPresentation(carbonObject);
		}

		public void Visit(VehicleIdentificationValueProvider carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleIdentificationValueProvider(carbonObject);
		}

		public void Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject);
		}

		public void Visit(StockTakeDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStockTakeDataItem(carbonObject);
		}

		public void Visit(StockTakeDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleStockTakeDataItemPresentation(carbonObject);
		}

		public void Visit(ComparisonCondition carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleComparisonCondition(carbonObject);
			// Left side before right, each walked fully. A null side is skipped while the other
			// side is still visited.
			if (carbonObject.LeftValueProvider != null) {
				carbonObject.LeftValueProvider.Accept(this);
			}
			if (carbonObject.RightValueProvider != null) {
				carbonObject.RightValueProvider.Accept(this);
			}
		}

		public void Visit(DateTimeDataItem carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDateTimeDataItem(carbonObject);
		}

		public void Visit(DateTimeDataItemPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleDateTimeDataItemPresentation(carbonObject);
		}

		public void Visit(SeparatorPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleSeparatorPresentation(carbonObject);
		}

		public void Visit(BarcodeDisplayPresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBarcodeDisplayPresentation(carbonObject);
			// The barcode's data provider is walked here; the capture presentation below has no
			// child walked.
			if (carbonObject.DataValueProvider != null) {
				carbonObject.DataValueProvider.Accept(this);
			}
		}

		public void Visit(BarcodeCapturePresentation carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleBarcodeCapturePresentation(carbonObject);
		}

		/// <summary>
		/// Reached through DataCaptureStep in this class and ends at its own hook.
		/// </summary>
		public void Visit(RegexAssignment carbonObject) {
			if (carbonObject == null) throw new ArgumentNullException(nameof(carbonObject));
			HandleRegexAssignment(carbonObject);
		}

		/// <summary>
		/// Protected, since only subclasses can be created. It does no setup, and a subclass
		/// constructor calls it implicitly.
		/// </summary>
		protected PreorderVisitor() {
		}
	}
}
