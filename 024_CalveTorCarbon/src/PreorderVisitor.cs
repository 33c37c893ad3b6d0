namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A base class to implement a visitor returning objects of the type
    /// <typeparamref name="T"/>. It traverses the CarbonItem tree and invokes
    /// the respective preorder method, descending into child nodes last.
    /// The result of each visit is returned.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class PreorderVisitor<T> : ICarbonVisitor<IEnumerable<T>>
    {
        /// <summary>
        /// Invoked for <see cref="CarbonModel"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleCarbonModel(CarbonModel carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataGroup"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataGroup(DataGroup carbonObject);

        /// <summary>
        /// Invoked for <see cref="FreeStringDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleFreeStringDataItem(FreeStringDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="ImageDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleImageDataItem(ImageDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalRegularExpressionValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="EndStep"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleEndStep(EndStep carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataCaptureStep"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataCaptureStep(DataCaptureStep carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowLogic"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowLogic(WorkflowLogic carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalValidationLogic"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalValidationLogic(GlobalValidationLogic carbonObject);

        /// <summary>
        /// Invoked for <see cref="Workflow"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflow(Workflow carbonObject);

        /// <summary>
        /// Invoked for <see cref="DecisionStep"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDecisionStep(DecisionStep carbonObject);

        /// <summary>
        /// Invoked for <see cref="Presentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandlePresentation(Presentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="StepPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStepPresentation(StepPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="FreeStringDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ImageDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="CaptionText"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleCaptionText(CaptionText carbonObject);

        /// <summary>
        /// Invoked for <see cref="FreeStringDataItemReferenceGlobalStringValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConditionGroup"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConditionGroup(ConditionGroup carbonObject);

        /// <summary>
        /// Invoked for <see cref="IsActiveWorkflowCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="HasValueCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleHasValueCondition(HasValueCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalRequiredValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="GenericValidationReferenceGlobalGenericValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="BooleanDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBooleanDataItem(BooleanDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="BooleanDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleLicenseDiskDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleLicenseDiskDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ChoiceDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoiceDataItem(ChoiceDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="ChoiceDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="Choice"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoice(Choice carbonObject);

        /// <summary>
        /// Invoked for <see cref="IsSetCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleIsSetCondition(IsSetCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="StockIdDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStockIdDataItem(StockIdDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="StockIdDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowUploadPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="WebServiceCallStep"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWebServiceCallStep(WebServiceCallStep carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConcatenatedTextValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConstantTextValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataItemValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataItemValueProvider(DataItemValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="RegularExpressionDataItemValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="FormattedTextValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="FreeStringReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleFreeStringReturnValue(FreeStringReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="ListDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleListDataItem(ListDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="ListReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleListReturnValue(ListReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="SelectionDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSelectionDataItem(SelectionDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="SelectionDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ListDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleListDataItemPresentation(ListDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="BooleanReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBooleanReturnValue(BooleanReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="WebServiceCallStepPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="InputParameter"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleInputParameter(InputParameter carbonObject);

        /// <summary>
        /// Invoked for <see cref="DetailTextPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDetailTextPresentation(DetailTextPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalHasSpecificFreeStringValueValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalHasSpecificBooleanValueValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalHasSpecificChoiceValueValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalXorRequiredValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataItemHasValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataItemHasValuePresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="BooleanDataItemReferenceGlobalBooleanValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ChoiceDataItemReferenceGlobalChoiceValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ChoiceHasSpecificValueCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="ClaimValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleClaimValueProvider(ClaimValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConditionalValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConditionalValueProvider(ConditionalValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConditionalTrueValueProviderReference"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConditionalFalseValueProviderReference"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject);

        /// <summary>
        /// Invoked for <see cref="SodiumWorkflowRequestValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="NamedValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleNamedValueProvider(NamedValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="SodiumDataViewItemName"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataItemValuePresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataItemValuePresentation(DataItemValuePresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowPresentation(WorkflowPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="SelectionReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSelectionReturnValue(SelectionReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="ChoiceReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleChoiceReturnValue(ChoiceReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="CacheInstruction"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleCacheInstruction(CacheInstruction carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowInitiationParameter"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowOutputParameter"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject);

        /// <summary>
        /// Invoked for <see cref="WorkflowInitiationParameterValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="GuidDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGuidDataItem(GuidDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="GuidReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGuidReturnValue(GuidReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConstantIntegerValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConstantByteValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ConstantDoubleValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="ValidationPrerequisite"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleValidationPrerequisite(ValidationPrerequisite carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalStockIdTenantValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="StockIdDataItemReferenceGlobalStockIdValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="DataItemHasSpecificValueCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleDamageDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleDamageDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleDamageReturnValue"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject);

        /// <summary>
        /// Invoked for <see cref="ImageDataItemSignaturePresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="TernaryDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleTernaryDataItem(TernaryDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="TernaryDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="IconPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleIconPresentation(IconPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleIdentificationDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="GlobalVehicleIdentificationCompleteValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleIdentificationDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleIdentificationValueProvider"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject);

        /// <summary>
        /// Invoked for <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject);

        /// <summary>
        /// Invoked for <see cref="StockTakeDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStockTakeDataItem(StockTakeDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="StockTakeDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="ComparisonCondition"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleComparisonCondition(ComparisonCondition carbonObject);

        /// <summary>
        /// Invoked for <see cref="DateTimeDataItem"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDateTimeDataItem(DateTimeDataItem carbonObject);

        /// <summary>
        /// Invoked for <see cref="DateTimeDataItemPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="SeparatorPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleSeparatorPresentation(SeparatorPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="BarcodeDisplayPresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="BarcodeCapturePresentation"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject);

        /// <summary>
        /// Invoked for <see cref="RegexAssignment"/> instances. This implementation does not descend into child nodes.
        /// </summary>
        /// <param name="carbonObject">The Carbon object being visited.</param>
        /// <returns>The result of visiting <paramref name="carbonObject"/>.</returns>
        protected abstract IEnumerable<T> HandleRegexAssignment(RegexAssignment carbonObject);

        /// <inheritdoc/>
        public IEnumerable<T> Visit(CarbonModel carbonObject)
        {
            // Because this method uses yield return, the compiler turns it into a lazy iterator.
            // This null check therefore does not run when Visit is called, only on the first
            // MoveNext of the returned sequence. A caller that passes null gets back a sequence
            // without error and sees the ArgumentNullException only once it starts enumerating.
            // The same holds for the null guard at the top of every Visit overload in this class.
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            // The node's own results are yielded before any child is touched. This is what makes
            // the walk preorder: a consumer always sees a parent's output before anything from its
            // descendants. The handler's sequence must not be null, because foreach over a null
            // reference throws NullReferenceException. Return an empty sequence for a node that
            // produces nothing.
            foreach (T result in this.HandleCarbonModel(carbonObject))
                yield return result;

            // A null collection is treated the same as an empty one and is skipped. Null entries
            // inside a non-null collection are not filtered, so every element must be non-null; a
            // null child would throw when Accept is called on it.
            if (carbonObject.DataGroups != null)
            {
                // Each child dispatches through Accept back into the matching Visit overload of
                // this same visitor. The nesting depth of iterators therefore follows the depth of
                // the model. Every result from a deep node passes up through one yield per
                // ancestor level, so a node at depth d costs about d steps per result.
                foreach (var child in carbonObject.DataGroups)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // WorkflowLogic is visited only after every data group and its whole subtree has been
            // yielded. Consumers that rely on data items being seen before the steps that refer to
            // them depend on this order.
            if (carbonObject.WorkflowLogic != null)
            {
                foreach (var result in carbonObject.WorkflowLogic.Accept(this))
                    yield return result;
            }

            // Global validations come after workflow logic and before presentations. Moving this
            // block changes the order of the whole output sequence for the model.
            if (carbonObject.GlobalValidationLogic != null)
            {
                foreach (var result in carbonObject.GlobalValidationLogic.Accept(this))
                    yield return result;
            }

            // Presentations are visited last, so every data item, step and validation has already
            // been yielded by the time any presentation result appears.
            if (carbonObject.Presentations != null)
            {
                foreach (var child in carbonObject.Presentations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataGroup carbonObject)
        {
            // The check is deferred until enumeration, as in the model overload.
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataGroup(carbonObject))
                yield return result;

            // Every data item in the group follows the group's own results. A data item and its
            // validations are completed before the next data item starts.
            if (carbonObject.DataItems != null)
            {
                foreach (var child in carbonObject.DataItems)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(FreeStringDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleFreeStringDataItem(carbonObject))
                yield return result;

            // Only the validations attached to this item are walked here. Global validations are
            // reached separately through the model's GlobalValidationLogic, so the same validation
            // type can appear in both places.
            if (carbonObject.FreeStringValidations != null)
            {
                foreach (var child in carbonObject.FreeStringValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ImageDataItem carbonObject)
        {
            // Leaf node: the handler's output is the whole result, and the check is deferred until
            // enumeration.
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleImageDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalRegularExpressionValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalRegularExpressionValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(EndStep carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleEndStep(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataCaptureStep carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataCaptureStep(carbonObject))
                yield return result;

            // Regex assignments are the only children of a data capture step in this visitor.
            if (carbonObject.RegexAssignments != null)
            {
                foreach (var child in carbonObject.RegexAssignments)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowLogic carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowLogic(carbonObject))
                yield return result;

            // All steps are yielded before any workflow, so results for a workflow's parameters
            // never appear among step results.
            if (carbonObject.Steps != null)
            {
                foreach (var child in carbonObject.Steps)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Workflows, together with their initiation and output parameters, come after every
            // step in this logic.
            if (carbonObject.Workflows != null)
            {
                foreach (var child in carbonObject.Workflows)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalValidationLogic carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalValidationLogic(carbonObject))
                yield return result;

            // Each global validation is visited through its own Accept. Only the choice value
            // validation descends further, into its required value.
            if (carbonObject.GlobalValidations != null)
            {
                foreach (var child in carbonObject.GlobalValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(Workflow carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflow(carbonObject))
                yield return result;

            // Initiation parameters have no children in this visitor; output parameters below can
            // carry a value provider subtree.
            if (carbonObject.WorkflowInitiationParameters != null)
            {
                foreach (var child in carbonObject.WorkflowInitiationParameters)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Output parameters are walked after every initiation parameter.
            if (carbonObject.WorkflowOutputParameters != null)
            {
                foreach (var child in carbonObject.WorkflowOutputParameters)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DecisionStep carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDecisionStep(carbonObject))
                yield return result;

            // Condition groups are walked in order, and each group then walks its own conditions
            // before the next group starts.
            if (carbonObject.ConditionGroups != null)
            {
                foreach (var child in carbonObject.ConditionGroups)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(Presentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandlePresentation(carbonObject))
                yield return result;

            // Step presentations come first among the four presentation collections. The order
            // here is step, workflow upload, web service call step, then workflow presentations.
            if (carbonObject.StepPresentations != null)
            {
                foreach (var child in carbonObject.StepPresentations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Upload presentations may carry a display text provider, so their subtrees can
            // contain value providers.
            if (carbonObject.WorkflowUploadPresentations != null)
            {
                foreach (var child in carbonObject.WorkflowUploadPresentations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Web service call step presentations may hold presentation items, which are visited
            // in turn.
            if (carbonObject.WebServiceCallStepPresentations != null)
            {
                foreach (var child in carbonObject.WebServiceCallStepPresentations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Workflow presentations have no children in this visitor.
            if (carbonObject.WorkflowPresentations != null)
            {
                foreach (var child in carbonObject.WorkflowPresentations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StepPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStepPresentation(carbonObject))
                yield return result;

            // Presentation items are a mixed collection. Accept routes each one to its concrete
            // overload, so an item of any presentation type can appear here.
            if (carbonObject.PresentationItems != null)
            {
                foreach (var child in carbonObject.PresentationItems)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(FreeStringDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleFreeStringDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ImageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleImageDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(CaptionText carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleCaptionText(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConditionGroup carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConditionGroup(carbonObject))
                yield return result;

            // Conditions are walked in collection order. A comparison condition expands further
            // into its left and right providers.
            if (carbonObject.Conditions != null)
            {
                foreach (var child in carbonObject.Conditions)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(IsActiveWorkflowCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleIsActiveWorkflowCondition(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(HasValueCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleHasValueCondition(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalRequiredValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalRequiredValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGenericValidationReferenceGlobalGenericValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BooleanDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBooleanDataItem(carbonObject))
                yield return result;

            // Only this item's own boolean validations are walked here.
            if (carbonObject.BooleanValidations != null)
            {
                foreach (var child in carbonObject.BooleanValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BooleanDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBooleanDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleLicenseDiskDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleLicenseDiskDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ChoiceDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoiceDataItem(carbonObject))
                yield return result;

            // Choices are yielded before the item's validations, so every option appears before
            // any rule that refers to it.
            if (carbonObject.Choices != null)
            {
                foreach (var child in carbonObject.Choices)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Validations are walked after every choice, even if the Choices collection was null.
            if (carbonObject.ChoiceValidations != null)
            {
                foreach (var child in carbonObject.ChoiceValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ChoiceDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoiceDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(Choice carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoice(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(IsSetCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleIsSetCondition(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StockIdDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStockIdDataItem(carbonObject))
                yield return result;

            // Only this item's own stock id validations are walked here.
            if (carbonObject.StockIdValidations != null)
            {
                foreach (var child in carbonObject.StockIdValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StockIdDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStockIdDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowUploadPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowUploadPresentation(carbonObject))
                yield return result;

            // A single optional provider is visited directly, and null skips it.
            if (carbonObject.DisplayTextValueProvider != null)
            {
                foreach (var result in carbonObject.DisplayTextValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WebServiceCallStep carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWebServiceCallStep(carbonObject))
                yield return result;

            // Return values are yielded before input parameters, and the URI value provider comes
            // last. This is the reverse of the order in which a call would use them, and consumers
            // see them in this order.
            if (carbonObject.ReturnValues != null)
            {
                foreach (var child in carbonObject.ReturnValues)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Input parameters are walked after every return value, whether or not the return
            // values collection was null.
            if (carbonObject.InputParameters != null)
            {
                foreach (var child in carbonObject.InputParameters)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // A single provider rather than a collection is expected here, so it is visited
            // directly without an inner loop.
            if (carbonObject.UriValueProvider != null)
            {
                foreach (var result in carbonObject.UriValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConcatenatedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConcatenatedTextValueProvider(carbonObject))
                yield return result;

            // The concatenated providers are walked in collection order, which is the order their
            // results appear in the output.
            if (carbonObject.ValueProviders != null)
            {
                foreach (var child in carbonObject.ValueProviders)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConstantTextValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConstantTextValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataItemValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleRegularExpressionDataItemValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(FormattedTextValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleFormattedTextValueProvider(carbonObject))
                yield return result;

            // The format arguments are walked in collection order, so their results appear in the
            // same order as the arguments.
            if (carbonObject.ValueProviders != null)
            {
                foreach (var child in carbonObject.ValueProviders)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(FreeStringReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleFreeStringReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ListDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleListDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ListReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleListReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SelectionDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSelectionDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SelectionDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSelectionDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ListDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleListDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BooleanReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBooleanReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WebServiceCallStepPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWebServiceCallStepPresentation(carbonObject))
                yield return result;

            // Items are visited in order through Accept, in the same way as the items of a step
            // presentation.
            if (carbonObject.PresentationItems != null)
            {
                foreach (var child in carbonObject.PresentationItems)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(InputParameter carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleInputParameter(carbonObject))
                yield return result;

            // A parameter without a provider yields only its own results.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DetailTextPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDetailTextPresentation(carbonObject))
                yield return result;

            // A missing provider yields only the presentation's own results.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalHasSpecificFreeStringValueValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalHasSpecificBooleanValueValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalHasSpecificChoiceValueValidation(carbonObject))
                yield return result;

            // The required value is a single child, and null skips it.
            if (carbonObject.RequiredValue != null)
            {
                foreach (var result in carbonObject.RequiredValue.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalXorRequiredValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalXorRequiredValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataItemHasValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataItemHasValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataItemHasValuePresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataItemHasValuePresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoiceHasSpecificValueCondition(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ClaimValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleClaimValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConditionalValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConditionalValueProvider(carbonObject))
                yield return result;

            // When both branches are set, the true branch is always walked fully before the false
            // branch. Either reference may be null, and a missing branch is skipped without
            // affecting the other one.
            if (carbonObject.TrueValueProviderReference != null)
            {
                foreach (var result in carbonObject.TrueValueProviderReference.Accept(this))
                    yield return result;
            }

            // This branch is reached only after the true branch's whole subtree has been yielded.
            if (carbonObject.FalseValueProviderReference != null)
            {
                foreach (var result in carbonObject.FalseValueProviderReference.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConditionalTrueValueProviderReference(carbonObject))
                yield return result;

            // The referenced provider's subtree follows the reference's own results.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConditionalFalseValueProviderReference(carbonObject))
                yield return result;

            // The referenced provider's subtree follows the reference's own results, as for the
            // true reference.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSodiumWorkflowRequestValueProvider(carbonObject))
                yield return result;

            // Data item value providers are yielded before data view item names.
            if (carbonObject.DataItemValueProviders != null)
            {
                foreach (var child in carbonObject.DataItemValueProviders)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }

            // Data view item names have no children and are walked after every data item value
            // provider.
            if (carbonObject.DataViewItemNames != null)
            {
                foreach (var child in carbonObject.DataViewItemNames)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(NamedValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleNamedValueProvider(carbonObject))
                yield return result;

            // The wrapped provider's subtree follows the named provider's own results.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SodiumDataViewItemName carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSodiumDataViewItemName(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataItemValuePresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataItemValuePresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SelectionReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSelectionReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ChoiceReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleChoiceReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(CacheInstruction carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleCacheInstruction(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowInitiationParameter carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowInitiationParameter(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowOutputParameter carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowOutputParameter(carbonObject))
                yield return result;

            // Only output parameters carry a provider. Initiation parameters yield their own
            // results and nothing more.
            if (carbonObject.ValueProvider != null)
            {
                foreach (var result in carbonObject.ValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleWorkflowInitiationParameterValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GuidDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGuidDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GuidReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGuidReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConstantIntegerValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConstantIntegerValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConstantByteValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConstantByteValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ConstantDoubleValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleConstantDoubleValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ValidationPrerequisite carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleValidationPrerequisite(carbonObject))
                yield return result;

            // Prerequisite condition groups are walked in order, and each group expands into its
            // own conditions.
            if (carbonObject.ConditionGroups != null)
            {
                foreach (var child in carbonObject.ConditionGroups)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalStockIdTenantValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalStockIdTenantValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDataItemHasSpecificValueCondition(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleDamageDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleDamageDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleDamageDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleDamageReturnValue carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleDamageReturnValue(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleImageDataItemSignaturePresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(TernaryDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleTernaryDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(TernaryDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleTernaryDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(IconPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleIconPresentation(carbonObject))
                yield return result;

            // A missing dynamic URI provider is skipped, so the icon then yields only its own
            // results.
            if (carbonObject.DynamicUriValueProvider != null)
            {
                foreach (var result in carbonObject.DynamicUriValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleIdentificationDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleIdentificationDataItem(carbonObject))
                yield return result;

            // Only this item's own vehicle identification validations are walked here.
            if (carbonObject.VehicleIdentificationValidations != null)
            {
                foreach (var child in carbonObject.VehicleIdentificationValidations)
                    foreach (var result in child.Accept(this))
                        yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleGlobalVehicleIdentificationCompleteValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleIdentificationDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleIdentificationValueProvider carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleIdentificationValueProvider(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StockTakeDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStockTakeDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(StockTakeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleStockTakeDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(ComparisonCondition carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleComparisonCondition(carbonObject))
                yield return result;

            // The left operand's subtree is yielded in full before the right operand's. For
            // example, comparing a data item value with a constant yields the comparison, then the
            // data item provider, then the constant provider.
            if (carbonObject.LeftValueProvider != null)
            {
                foreach (var result in carbonObject.LeftValueProvider.Accept(this))
                    yield return result;
            }

            // A null right operand is skipped rather than rejected, so a comparison with only one
            // side set still yields its own result and its left subtree.
            if (carbonObject.RightValueProvider != null)
            {
                foreach (var result in carbonObject.RightValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DateTimeDataItem carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDateTimeDataItem(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(DateTimeDataItemPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleDateTimeDataItemPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(SeparatorPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleSeparatorPresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BarcodeDisplayPresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBarcodeDisplayPresentation(carbonObject))
                yield return result;

            // The barcode data provider's subtree follows the presentation's own results, and null
            // skips it.
            if (carbonObject.DataValueProvider != null)
            {
                foreach (var result in carbonObject.DataValueProvider.Accept(this))
                    yield return result;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(BarcodeCapturePresentation carbonObject)
        {
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleBarcodeCapturePresentation(carbonObject))
                yield return result;
        }

        /// <inheritdoc/>
        public IEnumerable<T> Visit(RegexAssignment carbonObject)
        {
            // Leaf node: a regex assignment yields only its handler's results.
            if (carbonObject == null)
                throw new ArgumentNullException("carbonObject");

            foreach (T result in this.HandleRegexAssignment(carbonObject))
                yield return result;
        }
    }
}
