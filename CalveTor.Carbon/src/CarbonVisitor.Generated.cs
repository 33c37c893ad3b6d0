namespace CalveTor.Carbon
{
    using System.CodeDom.Compiler;

    [GeneratedCode("Carbon", "1.0.0.0")]
    public interface ICarbonVisitor<T>
    {
        T Visit(CarbonModel carbonObject);
        T Visit(DataGroup carbonObject);
        T Visit(FreeStringDataItem carbonObject);
        T Visit(ImageDataItem carbonObject);
        T Visit(GlobalRegularExpressionValidation carbonObject);
        T Visit(EndStep carbonObject);
        T Visit(DataCaptureStep carbonObject);
        T Visit(WorkflowLogic carbonObject);
        T Visit(GlobalValidationLogic carbonObject);
        T Visit(Workflow carbonObject);
        T Visit(DecisionStep carbonObject);
        T Visit(Presentation carbonObject);
        T Visit(StepPresentation carbonObject);
        T Visit(FreeStringDataItemPresentation carbonObject);
        T Visit(ImageDataItemPresentation carbonObject);
        T Visit(CaptionText carbonObject);
        T Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject);
        T Visit(ConditionGroup carbonObject);
        T Visit(IsActiveWorkflowCondition carbonObject);
        T Visit(HasValueCondition carbonObject);
        T Visit(GlobalRequiredValidation carbonObject);
        T Visit(GenericValidationReferenceGlobalGenericValidation carbonObject);
        T Visit(BooleanDataItem carbonObject);
        T Visit(BooleanDataItemPresentation carbonObject);
        T Visit(VehicleLicenseDiskDataItem carbonObject);
        T Visit(VehicleLicenseDiskDataItemPresentation carbonObject);
        T Visit(ChoiceDataItem carbonObject);
        T Visit(ChoiceDataItemPresentation carbonObject);
        T Visit(Choice carbonObject);
        T Visit(IsSetCondition carbonObject);
        T Visit(StockIdDataItem carbonObject);
        T Visit(StockIdDataItemPresentation carbonObject);
        T Visit(WorkflowUploadPresentation carbonObject);
        T Visit(WebServiceCallStep carbonObject);
        T Visit(ConcatenatedTextValueProvider carbonObject);
        T Visit(ConstantTextValueProvider carbonObject);
        T Visit(DataItemValueProvider carbonObject);
        T Visit(RegularExpressionDataItemValueProvider carbonObject);
        T Visit(FormattedTextValueProvider carbonObject);
        T Visit(FreeStringReturnValue carbonObject);
        T Visit(ListDataItem carbonObject);
        T Visit(ListReturnValue carbonObject);
        T Visit(SelectionDataItem carbonObject);
        T Visit(SelectionDataItemPresentation carbonObject);
        T Visit(ListDataItemPresentation carbonObject);
        T Visit(BooleanReturnValue carbonObject);
        T Visit(WebServiceCallStepPresentation carbonObject);
        T Visit(InputParameter carbonObject);
        T Visit(DetailTextPresentation carbonObject);
        T Visit(GlobalHasSpecificFreeStringValueValidation carbonObject);
        T Visit(GlobalHasSpecificBooleanValueValidation carbonObject);
        T Visit(GlobalHasSpecificChoiceValueValidation carbonObject);
        T Visit(GlobalXorRequiredValidation carbonObject);
        T Visit(DataItemHasValueProvider carbonObject);
        T Visit(DataItemHasValuePresentation carbonObject);
        T Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject);
        T Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject);
        T Visit(ChoiceHasSpecificValueCondition carbonObject);
        T Visit(ClaimValueProvider carbonObject);
        T Visit(ConditionalValueProvider carbonObject);
        T Visit(ConditionalTrueValueProviderReference carbonObject);
        T Visit(ConditionalFalseValueProviderReference carbonObject);
        T Visit(SodiumWorkflowRequestValueProvider carbonObject);
        T Visit(NamedValueProvider carbonObject);
        T Visit(SodiumDataViewItemName carbonObject);
        T Visit(DataItemValuePresentation carbonObject);
        T Visit(WorkflowPresentation carbonObject);
        T Visit(SelectionReturnValue carbonObject);
        T Visit(ChoiceReturnValue carbonObject);
        T Visit(CacheInstruction carbonObject);
        T Visit(WorkflowInitiationParameter carbonObject);
        T Visit(WorkflowOutputParameter carbonObject);
        T Visit(WorkflowInitiationParameterValueProvider carbonObject);
        T Visit(GuidDataItem carbonObject);
        T Visit(GuidReturnValue carbonObject);
        T Visit(ConstantIntegerValueProvider carbonObject);
        T Visit(ConstantByteValueProvider carbonObject);
        T Visit(ConstantDoubleValueProvider carbonObject);
        T Visit(ValidationPrerequisite carbonObject);
        T Visit(GlobalStockIdTenantValidation carbonObject);
        T Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject);
        T Visit(DataItemHasSpecificValueCondition carbonObject);
        T Visit(VehicleDamageDataItem carbonObject);
        T Visit(VehicleDamageDataItemPresentation carbonObject);
        T Visit(VehicleDamageReturnValue carbonObject);
        T Visit(ImageDataItemSignaturePresentation carbonObject);
        T Visit(TernaryDataItem carbonObject);
        T Visit(TernaryDataItemPresentation carbonObject);
        T Visit(IconPresentation carbonObject);
        T Visit(VehicleIdentificationDataItem carbonObject);
        T Visit(GlobalVehicleIdentificationCompleteValidation carbonObject);
        T Visit(VehicleIdentificationDataItemPresentation carbonObject);
        T Visit(VehicleIdentificationValueProvider carbonObject);
        T Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject);
        T Visit(StockTakeDataItem carbonObject);
        T Visit(StockTakeDataItemPresentation carbonObject);
        T Visit(ComparisonCondition carbonObject);
        T Visit(DateTimeDataItem carbonObject);
        T Visit(DateTimeDataItemPresentation carbonObject);
        T Visit(SeparatorPresentation carbonObject);
        T Visit(BarcodeDisplayPresentation carbonObject);
        T Visit(BarcodeCapturePresentation carbonObject);
        T Visit(RegexAssignment carbonObject);
    }

    [GeneratedCode("Carbon", "1.0.0.0")]
    public interface IVisitable
    {
        void Accept(ICarbonVisitor visitor);
        T Accept<T>(ICarbonVisitor<T> visitor);
    }



}
