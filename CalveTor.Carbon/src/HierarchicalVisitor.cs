/*
 * Routes model objects handed to the visitor interface to handlers that a subclass can override at
 * any level of generality. Every public Visit overload rejects null with ArgumentNullException and
 * then calls the Handle method for its parameter type. Each Handle method by default forwards to a
 * more general one, so a call climbs through levels such as data item and named object up to
 * HandleCarbonObject, which throws NotSupportedException. The first override met on the way up
 * takes the call and decides whether to continue by calling base. Visit acts only on the object it
 * is given and does not descend into that object's children.
 */
namespace CalveTor.Carbon
{
    using System;

    /// <summary>
    /// Abstract and declares no fields, so all behaviour and any state come from a subclass. Every
    /// default chain ends in the throwing HandleCarbonObject, so a subclass must override some
    /// handler on the route of each object type it expects to receive, or those Visit calls fail.
    /// </summary>
    public abstract class HierarchicalVisitor : ICarbonVisitor
    {
        /// <summary>
        /// None of the Visit overloads is virtual, so a subclass cannot change the null check or
        /// the choice of first handler; it changes behaviour only through the Handle methods. The
        /// compiler picks the overload from the argument's static type, so a CarbonModel held in a
        /// variable of a more general type cannot bind to this overload.
        /// </summary>
        public void Visit(CarbonModel carbonObject)
        {
            // The guard runs before any handler, so handlers reached through Visit never receive
            // null. The same guard repeats in every overload below.
            if (carbonObject == null)
            {
                // The string is the parameter name, so ParamName reads carbonObject whichever
                // overload threw.
                throw new ArgumentNullException("carbonObject");
            }

            // By default a model climbs HandleCarbonModel, then HandleNamedCarbonObject, then
            // HandleCarbonObject, and throws there unless one of those three is overridden.
            HandleCarbonModel(carbonObject);
        }

        public void Visit(DataGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Data groups take the same route as models: HandleDataGroup, then
            // HandleNamedCarbonObject, then the throwing top handler.
            HandleDataGroup(carbonObject);
        }

        public void Visit(FreeStringDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Free strings pass through HandleDataItem on the way up. That level is shared by
            // every data item type, so one override there covers them all unless a more specific
            // handler is also overridden.
            HandleFreeStringDataItem(carbonObject);
        }

        public void Visit(ImageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleImageDataItem(carbonObject);
        }

        public void Visit(GlobalRegularExpressionValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Worked route: HandleGlobalRegularExpressionValidation, HandleGlobalStringValidation,
            // HandleGlobalValidation, HandleNamedCarbonObject, HandleCarbonObject, five handlers
            // in all. An override at any of them stops the climb there unless it calls base.
            HandleGlobalRegularExpressionValidation(carbonObject);
        }

        public void Visit(EndStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // End steps meet data capture, decision and web service call steps at HandleStep
            // before reaching the named-object level.
            HandleEndStep(carbonObject);
        }

        public void Visit(DataCaptureStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDataCaptureStep(carbonObject);
        }

        public void Visit(WorkflowLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Workflow logic has no intermediate level; its handler goes straight to
            // HandleCarbonObject. Only an override of HandleWorkflowLogic or of the top handler
            // keeps this call from throwing.
            HandleWorkflowLogic(carbonObject);
        }

        public void Visit(GlobalValidationLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Like workflow logic, this skips HandleNamedCarbonObject and HandleGlobalValidation,
            // so overriding either of those does not catch it.
            HandleGlobalValidationLogic(carbonObject);
        }

        public void Visit(Workflow carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Workflows go to HandleNamedCarbonObject directly, with no shared level in between.
            HandleWorkflow(carbonObject);
        }

        public void Visit(DecisionStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDecisionStep(carbonObject);
        }

        public void Visit(Presentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandlePresentation(carbonObject);
        }

        public void Visit(StepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // A step presentation passes through none of HandlePresentation,
            // HandlePresentationItem or HandleNamedCarbonObject; its default goes straight to the
            // top handler.
            HandleStepPresentation(carbonObject);
        }

        public void Visit(FreeStringDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Most presentation types, this one included, climb through
            // HandleCaptionedPresentationItem and then HandlePresentationItem. Overriding the
            // captioned level therefore covers them in one place.
            HandleFreeStringDataItemPresentation(carbonObject);
        }

        public void Visit(ImageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleImageDataItemPresentation(carbonObject);
        }

        public void Visit(CaptionText carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Caption text joins at HandlePresentationItem and skips the captioned level, so an
            // override of HandleCaptionedPresentationItem alone does not handle it.
            HandleCaptionText(carbonObject);
        }

        public void Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This reference type climbs through HandleFreeStringValidation, not through any
            // global validation handler. Overriding HandleGlobalStringValidation or
            // HandleGlobalValidation therefore leaves it unhandled.
            HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject);
        }

        public void Visit(ConditionGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Condition groups go straight to the top handler and never pass HandleCondition, so
            // overriding HandleCondition leaves groups unhandled.
            HandleConditionGroup(carbonObject);
        }

        public void Visit(IsActiveWorkflowCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Single conditions such as this one meet at HandleCondition. That handler then
            // forwards to the top handler without passing the named-object level.
            HandleIsActiveWorkflowCondition(carbonObject);
        }

        public void Visit(HasValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleHasValueCondition(carbonObject);
        }

        public void Visit(GlobalRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Required validation climbs HandleGlobalGenericValidation, HandleGlobalValidation and
            // HandleNamedCarbonObject before the top handler.
            HandleGlobalRequiredValidation(carbonObject);
        }

        public void Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This reference climbs through HandleGenericValidation only and stays apart from the
            // global generic validation branch.
            HandleGenericValidationReferenceGlobalGenericValidation(carbonObject);
        }

        public void Visit(BooleanDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Boolean data items share HandleDataItem with the other data item types.
            HandleBooleanDataItem(carbonObject);
        }

        public void Visit(BooleanDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleBooleanDataItemPresentation(carbonObject);
        }

        public void Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleLicenseDiskDataItem(carbonObject);
        }

        public void Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleLicenseDiskDataItemPresentation(carbonObject);
        }

        public void Visit(ChoiceDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleChoiceDataItem(carbonObject);
        }

        public void Visit(ChoiceDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleChoiceDataItemPresentation(carbonObject);
        }

        public void Visit(Choice carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // A Choice goes straight to the top handler. It shares no level with ChoiceDataItem or
            // with the choice validations.
            HandleChoice(carbonObject);
        }

        public void Visit(IsSetCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleIsSetCondition(carbonObject);
        }

        public void Visit(StockIdDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleStockIdDataItem(carbonObject);
        }

        public void Visit(StockIdDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleStockIdDataItemPresentation(carbonObject);
        }

        public void Visit(WorkflowUploadPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The upload presentation joins at HandleNamedCarbonObject and bypasses
            // HandlePresentation and both presentation item levels.
            HandleWorkflowUploadPresentation(carbonObject);
        }

        public void Visit(WebServiceCallStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Web service call steps share HandleStep with the other steps.
            HandleWebServiceCallStep(carbonObject);
        }

        public void Visit(ConcatenatedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Value providers such as this one meet at HandleValueProvider, which forwards to the
            // top handler without passing the named-object level.
            HandleConcatenatedTextValueProvider(carbonObject);
        }

        public void Visit(ConstantTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleConstantTextValueProvider(carbonObject);
        }

        public void Visit(DataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDataItemValueProvider(carbonObject);
        }

        public void Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleRegularExpressionDataItemValueProvider(carbonObject);
        }

        public void Visit(FormattedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleFormattedTextValueProvider(carbonObject);
        }

        public void Visit(FreeStringReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Return values meet at HandleReturnValue and then climb through
            // HandleNamedCarbonObject.
            HandleFreeStringReturnValue(carbonObject);
        }

        public void Visit(ListDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleListDataItem(carbonObject);
        }

        public void Visit(ListReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleListReturnValue(carbonObject);
        }

        public void Visit(SelectionDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleSelectionDataItem(carbonObject);
        }

        public void Visit(SelectionDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleSelectionDataItemPresentation(carbonObject);
        }

        public void Visit(ListDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleListDataItemPresentation(carbonObject);
        }

        public void Visit(BooleanReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleBooleanReturnValue(carbonObject);
        }

        public void Visit(WebServiceCallStepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Like the upload presentation, this one joins at the named-object level rather than
            // at any presentation level.
            HandleWebServiceCallStepPresentation(carbonObject);
        }

        public void Visit(InputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Input parameters go to HandleNamedCarbonObject with no level in between.
            HandleInputParameter(carbonObject);
        }

        public void Visit(DetailTextPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDetailTextPresentation(carbonObject);
        }

        public void Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleGlobalHasSpecificFreeStringValueValidation(carbonObject);
        }

        public void Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleGlobalHasSpecificBooleanValueValidation(carbonObject);
        }

        public void Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The three has-specific-value validations split by kind. Free string goes through
            // HandleGlobalStringValidation, boolean through HandleGlobalBooleanValidation and
            // choice through HandleGlobalChoiceValidation. All three then meet at
            // HandleGlobalValidation.
            HandleGlobalHasSpecificChoiceValueValidation(carbonObject);
        }

        public void Visit(GlobalXorRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Xor required shares HandleGlobalGenericValidation with the required validation.
            HandleGlobalXorRequiredValidation(carbonObject);
        }

        public void Visit(DataItemHasValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Despite the data item in its name, this is routed as a value provider and never
            // passes HandleDataItem.
            HandleDataItemHasValueProvider(carbonObject);
        }

        public void Visit(DataItemHasValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed through the captioned presentation level; it never passes HandleDataItem.
            HandleDataItemHasValuePresentation(carbonObject);
        }

        public void Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject);
        }

        public void Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The boolean and choice reference validations each have their own level,
            // HandleBooleanValidation and HandleChoiceValidation. Both of those go straight to the
            // top handler.
            HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject);
        }

        public void Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed as a condition through HandleCondition, not through any choice handler.
            HandleChoiceHasSpecificValueCondition(carbonObject);
        }

        public void Visit(ClaimValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleClaimValueProvider(carbonObject);
        }

        public void Visit(ConditionalValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleConditionalValueProvider(carbonObject);
        }

        public void Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Both conditional reference types go straight to the top handler and skip
            // HandleValueProvider. Overriding the value provider level therefore handles
            // ConditionalValueProvider but not these two.
            HandleConditionalTrueValueProviderReference(carbonObject);
        }

        public void Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleConditionalFalseValueProviderReference(carbonObject);
        }

        public void Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleSodiumWorkflowRequestValueProvider(carbonObject);
        }

        public void Visit(NamedValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed through HandleValueProvider, not HandleNamedCarbonObject.
            HandleNamedValueProvider(carbonObject);
        }

        public void Visit(SodiumDataViewItemName carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Goes straight to the top handler; no shared level catches it.
            HandleSodiumDataViewItemName(carbonObject);
        }

        public void Visit(DataItemValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed through the captioned presentation level. HandleDataItemValueProvider, by
            // contrast, goes through the value provider level.
            HandleDataItemValuePresentation(carbonObject);
        }

        public void Visit(WorkflowPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Joins at the named-object level and bypasses HandlePresentation.
            HandleWorkflowPresentation(carbonObject);
        }

        public void Visit(SelectionReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleSelectionReturnValue(carbonObject);
        }

        public void Visit(ChoiceReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleChoiceReturnValue(carbonObject);
        }

        public void Visit(CacheInstruction carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Cache instructions go straight to the top handler.
            HandleCacheInstruction(carbonObject);
        }

        public void Visit(WorkflowInitiationParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleWorkflowInitiationParameter(carbonObject);
        }

        public void Visit(WorkflowOutputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Initiation parameters pass through HandleNamedCarbonObject but output parameters do
            // not. An override of the named-object level covers only the former.
            HandleWorkflowOutputParameter(carbonObject);
        }

        public void Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed as a value provider, separately from WorkflowInitiationParameter itself.
            HandleWorkflowInitiationParameterValueProvider(carbonObject);
        }

        public void Visit(GuidDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleGuidDataItem(carbonObject);
        }

        public void Visit(GuidReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Guid return values share HandleReturnValue with the other return value types.
            HandleGuidReturnValue(carbonObject);
        }

        public void Visit(ConstantIntegerValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The integer, byte and double constant providers all meet at HandleValueProvider, as
            // does the constant text provider.
            HandleConstantIntegerValueProvider(carbonObject);
        }

        public void Visit(ConstantByteValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleConstantByteValueProvider(carbonObject);
        }

        public void Visit(ConstantDoubleValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleConstantDoubleValueProvider(carbonObject);
        }

        public void Visit(ValidationPrerequisite carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Validation prerequisites go straight to the top handler.
            HandleValidationPrerequisite(carbonObject);
        }

        public void Visit(GlobalStockIdTenantValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleGlobalStockIdTenantValidation(carbonObject);
        }

        public void Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The tenant validation above climbs HandleGlobalStockIdValidation and then
            // HandleGlobalValidation. This reference type takes HandleStockIdValidation instead
            // and skips the global branch.
            HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject);
        }

        public void Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDataItemHasSpecificValueCondition(carbonObject);
        }

        public void Visit(VehicleDamageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleDamageDataItem(carbonObject);
        }

        public void Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleDamageDataItemPresentation(carbonObject);
        }

        public void Visit(VehicleDamageReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Vehicle damage return values share HandleReturnValue with the other return values.
            HandleVehicleDamageReturnValue(carbonObject);
        }

        public void Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Signature presentations go through the captioned level like
            // ImageDataItemPresentation. The two handlers are separate, so each can be overridden
            // on its own.
            HandleImageDataItemSignaturePresentation(carbonObject);
        }

        public void Visit(TernaryDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleTernaryDataItem(carbonObject);
        }

        public void Visit(TernaryDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleTernaryDataItemPresentation(carbonObject);
        }

        public void Visit(IconPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleIconPresentation(carbonObject);
        }

        public void Visit(VehicleIdentificationDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleIdentificationDataItem(carbonObject);
        }

        public void Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Complete validation climbs HandleGlobalVehicleIdentificationValidation and then
            // HandleGlobalValidation.
            HandleGlobalVehicleIdentificationCompleteValidation(carbonObject);
        }

        public void Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleIdentificationDataItemPresentation(carbonObject);
        }

        public void Visit(VehicleIdentificationValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleVehicleIdentificationValueProvider(carbonObject);
        }

        public void Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This reference type climbs HandleVehicleIdentificationValidation and then the top
            // handler, bypassing the global branch.
            HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject);
        }

        public void Visit(StockTakeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleStockTakeDataItem(carbonObject);
        }

        public void Visit(StockTakeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleStockTakeDataItemPresentation(carbonObject);
        }

        public void Visit(ComparisonCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Comparison conditions share HandleCondition with the other single conditions.
            HandleComparisonCondition(carbonObject);
        }

        public void Visit(DateTimeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDateTimeDataItem(carbonObject);
        }

        public void Visit(DateTimeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleDateTimeDataItemPresentation(carbonObject);
        }

        public void Visit(SeparatorPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Separators join at HandlePresentationItem and skip the captioned level, as caption
            // text does.
            HandleSeparatorPresentation(carbonObject);
        }

        public void Visit(BarcodeDisplayPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            HandleBarcodeDisplayPresentation(carbonObject);
        }

        public void Visit(BarcodeCapturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Both barcode presentations climb through HandleCaptionedPresentationItem.
            HandleBarcodeCapturePresentation(carbonObject);
        }

        public void Visit(RegexAssignment carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Routed to the named-object level, not through any regular expression validation or
            // value provider handler.
            HandleRegexAssignment(carbonObject);
        }

        /// <summary>
        /// Each handler calls the next through this, and those calls are virtual. A subclass
        /// calling base.HandleCarbonModel therefore still lands on its own override of
        /// HandleNamedCarbonObject, if it has one, rather than on the default here.
        /// </summary>
        protected virtual void HandleCarbonModel(CarbonModel carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleDataGroup(DataGroup carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Shared level for every Handle method named after a data item type in this class, from
        /// free string through date time. No Visit overload calls it directly; within this class it
        /// is reached only by forwarding.
        /// </summary>
        protected virtual void HandleDataItem(DataItem carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// An override here that does not call base keeps free strings away from HandleDataItem and
        /// everything above it.
        /// </summary>
        protected virtual void HandleFreeStringDataItem(FreeStringDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleImageDataItem(ImageDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Meeting point for the string, generic, boolean, choice, stock id and vehicle
        /// identification global branches. An override here handles all global validations and
        /// leaves the per-item reference validations, which take other routes, unaffected.
        /// </summary>
        protected virtual void HandleGlobalValidation(GlobalValidation carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Reached from the regular expression and has-specific-free-string-value validations.
        /// </summary>
        protected virtual void HandleGlobalStringValidation(GlobalStringValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject)
        {
            this.HandleGlobalStringValidation(carbonObject);
        }

        /// <summary>
        /// Reached from the end, data capture, decision and web service call step handlers.
        /// </summary>
        protected virtual void HandleStep(Step carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleEndStep(EndStep carbonObject)
        {
            this.HandleStep(carbonObject);
        }

        protected virtual void HandleDataCaptureStep(DataCaptureStep carbonObject)
        {
            this.HandleStep(carbonObject);
        }

        protected virtual void HandleWorkflowLogic(WorkflowLogic carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleGlobalValidationLogic(GlobalValidationLogic carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleWorkflow(Workflow carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleDecisionStep(DecisionStep carbonObject)
        {
            this.HandleStep(carbonObject);
        }

        /// <summary>
        /// Only the Presentation overload of Visit leads here. Step, workflow, upload and web
        /// service call step presentations take other routes.
        /// </summary>
        protected virtual void HandlePresentation(Presentation carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleStepPresentation(StepPresentation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Reached from caption text, separators and the captioned level. It forwards to the top
        /// handler without passing HandleNamedCarbonObject, so by default presentation items are
        /// never handled as named objects.
        /// </summary>
        protected virtual void HandlePresentationItem(PresentationItem carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleCaptionText(CaptionText carbonObject)
        {
            this.HandlePresentationItem(carbonObject);
        }

        /// <summary>
        /// Reached only from the free string reference validation handler; goes straight to the top
        /// handler.
        /// </summary>
        protected virtual void HandleFreeStringValidation(FreeStringValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            this.HandleFreeStringValidation(carbonObject);
        }

        protected virtual void HandleConditionGroup(ConditionGroup carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Reached from the is-active-workflow, has-value, is-set, choice-has-specific-value,
        /// data-item-has-specific-value and comparison conditions. Condition groups do not come
        /// through here.
        /// </summary>
        protected virtual void HandleCondition(Condition carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        protected virtual void HandleHasValueCondition(HasValueCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Top of every chain. The message names no concrete type, so the Handle calls on the
        /// exception's stack show which object fell through. A subclass that overrides this turns
        /// it into a catch-all; an empty override makes unhandled objects pass silently instead of
        /// failing.
        /// </summary>
        protected virtual void HandleCarbonObject(CarbonObject carbonObject)
        {
            throw new NotSupportedException("No supported handler for CarbonObject found");
        }

        /// <summary>
        /// Reached from the required and xor required validations.
        /// </summary>
        protected virtual void HandleGlobalGenericValidation(GlobalGenericValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject)
        {
            this.HandleGlobalGenericValidation(carbonObject);
        }

        /// <summary>
        /// Reached only from the generic validation reference handler.
        /// </summary>
        protected virtual void HandleGenericValidation(GenericValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            this.HandleGenericValidation(carbonObject);
        }

        /// <summary>
        /// The widest shared level below the top. Models, groups, data items, global validations,
        /// steps, workflows, the presentation, return values, input and initiation parameters,
        /// several presentations and regex assignments all pass here. Value providers, conditions,
        /// presentation items and the reference validations do not.
        /// </summary>
        protected virtual void HandleNamedCarbonObject(NamedCarbonObject carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleBooleanDataItem(BooleanDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleChoiceDataItem(ChoiceDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleChoice(Choice carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleIsSetCondition(IsSetCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Shared by the data item presentations and by the detail text, data item value,
        /// has-value, icon, signature and barcode presentations. It then forwards to
        /// HandlePresentationItem, where caption text and separators join one level up.
        /// </summary>
        protected virtual void HandleCaptionedPresentationItem(CaptionedPresentationItem carbonObject)
        {
            this.HandlePresentationItem(carbonObject);
        }

        protected virtual void HandleStockIdDataItem(StockIdDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Web service call steps join the other steps at HandleStep.
        /// </summary>
        protected virtual void HandleWebServiceCallStep(WebServiceCallStep carbonObject)
        {
            this.HandleStep(carbonObject);
        }

        protected virtual void HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleDataItemValueProvider(DataItemValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Reached from the free string, list, boolean, selection, choice, guid and vehicle damage
        /// return values, then forwards to the named-object level.
        /// </summary>
        protected virtual void HandleReturnValue(ReturnValue carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleFreeStringReturnValue(FreeStringReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleListDataItem(ListDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleListReturnValue(ListReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleSelectionDataItem(SelectionDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleListDataItemPresentation(ListDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleBooleanReturnValue(BooleanReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleInputParameter(InputParameter carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleDetailTextPresentation(DetailTextPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            this.HandleGlobalStringValidation(carbonObject);
        }

        protected virtual void HandleGlobalBooleanValidation(GlobalBooleanValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            this.HandleGlobalBooleanValidation(carbonObject);
        }

        protected virtual void HandleGlobalChoiceValidation(GlobalChoiceValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            this.HandleGlobalChoiceValidation(carbonObject);
        }

        /// <summary>
        /// Xor required and required validation meet here, one level below HandleGlobalValidation.
        /// </summary>
        protected virtual void HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject)
        {
            this.HandleGlobalGenericValidation(carbonObject);
        }

        protected virtual void HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleBooleanValidation(BooleanValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            this.HandleBooleanValidation(carbonObject);
        }

        protected virtual void HandleChoiceValidation(ChoiceValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            this.HandleChoiceValidation(carbonObject);
        }

        protected virtual void HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        /// <summary>
        /// Reached from every Handle method for a value provider type, including the named and
        /// conditional providers. The two conditional reference types do not come through here. It
        /// forwards straight to the top handler.
        /// </summary>
        protected virtual void HandleValueProvider(ValueProvider carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleClaimValueProvider(ClaimValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleConditionalValueProvider(ConditionalValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Skips HandleValueProvider, and an override of HandleConditionalValueProvider does not
        /// cover it either.
        /// </summary>
        protected virtual void HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Forwards to the value provider level, not to HandleNamedCarbonObject.
        /// </summary>
        protected virtual void HandleNamedValueProvider(NamedValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleDataItemValuePresentation(DataItemValuePresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleWorkflowPresentation(WorkflowPresentation carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        protected virtual void HandleSelectionReturnValue(SelectionReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleChoiceReturnValue(ChoiceReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleCacheInstruction(CacheInstruction carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Unlike the initiation parameter, this skips the named-object level.
        /// </summary>
        protected virtual void HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleGuidDataItem(GuidDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleGuidReturnValue(GuidReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        protected virtual void HandleValidationPrerequisite(ValidationPrerequisite carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// Reached from the tenant validation; joins the global validation branch.
        /// </summary>
        protected virtual void HandleGlobalStockIdValidation(GlobalStockIdValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject)
        {
            this.HandleGlobalStockIdValidation(carbonObject);
        }

        /// <summary>
        /// Reached from the stock id reference validation; goes straight to the top handler.
        /// </summary>
        protected virtual void HandleStockIdValidation(StockIdValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            this.HandleStockIdValidation(carbonObject);
        }

        protected virtual void HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        protected virtual void HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject)
        {
            this.HandleReturnValue(carbonObject);
        }

        protected virtual void HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleTernaryDataItem(TernaryDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleIconPresentation(IconPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        /// <summary>
        /// Reached from the complete validation; joins the global validation branch.
        /// </summary>
        protected virtual void HandleGlobalVehicleIdentificationValidation(GlobalVehicleIdentificationValidation carbonObject)
        {
            this.HandleGlobalValidation(carbonObject);
        }

        protected virtual void HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            this.HandleGlobalVehicleIdentificationValidation(carbonObject);
        }

        protected virtual void HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject)
        {
            this.HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Reached from the vehicle identification reference validation; goes straight to the top
        /// handler.
        /// </summary>
        protected virtual void HandleVehicleIdentificationValidation(VehicleIdentificationValidation carbonObject)
        {
            this.HandleCarbonObject(carbonObject);
        }

        protected virtual void HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            this.HandleVehicleIdentificationValidation(carbonObject);
        }

        protected virtual void HandleStockTakeDataItem(StockTakeDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleComparisonCondition(ComparisonCondition carbonObject)
        {
            this.HandleCondition(carbonObject);
        }

        protected virtual void HandleDateTimeDataItem(DateTimeDataItem carbonObject)
        {
            this.HandleDataItem(carbonObject);
        }

        protected virtual void HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Separators skip the captioned level and land directly on HandlePresentationItem.
        /// </summary>
        protected virtual void HandleSeparatorPresentation(SeparatorPresentation carbonObject)
        {
            this.HandlePresentationItem(carbonObject);
        }

        protected virtual void HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual void HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject)
        {
            this.HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// Regex assignments end at the named-object level and then the top handler.
        /// </summary>
        protected virtual void HandleRegexAssignment(RegexAssignment carbonObject)
        {
            this.HandleNamedCarbonObject(carbonObject);
        }
    }
}
