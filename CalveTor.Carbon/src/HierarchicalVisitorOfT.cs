/*
 * Turns a call on any of the concrete model types into a result of type T in two stages. Each
 * public Visit overload rejects a null argument and calls the Handle method for that exact type.
 * Each Handle method, unless a subclass overrides it, forwards to a more general handler such as
 * HandleDataItem, HandleStep or HandleValueProvider. Every chain ends at HandleCarbonObject, whose
 * default throws NotSupportedException. A subclass overrides only the handlers at the level of
 * detail it needs, and since no fields are declared, the order of calls does not matter.
 */
using System;

namespace CalveTor.Carbon
{
    /// <summary>
    /// Abstract even though it declares no abstract members, so a subclass that overrides nothing
    /// still compiles but throws NotSupportedException on every Visit. Overriding one Handle method
    /// changes the result for every type whose chain passes through it and that has no more
    /// specific override of its own.
    /// </summary>
    public abstract class HierarchicalVisitor<T> : ICarbonVisitor<T>
    {
        // if type passed in is Foo, then call HandleFoo 
        // HandleFoo will default to calling into its parent type, unless overridden by the enherited class.

        public T Visit(CarbonModel carbonObject)
        {
            // Every Visit overload repeats this guard, so a Handle method reached through Visit
            // never receives null. A subclass that calls a Handle method directly bypasses the
            // check and must deal with null itself.
            if (carbonObject == null)
            {
                // The string is the parameter name, matching the overload's own parameter so the
                // exception points at the caller's argument.
                throw new ArgumentNullException("carbonObject");
            }

            // The root model goes HandleCarbonModel, HandleNamedCarbonObject, HandleCarbonObject,
            // so a visitor that overrides none of those three throws here for the whole model.
            return HandleCarbonModel(carbonObject);
        }

        public T Visit(DataGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // DataGroup takes the short named route: HandleDataGroup, HandleNamedCarbonObject,
            // HandleCarbonObject. Overriding only the named level gives groups, models and
            // workflows one shared result.
            return HandleDataGroup(carbonObject);
        }

        public T Visit(FreeStringDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Trace: a FreeStringDataItem goes HandleFreeStringDataItem, HandleDataItem,
            // HandleNamedCarbonObject, HandleCarbonObject. The first of those four that a subclass
            // overrides produces the result, and if none is overridden the last one throws.
            return HandleFreeStringDataItem(carbonObject);
        }

        public T Visit(ImageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ImageDataItem shares the data item chain. Its presentation types go through
            // HandleCaptionedPresentationItem instead, so an override of HandleDataItem never
            // changes how the matching presentation is handled.
            return HandleImageDataItem(carbonObject);
        }

        public T Visit(GlobalRegularExpressionValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This is the longest chain here, five handlers deep:
            // HandleGlobalRegularExpressionValidation, HandleGlobalStringValidation,
            // HandleGlobalValidation, HandleNamedCarbonObject, HandleCarbonObject. An override at
            // any of those levels intercepts it.
            return HandleGlobalRegularExpressionValidation(carbonObject);
        }

        public T Visit(EndStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // EndStep, DataCaptureStep, DecisionStep and WebServiceCallStep all meet at
            // HandleStep, which is the single place to treat every step alike.
            return HandleEndStep(carbonObject);
        }

        public T Visit(DataCaptureStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDataCaptureStep(carbonObject);
        }

        public T Visit(WorkflowLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WorkflowLogic never passes through HandleNamedCarbonObject, because its handler goes
            // straight to HandleCarbonObject. A visitor that overrides only the named level still
            // throws for it.
            return HandleWorkflowLogic(carbonObject);
        }

        public T Visit(GlobalValidationLogic carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // GlobalValidationLogic does not join the HandleGlobalValidation chain despite the
            // shared word in its name. It falls directly to HandleCarbonObject.
            return HandleGlobalValidationLogic(carbonObject);
        }

        public T Visit(Workflow carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Workflow goes to the named level with no intermediate handler, so overriding
            // HandleWorkflow is the only way to single it out.
            return HandleWorkflow(carbonObject);
        }

        public T Visit(DecisionStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDecisionStep(carbonObject);
        }

        public T Visit(Presentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Only a Presentation itself reaches HandlePresentation. None of the other
            // presentation handlers in this class forward to it.
            return HandlePresentation(carbonObject);
        }

        public T Visit(StepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // StepPresentation skips both HandlePresentation and the presentation item handlers
            // and ends directly at HandleCarbonObject.
            return HandleStepPresentation(carbonObject);
        }

        public T Visit(FreeStringDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // A typical presentation chain is HandleFreeStringDataItemPresentation,
            // HandleCaptionedPresentationItem, HandlePresentationItem, HandleCarbonObject. It
            // skips HandleNamedCarbonObject entirely, so named-level overrides do not affect it.
            return HandleFreeStringDataItemPresentation(carbonObject);
        }

        public T Visit(ImageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleImageDataItemPresentation(carbonObject);
        }

        public T Visit(CaptionText carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // CaptionText joins the presentation item level directly and skips
            // HandleCaptionedPresentationItem. An override of the captioned level therefore leaves
            // caption text untouched.
            return HandleCaptionText(carbonObject);
        }

        public T Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This reference validation goes through HandleFreeStringValidation to
            // HandleCarbonObject. It is separate from the GlobalStringValidation chain that the
            // global validations use.
            return HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject);
        }

        public T Visit(ConditionGroup carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ConditionGroup goes straight to HandleCarbonObject, not HandleCondition, so
            // overriding HandleCondition does not cover groups.
            return HandleConditionGroup(carbonObject);
        }

        public T Visit(IsActiveWorkflowCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // This is one of six condition handlers that forward to HandleCondition; the others
            // are HasValue, IsSet, ChoiceHasSpecificValue, DataItemHasSpecificValue and
            // Comparison.
            return HandleIsActiveWorkflowCondition(carbonObject);
        }

        public T Visit(HasValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleHasValueCondition(carbonObject);
        }

        public T Visit(GlobalRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // GlobalRequiredValidation goes HandleGlobalGenericValidation, HandleGlobalValidation,
            // HandleNamedCarbonObject, HandleCarbonObject, and GlobalXorRequiredValidation shares
            // the same path.
            return HandleGlobalRequiredValidation(carbonObject);
        }

        public T Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The generic reference goes through HandleGenericValidation to HandleCarbonObject and
            // never reaches the global generic validation handlers.
            return HandleGenericValidationReferenceGlobalGenericValidation(carbonObject);
        }

        public T Visit(BooleanDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleBooleanDataItem(carbonObject);
        }

        public T Visit(BooleanDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleBooleanDataItemPresentation(carbonObject);
        }

        public T Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // VehicleLicenseDiskDataItem follows the standard data item chain, while its
            // presentation goes through the captioned presentation level.
            return HandleVehicleLicenseDiskDataItem(carbonObject);
        }

        public T Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleLicenseDiskDataItemPresentation(carbonObject);
        }

        public T Visit(ChoiceDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleChoiceDataItem(carbonObject);
        }

        public T Visit(ChoiceDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleChoiceDataItemPresentation(carbonObject);
        }

        public T Visit(Choice carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Choice falls directly to HandleCarbonObject, unlike ChoiceDataItem, which goes
            // through HandleDataItem.
            return HandleChoice(carbonObject);
        }

        public T Visit(IsSetCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleIsSetCondition(carbonObject);
        }

        public T Visit(StockIdDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleStockIdDataItem(carbonObject);
        }

        public T Visit(StockIdDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleStockIdDataItemPresentation(carbonObject);
        }

        public T Visit(WorkflowUploadPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WorkflowUploadPresentation goes to HandleNamedCarbonObject and bypasses every
            // presentation handler, so presentation-level overrides miss it.
            return HandleWorkflowUploadPresentation(carbonObject);
        }

        public T Visit(WebServiceCallStep carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WebServiceCallStep goes through HandleStep, but its presentation goes to
            // HandleNamedCarbonObject, so the two split at the first level.
            return HandleWebServiceCallStep(carbonObject);
        }

        public T Visit(ConcatenatedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The value providers go through HandleValueProvider and then straight to
            // HandleCarbonObject, skipping the named level.
            return HandleConcatenatedTextValueProvider(carbonObject);
        }

        public T Visit(ConstantTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleConstantTextValueProvider(carbonObject);
        }

        public T Visit(DataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDataItemValueProvider(carbonObject);
        }

        public T Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleRegularExpressionDataItemValueProvider(carbonObject);
        }

        public T Visit(FormattedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleFormattedTextValueProvider(carbonObject);
        }

        public T Visit(FreeStringReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // FreeStringReturnValue, like the other return values, goes through HandleReturnValue
            // and then the named level.
            return HandleFreeStringReturnValue(carbonObject);
        }

        public T Visit(ListDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleListDataItem(carbonObject);
        }

        public T Visit(ListReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleListReturnValue(carbonObject);
        }

        public T Visit(SelectionDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleSelectionDataItem(carbonObject);
        }

        public T Visit(SelectionDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleSelectionDataItemPresentation(carbonObject);
        }

        public T Visit(ListDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleListDataItemPresentation(carbonObject);
        }

        public T Visit(BooleanReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleBooleanReturnValue(carbonObject);
        }

        public T Visit(WebServiceCallStepPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WebServiceCallStepPresentation is handled as a named object, not as a presentation
            // item, so captioned or presentation item overrides do not apply.
            return HandleWebServiceCallStepPresentation(carbonObject);
        }

        public T Visit(InputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleInputParameter(carbonObject);
        }

        public T Visit(DetailTextPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDetailTextPresentation(carbonObject);
        }

        public T Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGlobalHasSpecificFreeStringValueValidation(carbonObject);
        }

        public T Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGlobalHasSpecificBooleanValueValidation(carbonObject);
        }

        public T Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGlobalHasSpecificChoiceValueValidation(carbonObject);
        }

        public T Visit(GlobalXorRequiredValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGlobalXorRequiredValidation(carbonObject);
        }

        public T Visit(DataItemHasValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // Despite the data item in its name, DataItemHasValueProvider follows the value
            // provider chain, not HandleDataItem.
            return HandleDataItemHasValueProvider(carbonObject);
        }

        public T Visit(DataItemHasValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDataItemHasValuePresentation(carbonObject);
        }

        public T Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // BooleanDataItemReferenceGlobalBooleanValidation goes through HandleBooleanValidation
            // to HandleCarbonObject. It is separate from GlobalBooleanValidation, which joins the
            // global validation chain.
            return HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject);
        }

        public T Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ChoiceDataItemReferenceGlobalChoiceValidation goes through HandleChoiceValidation
            // and then HandleCarbonObject, parallel to the Boolean reference above.
            return HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject);
        }

        public T Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleChoiceHasSpecificValueCondition(carbonObject);
        }

        public T Visit(ClaimValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleClaimValueProvider(carbonObject);
        }

        public T Visit(ConditionalValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ConditionalValueProvider joins HandleValueProvider, but its true and false
            // references below do not.
            return HandleConditionalValueProvider(carbonObject);
        }

        public T Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The true-branch reference ends directly at HandleCarbonObject, so overriding
            // HandleValueProvider does not cover it.
            return HandleConditionalTrueValueProviderReference(carbonObject);
        }

        public T Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The false-branch reference mirrors the true-branch one, falling straight to
            // HandleCarbonObject.
            return HandleConditionalFalseValueProviderReference(carbonObject);
        }

        public T Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleSodiumWorkflowRequestValueProvider(carbonObject);
        }

        public T Visit(NamedValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // NamedValueProvider follows the value provider chain and never reaches
            // HandleNamedCarbonObject, whatever its name suggests.
            return HandleNamedValueProvider(carbonObject);
        }

        public T Visit(SodiumDataViewItemName carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // SodiumDataViewItemName has no intermediate handler and falls to HandleCarbonObject.
            return HandleSodiumDataViewItemName(carbonObject);
        }

        public T Visit(DataItemValuePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDataItemValuePresentation(carbonObject);
        }

        public T Visit(WorkflowPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WorkflowPresentation is routed to the named level, not to HandlePresentation.
            return HandleWorkflowPresentation(carbonObject);
        }

        public T Visit(SelectionReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleSelectionReturnValue(carbonObject);
        }

        public T Visit(ChoiceReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleChoiceReturnValue(carbonObject);
        }

        public T Visit(CacheInstruction carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // CacheInstruction has no intermediate handler, so a visitor that does not override
            // HandleCacheInstruction or HandleCarbonObject throws here.
            return HandleCacheInstruction(carbonObject);
        }

        public T Visit(WorkflowInitiationParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WorkflowInitiationParameter goes to the named level, while WorkflowOutputParameter
            // below skips it. The two parameter kinds do not share a handler.
            return HandleWorkflowInitiationParameter(carbonObject);
        }

        public T Visit(WorkflowOutputParameter carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // WorkflowOutputParameter falls straight to HandleCarbonObject.
            return HandleWorkflowOutputParameter(carbonObject);
        }

        public T Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleWorkflowInitiationParameterValueProvider(carbonObject);
        }

        public T Visit(GuidDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGuidDataItem(carbonObject);
        }

        public T Visit(GuidReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleGuidReturnValue(carbonObject);
        }

        public T Visit(ConstantIntegerValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleConstantIntegerValueProvider(carbonObject);
        }

        public T Visit(ConstantByteValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleConstantByteValueProvider(carbonObject);
        }

        public T Visit(ConstantDoubleValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleConstantDoubleValueProvider(carbonObject);
        }

        public T Visit(ValidationPrerequisite carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ValidationPrerequisite is not part of any validation chain and ends directly at
            // HandleCarbonObject.
            return HandleValidationPrerequisite(carbonObject);
        }

        public T Visit(GlobalStockIdTenantValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // GlobalStockIdTenantValidation goes HandleGlobalStockIdValidation,
            // HandleGlobalValidation, HandleNamedCarbonObject, HandleCarbonObject.
            return HandleGlobalStockIdTenantValidation(carbonObject);
        }

        public T Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The stock id reference goes through HandleStockIdValidation to HandleCarbonObject,
            // apart from the global stock id chain.
            return HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject);
        }

        public T Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDataItemHasSpecificValueCondition(carbonObject);
        }

        public T Visit(VehicleDamageDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleDamageDataItem(carbonObject);
        }

        public T Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleDamageDataItemPresentation(carbonObject);
        }

        public T Visit(VehicleDamageReturnValue carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleDamageReturnValue(carbonObject);
        }

        public T Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The signature presentation goes to HandleCaptionedPresentationItem directly and
            // never passes through HandleImageDataItemPresentation. An override there does not
            // cover signatures.
            return HandleImageDataItemSignaturePresentation(carbonObject);
        }

        public T Visit(TernaryDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleTernaryDataItem(carbonObject);
        }

        public T Visit(TernaryDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleTernaryDataItemPresentation(carbonObject);
        }

        public T Visit(IconPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleIconPresentation(carbonObject);
        }

        public T Visit(VehicleIdentificationDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleIdentificationDataItem(carbonObject);
        }

        public T Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The completeness validation goes HandleGlobalVehicleIdentificationValidation,
            // HandleGlobalValidation, HandleNamedCarbonObject, HandleCarbonObject.
            return HandleGlobalVehicleIdentificationCompleteValidation(carbonObject);
        }

        public T Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleIdentificationDataItemPresentation(carbonObject);
        }

        public T Visit(VehicleIdentificationValueProvider carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleVehicleIdentificationValueProvider(carbonObject);
        }

        public T Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // The vehicle identification reference goes through
            // HandleVehicleIdentificationValidation to HandleCarbonObject, not through the global
            // chain.
            return HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject);
        }

        public T Visit(StockTakeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleStockTakeDataItem(carbonObject);
        }

        public T Visit(StockTakeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleStockTakeDataItemPresentation(carbonObject);
        }

        public T Visit(ComparisonCondition carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // ComparisonCondition joins the shared HandleCondition level with the other condition
            // types.
            return HandleComparisonCondition(carbonObject);
        }

        public T Visit(DateTimeDataItem carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDateTimeDataItem(carbonObject);
        }

        public T Visit(DateTimeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleDateTimeDataItemPresentation(carbonObject);
        }

        public T Visit(SeparatorPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // SeparatorPresentation goes to HandlePresentationItem directly and skips the
            // captioned level, like CaptionText.
            return HandleSeparatorPresentation(carbonObject);
        }

        public T Visit(BarcodeDisplayPresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleBarcodeDisplayPresentation(carbonObject);
        }

        public T Visit(BarcodeCapturePresentation carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            return HandleBarcodeCapturePresentation(carbonObject);
        }

        public T Visit(RegexAssignment carbonObject)
        {
            if (carbonObject == null)
            {
                throw new ArgumentNullException("carbonObject");
            }

            // RegexAssignment is the last overload and is handled as a named object with no
            // intermediate handler.
            return HandleRegexAssignment(carbonObject);
        }

        /// <summary>
        /// Override here to treat the root model apart from the other named objects, which
        /// otherwise share one result at HandleNamedCarbonObject.
        /// </summary>
        protected virtual T HandleCarbonModel(CarbonModel carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleDataGroup(DataGroup carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// No Visit overload calls this directly. It is reached only from the fourteen data item
        /// handlers: FreeString, Image, Boolean, VehicleLicenseDisk, Choice, StockId, List,
        /// Selection, Guid, VehicleDamage, Ternary, VehicleIdentification, StockTake and DateTime.
        /// </summary>
        protected virtual T HandleDataItem(DataItem carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleFreeStringDataItem(FreeStringDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleImageDataItem(ImageDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        /// <summary>
        /// This shared global validation level has no Visit overload of its own. It is reached from
        /// six intermediate handlers: String, Generic, Boolean, Choice, StockId and
        /// VehicleIdentification global validations.
        /// </summary>
        protected virtual T HandleGlobalValidation(GlobalValidation carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// This level is reached from the regular expression and the has-specific-free-string-value
        /// validations, so one override here covers both.
        /// </summary>
        protected virtual T HandleGlobalStringValidation(GlobalStringValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject)
        {
            return HandleGlobalStringValidation(carbonObject);
        }

        /// <summary>
        /// This level has no Visit overload and is reached only from the four step handlers, so
        /// overriding it handles every step kind that lacks its own override.
        /// </summary>
        protected virtual T HandleStep(Step carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleEndStep(EndStep carbonObject)
        {
            return HandleStep(carbonObject);
        }

        protected virtual T HandleDataCaptureStep(DataCaptureStep carbonObject)
        {
            return HandleStep(carbonObject);
        }

        /// <summary>
        /// Because this goes straight to HandleCarbonObject, WorkflowLogic needs this override or a
        /// HandleCarbonObject override to avoid the exception.
        /// </summary>
        protected virtual T HandleWorkflowLogic(WorkflowLogic carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleGlobalValidationLogic(GlobalValidationLogic carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleWorkflow(Workflow carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleDecisionStep(DecisionStep carbonObject)
        {
            return HandleStep(carbonObject);
        }

        /// <summary>
        /// This handler sees only Presentation instances, since no other handler in the class
        /// forwards here.
        /// </summary>
        protected virtual T HandlePresentation(Presentation carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Overriding this is the only way to handle StepPresentation without also changing the
        /// catch-all HandleCarbonObject.
        /// </summary>
        protected virtual T HandleStepPresentation(StepPresentation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// This level is reached from HandleCaptionText, HandleCaptionedPresentationItem and
        /// HandleSeparatorPresentation. Overriding it covers almost all presentation items at once.
        /// </summary>
        protected virtual T HandlePresentationItem(PresentationItem carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleCaptionText(CaptionText carbonObject)
        {
            return HandlePresentationItem(carbonObject);
        }

        /// <summary>
        /// The only caller in this class is the free string reference validation handler.
        /// </summary>
        protected virtual T HandleFreeStringValidation(FreeStringValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            return HandleFreeStringValidation(carbonObject);
        }

        protected virtual T HandleConditionGroup(ConditionGroup carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// The six condition handlers meet here; ConditionGroup does not.
        /// </summary>
        protected virtual T HandleCondition(Condition carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        protected virtual T HandleHasValueCondition(HasValueCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        /// <summary>
        /// This is the end of every chain and its default throws NotSupportedException. The message
        /// is fixed and does not name the visited type. A subclass that wants a fallback result for
        /// all unhandled types overrides this one method.
        /// </summary>
        protected virtual T HandleCarbonObject(CarbonObject carbonObject)
        {
            throw new NotSupportedException("No supported handler for CarbonObject found");
        }

        /// <summary>
        /// This level is shared by the Required and XorRequired global validations before they join
        /// HandleGlobalValidation.
        /// </summary>
        protected virtual T HandleGlobalGenericValidation(GlobalGenericValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject)
        {
            return HandleGlobalGenericValidation(carbonObject);
        }

        /// <summary>
        /// The only caller in this class is the generic reference validation handler.
        /// </summary>
        protected virtual T HandleGenericValidation(GenericValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            return HandleGenericValidation(carbonObject);
        }

        /// <summary>
        /// The many named types meet here before the final fallback, including models, groups, data
        /// items, steps, global validations, return values and several presentations. Value
        /// providers, conditions and presentation items do not pass this point.
        /// </summary>
        protected virtual T HandleNamedCarbonObject(NamedCarbonObject carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleBooleanDataItem(BooleanDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleChoiceDataItem(ChoiceDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// This is a separate handler from the choice data item, so the Choice entries of a choice
        /// item need their own override.
        /// </summary>
        protected virtual T HandleChoice(Choice carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleIsSetCondition(IsSetCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        /// <summary>
        /// Twenty presentation handlers forward here, and from here the chain goes to
        /// HandlePresentationItem and then HandleCarbonObject. Overriding this covers every
        /// captioned presentation without a specific override.
        /// </summary>
        protected virtual T HandleCaptionedPresentationItem(CaptionedPresentationItem carbonObject)
        {
            return HandlePresentationItem(carbonObject);
        }

        protected virtual T HandleStockIdDataItem(StockIdDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// This bypasses all presentation levels and goes to the named level.
        /// </summary>
        protected virtual T HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleWebServiceCallStep(WebServiceCallStep carbonObject)
        {
            return HandleStep(carbonObject);
        }

        protected virtual T HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleDataItemValueProvider(DataItemValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// Seven return value handlers meet here: FreeString, List, Boolean, Selection, Choice,
        /// Guid and VehicleDamage. From here they continue to HandleNamedCarbonObject.
        /// </summary>
        protected virtual T HandleReturnValue(ReturnValue carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleFreeStringReturnValue(FreeStringReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        protected virtual T HandleListDataItem(ListDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleListReturnValue(ListReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        protected virtual T HandleSelectionDataItem(SelectionDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleListDataItemPresentation(ListDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleBooleanReturnValue(BooleanReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// A step presentation here is handled at the named level, unlike StepPresentation, which
        /// skips it.
        /// </summary>
        protected virtual T HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleInputParameter(InputParameter carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleDetailTextPresentation(DetailTextPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            return HandleGlobalStringValidation(carbonObject);
        }

        /// <summary>
        /// The only caller is the has-specific-Boolean-value validation, which continues into
        /// HandleGlobalValidation.
        /// </summary>
        protected virtual T HandleGlobalBooleanValidation(GlobalBooleanValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            return HandleGlobalBooleanValidation(carbonObject);
        }

        /// <summary>
        /// The only caller is the has-specific-choice-value validation, which continues into
        /// HandleGlobalValidation.
        /// </summary>
        protected virtual T HandleGlobalChoiceValidation(GlobalChoiceValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            return HandleGlobalChoiceValidation(carbonObject);
        }

        protected virtual T HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject)
        {
            return HandleGlobalGenericValidation(carbonObject);
        }

        protected virtual T HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// This level is reached only from the Boolean reference validation and falls straight to
        /// HandleCarbonObject.
        /// </summary>
        protected virtual T HandleBooleanValidation(BooleanValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            return HandleBooleanValidation(carbonObject);
        }

        /// <summary>
        /// This level is reached only from the choice reference validation and falls straight to
        /// HandleCarbonObject.
        /// </summary>
        protected virtual T HandleChoiceValidation(ChoiceValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            return HandleChoiceValidation(carbonObject);
        }

        protected virtual T HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        /// <summary>
        /// Fifteen value provider handlers meet here. From here the chain skips the named level, so
        /// HandleNamedCarbonObject overrides never affect value providers.
        /// </summary>
        protected virtual T HandleValueProvider(ValueProvider carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleClaimValueProvider(ClaimValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleConditionalValueProvider(ConditionalValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// This does not join HandleValueProvider, so a visitor that handles value providers
        /// generically still throws for it unless this is overridden.
        /// </summary>
        protected virtual T HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// This behaves the same as the true-branch reference and needs its own override or a
        /// HandleCarbonObject override.
        /// </summary>
        protected virtual T HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleNamedValueProvider(NamedValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// This has no intermediate level, so this method is the only specific hook for it.
        /// </summary>
        protected virtual T HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleDataItemValuePresentation(DataItemValuePresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleWorkflowPresentation(WorkflowPresentation carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        protected virtual T HandleSelectionReturnValue(SelectionReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        protected virtual T HandleChoiceReturnValue(ChoiceReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        /// <summary>
        /// This has no intermediate level, so a visitor that never overrides this or
        /// HandleCarbonObject throws here.
        /// </summary>
        protected virtual T HandleCacheInstruction(CacheInstruction carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }

        /// <summary>
        /// Unlike the initiation parameter, this bypasses HandleNamedCarbonObject.
        /// </summary>
        protected virtual T HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleGuidDataItem(GuidDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleGuidReturnValue(GuidReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        protected virtual T HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        protected virtual T HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// This is not part of any validation chain, so validation-level overrides do not reach it.
        /// </summary>
        protected virtual T HandleValidationPrerequisite(ValidationPrerequisite carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        /// <summary>
        /// The only caller is the tenant validation handler, which continues into
        /// HandleGlobalValidation.
        /// </summary>
        protected virtual T HandleGlobalStockIdValidation(GlobalStockIdValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject)
        {
            return HandleGlobalStockIdValidation(carbonObject);
        }

        /// <summary>
        /// The only caller is the stock id reference handler, and this level falls to
        /// HandleCarbonObject.
        /// </summary>
        protected virtual T HandleStockIdValidation(StockIdValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            return HandleStockIdValidation(carbonObject);
        }

        protected virtual T HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        protected virtual T HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject)
        {
            return HandleReturnValue(carbonObject);
        }

        protected virtual T HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleTernaryDataItem(TernaryDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleIconPresentation(IconPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        /// <summary>
        /// The only caller is the completeness validation handler, which continues into
        /// HandleGlobalValidation.
        /// </summary>
        protected virtual T HandleGlobalVehicleIdentificationValidation(GlobalVehicleIdentificationValidation carbonObject)
        {
            return HandleGlobalValidation(carbonObject);
        }

        protected virtual T HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            return HandleGlobalVehicleIdentificationValidation(carbonObject);
        }

        protected virtual T HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject)
        {
            return HandleValueProvider(carbonObject);
        }

        /// <summary>
        /// The only caller is the vehicle identification reference handler, and this level falls to
        /// HandleCarbonObject.
        /// </summary>
        protected virtual T HandleVehicleIdentificationValidation(VehicleIdentificationValidation carbonObject)
        {
            return HandleCarbonObject(carbonObject);
        }

        protected virtual T HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            return HandleVehicleIdentificationValidation(carbonObject);
        }

        protected virtual T HandleStockTakeDataItem(StockTakeDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleComparisonCondition(ComparisonCondition carbonObject)
        {
            return HandleCondition(carbonObject);
        }

        protected virtual T HandleDateTimeDataItem(DateTimeDataItem carbonObject)
        {
            return HandleDataItem(carbonObject);
        }

        protected virtual T HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// This skips HandleCaptionedPresentationItem, so separators are not included in
        /// captioned-level overrides.
        /// </summary>
        protected virtual T HandleSeparatorPresentation(SeparatorPresentation carbonObject)
        {
            return HandlePresentationItem(carbonObject);
        }

        protected virtual T HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        protected virtual T HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject)
        {
            return HandleCaptionedPresentationItem(carbonObject);
        }

        /// <summary>
        /// This is handled as a named object and ends at HandleCarbonObject through
        /// HandleNamedCarbonObject.
        /// </summary>
        protected virtual T HandleRegexAssignment(RegexAssignment carbonObject)
        {
            return HandleNamedCarbonObject(carbonObject);
        }
    }
}
