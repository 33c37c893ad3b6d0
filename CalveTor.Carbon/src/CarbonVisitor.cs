#pragma warning disable
namespace CalveTor.Carbon
{
    using System;
    using Newtonsoft.Json;
    using CalveTor.Aluminum.Messaging;
    using CalveTor.Aluminum.Messaging.Messages;
    using CalveTor.Beryllium.ArgumentValidation;
    using CalveTor.Beryllium.Text;
    
    /// <summary>
    /// Defines the interface for classes used to perform operations on carbon models.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public abstract class CarbonVisitor : ICarbonVisitor
    {
        /// <summary>
        /// Visits a CarbonModel object.
        /// </summary>
        /// <param name="carbonObject">An instance of the CarbonModel type.</param>
        public virtual void Visit(CarbonModel carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CarbonModel is not supported");
        }

        /// <summary>
        /// Visits a DataGroup object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataGroup type.</param>
        public virtual void Visit(DataGroup carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataGroup is not supported");
        }

        /// <summary>
        /// Visits a FreeStringDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the FreeStringDataItem type.</param>
        public virtual void Visit(FreeStringDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItem is not supported");
        }

        /// <summary>
        /// Visits a ImageDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ImageDataItem type.</param>
        public virtual void Visit(ImageDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItem is not supported");
        }

        /// <summary>
        /// Visits a GlobalRegularExpressionValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalRegularExpressionValidation type.</param>
        public virtual void Visit(GlobalRegularExpressionValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalRegularExpressionValidation is not supported");
        }

        /// <summary>
        /// Visits a EndStep object.
        /// </summary>
        /// <param name="carbonObject">An instance of the EndStep type.</param>
        public virtual void Visit(EndStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type EndStep is not supported");
        }

        /// <summary>
        /// Visits a DataCaptureStep object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataCaptureStep type.</param>
        public virtual void Visit(DataCaptureStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataCaptureStep is not supported");
        }

        /// <summary>
        /// Visits a WorkflowLogic object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowLogic type.</param>
        public virtual void Visit(WorkflowLogic carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowLogic is not supported");
        }

        /// <summary>
        /// Visits a GlobalValidationLogic object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalValidationLogic type.</param>
        public virtual void Visit(GlobalValidationLogic carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalValidationLogic is not supported");
        }

        /// <summary>
        /// Visits a Workflow object.
        /// </summary>
        /// <param name="carbonObject">An instance of the Workflow type.</param>
        public virtual void Visit(Workflow carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Workflow is not supported");
        }

        /// <summary>
        /// Visits a DecisionStep object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DecisionStep type.</param>
        public virtual void Visit(DecisionStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DecisionStep is not supported");
        }

        /// <summary>
        /// Visits a Presentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the Presentation type.</param>
        public virtual void Visit(Presentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Presentation is not supported");
        }

        /// <summary>
        /// Visits a StepPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StepPresentation type.</param>
        public virtual void Visit(StepPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StepPresentation is not supported");
        }

        /// <summary>
        /// Visits a FreeStringDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the FreeStringDataItemPresentation type.</param>
        public virtual void Visit(FreeStringDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a ImageDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ImageDataItemPresentation type.</param>
        public virtual void Visit(ImageDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a CaptionText object.
        /// </summary>
        /// <param name="carbonObject">An instance of the CaptionText type.</param>
        public virtual void Visit(CaptionText carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CaptionText is not supported");
        }

        /// <summary>
        /// Visits a FreeStringDataItemReferenceGlobalStringValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the FreeStringDataItemReferenceGlobalStringValidation type.</param>
        public virtual void Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItemReferenceGlobalStringValidation is not supported");
        }

        /// <summary>
        /// Visits a ConditionGroup object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConditionGroup type.</param>
        public virtual void Visit(ConditionGroup carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionGroup is not supported");
        }

        /// <summary>
        /// Visits a IsActiveWorkflowCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the IsActiveWorkflowCondition type.</param>
        public virtual void Visit(IsActiveWorkflowCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IsActiveWorkflowCondition is not supported");
        }

        /// <summary>
        /// Visits a HasValueCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the HasValueCondition type.</param>
        public virtual void Visit(HasValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type HasValueCondition is not supported");
        }

        /// <summary>
        /// Visits a GlobalRequiredValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalRequiredValidation type.</param>
        public virtual void Visit(GlobalRequiredValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalRequiredValidation is not supported");
        }

        /// <summary>
        /// Visits a GenericValidationReferenceGlobalGenericValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GenericValidationReferenceGlobalGenericValidation type.</param>
        public virtual void Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GenericValidationReferenceGlobalGenericValidation is not supported");
        }

        /// <summary>
        /// Visits a BooleanDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BooleanDataItem type.</param>
        public virtual void Visit(BooleanDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItem is not supported");
        }

        /// <summary>
        /// Visits a BooleanDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BooleanDataItemPresentation type.</param>
        public virtual void Visit(BooleanDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a VehicleLicenseDiskDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleLicenseDiskDataItem type.</param>
        public virtual void Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleLicenseDiskDataItem is not supported");
        }

        /// <summary>
        /// Visits a VehicleLicenseDiskDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleLicenseDiskDataItemPresentation type.</param>
        public virtual void Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleLicenseDiskDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a ChoiceDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ChoiceDataItem type.</param>
        public virtual void Visit(ChoiceDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItem is not supported");
        }

        /// <summary>
        /// Visits a ChoiceDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ChoiceDataItemPresentation type.</param>
        public virtual void Visit(ChoiceDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a Choice object.
        /// </summary>
        /// <param name="carbonObject">An instance of the Choice type.</param>
        public virtual void Visit(Choice carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Choice is not supported");
        }

        /// <summary>
        /// Visits a IsSetCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the IsSetCondition type.</param>
        public virtual void Visit(IsSetCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IsSetCondition is not supported");
        }

        /// <summary>
        /// Visits a StockIdDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StockIdDataItem type.</param>
        public virtual void Visit(StockIdDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItem is not supported");
        }

        /// <summary>
        /// Visits a StockIdDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StockIdDataItemPresentation type.</param>
        public virtual void Visit(StockIdDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a WorkflowUploadPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowUploadPresentation type.</param>
        public virtual void Visit(WorkflowUploadPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowUploadPresentation is not supported");
        }

        /// <summary>
        /// Visits a WebServiceCallStep object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WebServiceCallStep type.</param>
        public virtual void Visit(WebServiceCallStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WebServiceCallStep is not supported");
        }

        /// <summary>
        /// Visits a ConcatenatedTextValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConcatenatedTextValueProvider type.</param>
        public virtual void Visit(ConcatenatedTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConcatenatedTextValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ConstantTextValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConstantTextValueProvider type.</param>
        public virtual void Visit(ConstantTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantTextValueProvider is not supported");
        }

        /// <summary>
        /// Visits a DataItemValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataItemValueProvider type.</param>
        public virtual void Visit(DataItemValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemValueProvider is not supported");
        }

        /// <summary>
        /// Visits a RegularExpressionDataItemValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the RegularExpressionDataItemValueProvider type.</param>
        public virtual void Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type RegularExpressionDataItemValueProvider is not supported");
        }

        /// <summary>
        /// Visits a FormattedTextValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the FormattedTextValueProvider type.</param>
        public virtual void Visit(FormattedTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FormattedTextValueProvider is not supported");
        }

        /// <summary>
        /// Visits a FreeStringReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the FreeStringReturnValue type.</param>
        public virtual void Visit(FreeStringReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringReturnValue is not supported");
        }

        /// <summary>
        /// Visits a ListDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ListDataItem type.</param>
        public virtual void Visit(ListDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListDataItem is not supported");
        }

        /// <summary>
        /// Visits a ListReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ListReturnValue type.</param>
        public virtual void Visit(ListReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListReturnValue is not supported");
        }

        /// <summary>
        /// Visits a SelectionDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SelectionDataItem type.</param>
        public virtual void Visit(SelectionDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionDataItem is not supported");
        }

        /// <summary>
        /// Visits a SelectionDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SelectionDataItemPresentation type.</param>
        public virtual void Visit(SelectionDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a ListDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ListDataItemPresentation type.</param>
        public virtual void Visit(ListDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a BooleanReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BooleanReturnValue type.</param>
        public virtual void Visit(BooleanReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanReturnValue is not supported");
        }

        /// <summary>
        /// Visits a WebServiceCallStepPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WebServiceCallStepPresentation type.</param>
        public virtual void Visit(WebServiceCallStepPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WebServiceCallStepPresentation is not supported");
        }

        /// <summary>
        /// Visits a InputParameter object.
        /// </summary>
        /// <param name="carbonObject">An instance of the InputParameter type.</param>
        public virtual void Visit(InputParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type InputParameter is not supported");
        }

        /// <summary>
        /// Visits a DetailTextPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DetailTextPresentation type.</param>
        public virtual void Visit(DetailTextPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DetailTextPresentation is not supported");
        }

        /// <summary>
        /// Visits a GlobalHasSpecificFreeStringValueValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalHasSpecificFreeStringValueValidation type.</param>
        public virtual void Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificFreeStringValueValidation is not supported");
        }

        /// <summary>
        /// Visits a GlobalHasSpecificBooleanValueValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalHasSpecificBooleanValueValidation type.</param>
        public virtual void Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificBooleanValueValidation is not supported");
        }

        /// <summary>
        /// Visits a GlobalHasSpecificChoiceValueValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalHasSpecificChoiceValueValidation type.</param>
        public virtual void Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificChoiceValueValidation is not supported");
        }

        /// <summary>
        /// Visits a GlobalXorRequiredValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalXorRequiredValidation type.</param>
        public virtual void Visit(GlobalXorRequiredValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalXorRequiredValidation is not supported");
        }

        /// <summary>
        /// Visits a DataItemHasValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataItemHasValueProvider type.</param>
        public virtual void Visit(DataItemHasValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasValueProvider is not supported");
        }

        /// <summary>
        /// Visits a DataItemHasValuePresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataItemHasValuePresentation type.</param>
        public virtual void Visit(DataItemHasValuePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasValuePresentation is not supported");
        }

        /// <summary>
        /// Visits a BooleanDataItemReferenceGlobalBooleanValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BooleanDataItemReferenceGlobalBooleanValidation type.</param>
        public virtual void Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItemReferenceGlobalBooleanValidation is not supported");
        }

        /// <summary>
        /// Visits a ChoiceDataItemReferenceGlobalChoiceValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ChoiceDataItemReferenceGlobalChoiceValidation type.</param>
        public virtual void Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItemReferenceGlobalChoiceValidation is not supported");
        }

        /// <summary>
        /// Visits a ChoiceHasSpecificValueCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ChoiceHasSpecificValueCondition type.</param>
        public virtual void Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceHasSpecificValueCondition is not supported");
        }

        /// <summary>
        /// Visits a ClaimValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ClaimValueProvider type.</param>
        public virtual void Visit(ClaimValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ClaimValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ConditionalValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConditionalValueProvider type.</param>
        public virtual void Visit(ConditionalValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ConditionalTrueValueProviderReference object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConditionalTrueValueProviderReference type.</param>
        public virtual void Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalTrueValueProviderReference is not supported");
        }

        /// <summary>
        /// Visits a ConditionalFalseValueProviderReference object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConditionalFalseValueProviderReference type.</param>
        public virtual void Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalFalseValueProviderReference is not supported");
        }

        /// <summary>
        /// Visits a SodiumWorkflowRequestValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SodiumWorkflowRequestValueProvider type.</param>
        public virtual void Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SodiumWorkflowRequestValueProvider is not supported");
        }

        /// <summary>
        /// Visits a NamedValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the NamedValueProvider type.</param>
        public virtual void Visit(NamedValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type NamedValueProvider is not supported");
        }

        /// <summary>
        /// Visits a SodiumDataViewItemName object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SodiumDataViewItemName type.</param>
        public virtual void Visit(SodiumDataViewItemName carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SodiumDataViewItemName is not supported");
        }

        /// <summary>
        /// Visits a DataItemValuePresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataItemValuePresentation type.</param>
        public virtual void Visit(DataItemValuePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemValuePresentation is not supported");
        }

        /// <summary>
        /// Visits a WorkflowPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowPresentation type.</param>
        public virtual void Visit(WorkflowPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowPresentation is not supported");
        }

        /// <summary>
        /// Visits a SelectionReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SelectionReturnValue type.</param>
        public virtual void Visit(SelectionReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionReturnValue is not supported");
        }

        /// <summary>
        /// Visits a ChoiceReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ChoiceReturnValue type.</param>
        public virtual void Visit(ChoiceReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceReturnValue is not supported");
        }

        /// <summary>
        /// Visits a CacheInstruction object.
        /// </summary>
        /// <param name="carbonObject">An instance of the CacheInstruction type.</param>
        public virtual void Visit(CacheInstruction carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CacheInstruction is not supported");
        }

        /// <summary>
        /// Visits a WorkflowInitiationParameter object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowInitiationParameter type.</param>
        public virtual void Visit(WorkflowInitiationParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowInitiationParameter is not supported");
        }

        /// <summary>
        /// Visits a WorkflowOutputParameter object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowOutputParameter type.</param>
        public virtual void Visit(WorkflowOutputParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowOutputParameter is not supported");
        }

        /// <summary>
        /// Visits a WorkflowInitiationParameterValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the WorkflowInitiationParameterValueProvider type.</param>
        public virtual void Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowInitiationParameterValueProvider is not supported");
        }

        /// <summary>
        /// Visits a GuidDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GuidDataItem type.</param>
        public virtual void Visit(GuidDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GuidDataItem is not supported");
        }

        /// <summary>
        /// Visits a GuidReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GuidReturnValue type.</param>
        public virtual void Visit(GuidReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GuidReturnValue is not supported");
        }

        /// <summary>
        /// Visits a ConstantIntegerValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConstantIntegerValueProvider type.</param>
        public virtual void Visit(ConstantIntegerValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantIntegerValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ConstantByteValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConstantByteValueProvider type.</param>
        public virtual void Visit(ConstantByteValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantByteValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ConstantDoubleValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ConstantDoubleValueProvider type.</param>
        public virtual void Visit(ConstantDoubleValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantDoubleValueProvider is not supported");
        }

        /// <summary>
        /// Visits a ValidationPrerequisite object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ValidationPrerequisite type.</param>
        public virtual void Visit(ValidationPrerequisite carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ValidationPrerequisite is not supported");
        }

        /// <summary>
        /// Visits a GlobalStockIdTenantValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalStockIdTenantValidation type.</param>
        public virtual void Visit(GlobalStockIdTenantValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalStockIdTenantValidation is not supported");
        }

        /// <summary>
        /// Visits a StockIdDataItemReferenceGlobalStockIdValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StockIdDataItemReferenceGlobalStockIdValidation type.</param>
        public virtual void Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItemReferenceGlobalStockIdValidation is not supported");
        }

        /// <summary>
        /// Visits a DataItemHasSpecificValueCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DataItemHasSpecificValueCondition type.</param>
        public virtual void Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasSpecificValueCondition is not supported");
        }

        /// <summary>
        /// Visits a VehicleDamageDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleDamageDataItem type.</param>
        public virtual void Visit(VehicleDamageDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageDataItem is not supported");
        }

        /// <summary>
        /// Visits a VehicleDamageDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleDamageDataItemPresentation type.</param>
        public virtual void Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a VehicleDamageReturnValue object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleDamageReturnValue type.</param>
        public virtual void Visit(VehicleDamageReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageReturnValue is not supported");
        }

        /// <summary>
        /// Visits a ImageDataItemSignaturePresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ImageDataItemSignaturePresentation type.</param>
        public virtual void Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItemSignaturePresentation is not supported");
        }

        /// <summary>
        /// Visits a TernaryDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the TernaryDataItem type.</param>
        public virtual void Visit(TernaryDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type TernaryDataItem is not supported");
        }

        /// <summary>
        /// Visits a TernaryDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the TernaryDataItemPresentation type.</param>
        public virtual void Visit(TernaryDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type TernaryDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a IconPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the IconPresentation type.</param>
        public virtual void Visit(IconPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IconPresentation is not supported");
        }

        /// <summary>
        /// Visits a VehicleIdentificationDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleIdentificationDataItem type.</param>
        public virtual void Visit(VehicleIdentificationDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItem is not supported");
        }

        /// <summary>
        /// Visits a GlobalVehicleIdentificationCompleteValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the GlobalVehicleIdentificationCompleteValidation type.</param>
        public virtual void Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalVehicleIdentificationCompleteValidation is not supported");
        }

        /// <summary>
        /// Visits a VehicleIdentificationDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleIdentificationDataItemPresentation type.</param>
        public virtual void Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a VehicleIdentificationValueProvider object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleIdentificationValueProvider type.</param>
        public virtual void Visit(VehicleIdentificationValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationValueProvider is not supported");
        }

        /// <summary>
        /// Visits a VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation type.</param>
        public virtual void Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation is not supported");
        }

        /// <summary>
        /// Visits a StockTakeDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StockTakeDataItem type.</param>
        public virtual void Visit(StockTakeDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockTakeDataItem is not supported");
        }

        /// <summary>
        /// Visits a StockTakeDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the StockTakeDataItemPresentation type.</param>
        public virtual void Visit(StockTakeDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockTakeDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a ComparisonCondition object.
        /// </summary>
        /// <param name="carbonObject">An instance of the ComparisonCondition type.</param>
        public virtual void Visit(ComparisonCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ComparisonCondition is not supported");
        }

        /// <summary>
        /// Visits a DateTimeDataItem object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DateTimeDataItem type.</param>
        public virtual void Visit(DateTimeDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DateTimeDataItem is not supported");
        }

        /// <summary>
        /// Visits a DateTimeDataItemPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the DateTimeDataItemPresentation type.</param>
        public virtual void Visit(DateTimeDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DateTimeDataItemPresentation is not supported");
        }

        /// <summary>
        /// Visits a SeparatorPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the SeparatorPresentation type.</param>
        public virtual void Visit(SeparatorPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SeparatorPresentation is not supported");
        }

        /// <summary>
        /// Visits a BarcodeDisplayPresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BarcodeDisplayPresentation type.</param>
        public virtual void Visit(BarcodeDisplayPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BarcodeDisplayPresentation is not supported");
        }

        /// <summary>
        /// Visits a BarcodeCapturePresentation object.
        /// </summary>
        /// <param name="carbonObject">An instance of the BarcodeCapturePresentation type.</param>
        public virtual void Visit(BarcodeCapturePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BarcodeCapturePresentation is not supported");
        }

        /// <summary>
        /// Visits a RegexAssignment object.
        /// </summary>
        /// <param name="carbonObject">An instance of the RegexAssignment type.</param>
        public virtual void Visit(RegexAssignment carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type RegexAssignment is not supported");
        }
    }
}
#pragma warning restore
