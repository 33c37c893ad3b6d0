namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class CarbonVisitor<T> : ICarbonVisitor<T>
    {
        public virtual T Visit(CarbonModel carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CarbonModel is not supported");
        }

        public virtual T Visit(DataGroup carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataGroup is not supported");
        }

        public virtual T Visit(FreeStringDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItem is not supported");
        }

        public virtual T Visit(ImageDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItem is not supported");
        }

        public virtual T Visit(GlobalRegularExpressionValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalRegularExpressionValidation is not supported");
        }

        public virtual T Visit(EndStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type EndStep is not supported");
        }

        public virtual T Visit(DataCaptureStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataCaptureStep is not supported");
        }

        public virtual T Visit(WorkflowLogic carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowLogic is not supported");
        }

        public virtual T Visit(GlobalValidationLogic carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalValidationLogic is not supported");
        }

        public virtual T Visit(Workflow carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Workflow is not supported");
        }

        public virtual T Visit(DecisionStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DecisionStep is not supported");
        }

        public virtual T Visit(Presentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Presentation is not supported");
        }

        public virtual T Visit(StepPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StepPresentation is not supported");
        }

        public virtual T Visit(FreeStringDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItemPresentation is not supported");
        }

        public virtual T Visit(ImageDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItemPresentation is not supported");
        }

        public virtual T Visit(CaptionText carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CaptionText is not supported");
        }

        public virtual T Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringDataItemReferenceGlobalStringValidation is not supported");
        }

        public virtual T Visit(ConditionGroup carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionGroup is not supported");
        }

        public virtual T Visit(IsActiveWorkflowCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IsActiveWorkflowCondition is not supported");
        }

        public virtual T Visit(HasValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type HasValueCondition is not supported");
        }

        public virtual T Visit(GlobalRequiredValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalRequiredValidation is not supported");
        }

        public virtual T Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GenericValidationReferenceGlobalGenericValidation is not supported");
        }

        public virtual T Visit(BooleanDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItem is not supported");
        }

        public virtual T Visit(BooleanDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItemPresentation is not supported");
        }

        public virtual T Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleLicenseDiskDataItem is not supported");
        }

        public virtual T Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleLicenseDiskDataItemPresentation is not supported");
        }

        public virtual T Visit(ChoiceDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItem is not supported");
        }

        public virtual T Visit(ChoiceDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItemPresentation is not supported");
        }

        public virtual T Visit(Choice carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type Choice is not supported");
        }

        public virtual T Visit(IsSetCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IsSetCondition is not supported");
        }

        public virtual T Visit(StockIdDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItem is not supported");
        }

        public virtual T Visit(StockIdDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItemPresentation is not supported");
        }

        public virtual T Visit(WorkflowUploadPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowUploadPresentation is not supported");
        }

        public virtual T Visit(WebServiceCallStep carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WebServiceCallStep is not supported");
        }

        public virtual T Visit(ConcatenatedTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConcatenatedTextValueProvider is not supported");
        }

        public virtual T Visit(ConstantTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantTextValueProvider is not supported");
        }

        public virtual T Visit(DataItemValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemValueProvider is not supported");
        }

        public virtual T Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type RegularExpressionDataItemValueProvider is not supported");
        }

        public virtual T Visit(FormattedTextValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FormattedTextValueProvider is not supported");
        }

        public virtual T Visit(FreeStringReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type FreeStringReturnValue is not supported");
        }

        public virtual T Visit(ListDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListDataItem is not supported");
        }

        public virtual T Visit(ListReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListReturnValue is not supported");
        }

        public virtual T Visit(SelectionDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionDataItem is not supported");
        }

        public virtual T Visit(SelectionDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionDataItemPresentation is not supported");
        }

        public virtual T Visit(ListDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ListDataItemPresentation is not supported");
        }

        public virtual T Visit(BooleanReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanReturnValue is not supported");
        }

        public virtual T Visit(WebServiceCallStepPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WebServiceCallStepPresentation is not supported");
        }

        public virtual T Visit(InputParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type InputParameter is not supported");
        }

        public virtual T Visit(DetailTextPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DetailTextPresentation is not supported");
        }

        public virtual T Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificFreeStringValueValidation is not supported");
        }

        public virtual T Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificBooleanValueValidation is not supported");
        }

        public virtual T Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalHasSpecificChoiceValueValidation is not supported");
        }

        public virtual T Visit(GlobalXorRequiredValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalXorRequiredValidation is not supported");
        }

        public virtual T Visit(DataItemHasValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasValueProvider is not supported");
        }

        public virtual T Visit(DataItemHasValuePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasValuePresentation is not supported");
        }

        public virtual T Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BooleanDataItemReferenceGlobalBooleanValidation is not supported");
        }

        public virtual T Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceDataItemReferenceGlobalChoiceValidation is not supported");
        }

        public virtual T Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceHasSpecificValueCondition is not supported");
        }

        public virtual T Visit(ClaimValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ClaimValueProvider is not supported");
        }

        public virtual T Visit(ConditionalValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalValueProvider is not supported");
        }

        public virtual T Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalTrueValueProviderReference is not supported");
        }

        public virtual T Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConditionalFalseValueProviderReference is not supported");
        }

        public virtual T Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SodiumWorkflowRequestValueProvider is not supported");
        }

        public virtual T Visit(NamedValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type NamedValueProvider is not supported");
        }

        public virtual T Visit(SodiumDataViewItemName carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SodiumDataViewItemName is not supported");
        }

        public virtual T Visit(DataItemValuePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemValuePresentation is not supported");
        }

        public virtual T Visit(WorkflowPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowPresentation is not supported");
        }

        public virtual T Visit(SelectionReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SelectionReturnValue is not supported");
        }

        public virtual T Visit(ChoiceReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ChoiceReturnValue is not supported");
        }

        public virtual T Visit(CacheInstruction carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type CacheInstruction is not supported");
        }

        public virtual T Visit(WorkflowInitiationParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowInitiationParameter is not supported");
        }

        public virtual T Visit(WorkflowOutputParameter carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowOutputParameter is not supported");
        }

        public virtual T Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type WorkflowInitiationParameterValueProvider is not supported");
        }

        public virtual T Visit(GuidDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GuidDataItem is not supported");
        }

        public virtual T Visit(GuidReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GuidReturnValue is not supported");
        }

        public virtual T Visit(ConstantIntegerValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantIntegerValueProvider is not supported");
        }

        public virtual T Visit(ConstantByteValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantByteValueProvider is not supported");
        }

        public virtual T Visit(ConstantDoubleValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ConstantDoubleValueProvider is not supported");
        }

        public virtual T Visit(ValidationPrerequisite carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ValidationPrerequisite is not supported");
        }

        public virtual T Visit(GlobalStockIdTenantValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalStockIdTenantValidation is not supported");
        }

        public virtual T Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockIdDataItemReferenceGlobalStockIdValidation is not supported");
        }

        public virtual T Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DataItemHasSpecificValueCondition is not supported");
        }

        public virtual T Visit(VehicleDamageDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageDataItem is not supported");
        }

        public virtual T Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageDataItemPresentation is not supported");
        }

        public virtual T Visit(VehicleDamageReturnValue carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleDamageReturnValue is not supported");
        }

        public virtual T Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ImageDataItemSignaturePresentation is not supported");
        }

        public virtual T Visit(TernaryDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type TernaryDataItem is not supported");
        }

        public virtual T Visit(TernaryDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type TernaryDataItemPresentation is not supported");
        }

        public virtual T Visit(IconPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type IconPresentation is not supported");
        }

        public virtual T Visit(VehicleIdentificationDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItem is not supported");
        }

        public virtual T Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type GlobalVehicleIdentificationCompleteValidation is not supported");
        }

        public virtual T Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItemPresentation is not supported");
        }

        public virtual T Visit(VehicleIdentificationValueProvider carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationValueProvider is not supported");
        }

        public virtual T Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation is not supported");
        }

        public virtual T Visit(StockTakeDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockTakeDataItem is not supported");
        }

        public virtual T Visit(StockTakeDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type StockTakeDataItemPresentation is not supported");
        }

        public virtual T Visit(ComparisonCondition carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type ComparisonCondition is not supported");
        }

        public virtual T Visit(DateTimeDataItem carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DateTimeDataItem is not supported");
        }

        public virtual T Visit(DateTimeDataItemPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type DateTimeDataItemPresentation is not supported");
        }

        public virtual T Visit(SeparatorPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type SeparatorPresentation is not supported");
        }

        public virtual T Visit(BarcodeDisplayPresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BarcodeDisplayPresentation is not supported");
        }

        public virtual T Visit(BarcodeCapturePresentation carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type BarcodeCapturePresentation is not supported");
        }

        public virtual T Visit(RegexAssignment carbonObject)
        {
            throw new NotSupportedException("Visiting an object of type RegexAssignment is not supported");
        }
    }
}
