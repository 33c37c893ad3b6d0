using System.CodeDom.Compiler;

namespace CalveTor.Carbon
{
    [GeneratedCode("Carbon", "1.0.0.0")]
    public interface ICarbonVisitor
    {
        void Visit(CarbonModel carbonObject);
        
        void Visit(DataGroup carbonObject);
        
        void Visit(FreeStringDataItem carbonObject);
        
        void Visit(ImageDataItem carbonObject);
        
        void Visit(GlobalRegularExpressionValidation carbonObject);
        
        void Visit(EndStep carbonObject);
        
        void Visit(DataCaptureStep carbonObject);
        
        void Visit(WorkflowLogic carbonObject);
        
        void Visit(GlobalValidationLogic carbonObject);
        
        void Visit(Workflow carbonObject);
        
        void Visit(DecisionStep carbonObject);
        
        void Visit(Presentation carbonObject);
        
        void Visit(StepPresentation carbonObject);
        
        void Visit(FreeStringDataItemPresentation carbonObject);
        
        void Visit(ImageDataItemPresentation carbonObject);
        
        void Visit(CaptionText carbonObject);
        
        void Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject);
        
        void Visit(ConditionGroup carbonObject);
        
        void Visit(IsActiveWorkflowCondition carbonObject);
        
        void Visit(HasValueCondition carbonObject);
        
        void Visit(GlobalRequiredValidation carbonObject);
        
        void Visit(GenericValidationReferenceGlobalGenericValidation carbonObject);
        
        void Visit(BooleanDataItem carbonObject);
        
        void Visit(BooleanDataItemPresentation carbonObject);
        
        void Visit(VehicleLicenseDiskDataItem carbonObject);
        
        void Visit(VehicleLicenseDiskDataItemPresentation carbonObject);
        
        void Visit(ChoiceDataItem carbonObject);
        
        void Visit(ChoiceDataItemPresentation carbonObject);
        
        void Visit(Choice carbonObject);
        
        void Visit(IsSetCondition carbonObject);
        
        void Visit(StockIdDataItem carbonObject);
        
        void Visit(StockIdDataItemPresentation carbonObject);
        
        void Visit(WorkflowUploadPresentation carbonObject);
        
        void Visit(WebServiceCallStep carbonObject);
        
        void Visit(ConcatenatedTextValueProvider carbonObject);
        
        void Visit(ConstantTextValueProvider carbonObject);
        
        void Visit(DataItemValueProvider carbonObject);
        
        void Visit(RegularExpressionDataItemValueProvider carbonObject);
        
        void Visit(FormattedTextValueProvider carbonObject);
        
        void Visit(FreeStringReturnValue carbonObject);
        
        void Visit(ListDataItem carbonObject);
        
        void Visit(ListReturnValue carbonObject);
        
        void Visit(SelectionDataItem carbonObject);
        
        void Visit(SelectionDataItemPresentation carbonObject);
        
        void Visit(ListDataItemPresentation carbonObject);
        
        void Visit(BooleanReturnValue carbonObject);
        
        void Visit(WebServiceCallStepPresentation carbonObject);
        
        void Visit(InputParameter carbonObject);
        
        void Visit(DetailTextPresentation carbonObject);
        
        void Visit(GlobalHasSpecificFreeStringValueValidation carbonObject);
        
        void Visit(GlobalHasSpecificBooleanValueValidation carbonObject);
        
        void Visit(GlobalHasSpecificChoiceValueValidation carbonObject);
        
        void Visit(GlobalXorRequiredValidation carbonObject);
        
        void Visit(DataItemHasValueProvider carbonObject);
        
        void Visit(DataItemHasValuePresentation carbonObject);
        
        void Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject);
        
        void Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject);
        
        void Visit(ChoiceHasSpecificValueCondition carbonObject);
        
        void Visit(ClaimValueProvider carbonObject);
        
        void Visit(ConditionalValueProvider carbonObject);
        
        void Visit(ConditionalTrueValueProviderReference carbonObject);
        
        void Visit(ConditionalFalseValueProviderReference carbonObject);
        
        void Visit(SodiumWorkflowRequestValueProvider carbonObject);
        
        void Visit(NamedValueProvider carbonObject);
        
        void Visit(SodiumDataViewItemName carbonObject);
        
        void Visit(DataItemValuePresentation carbonObject);
        
        void Visit(WorkflowPresentation carbonObject);
        
        void Visit(SelectionReturnValue carbonObject);
        
        void Visit(ChoiceReturnValue carbonObject);
        
        void Visit(CacheInstruction carbonObject);
        
        void Visit(WorkflowInitiationParameter carbonObject);
        
        void Visit(WorkflowOutputParameter carbonObject);
        
        void Visit(WorkflowInitiationParameterValueProvider carbonObject);
        
        void Visit(GuidDataItem carbonObject);
        
        void Visit(GuidReturnValue carbonObject);
        
        void Visit(ConstantIntegerValueProvider carbonObject);
        
        void Visit(ConstantByteValueProvider carbonObject);
        
        void Visit(ConstantDoubleValueProvider carbonObject);
        
        void Visit(ValidationPrerequisite carbonObject);
        
        void Visit(GlobalStockIdTenantValidation carbonObject);
        
        void Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject);
        
        void Visit(DataItemHasSpecificValueCondition carbonObject);
        
        void Visit(VehicleDamageDataItem carbonObject);
        
        void Visit(VehicleDamageDataItemPresentation carbonObject);
        
        void Visit(VehicleDamageReturnValue carbonObject);
        
        void Visit(ImageDataItemSignaturePresentation carbonObject);
        
        void Visit(TernaryDataItem carbonObject);
        
        void Visit(TernaryDataItemPresentation carbonObject);
        
        void Visit(IconPresentation carbonObject);
        
        void Visit(VehicleIdentificationDataItem carbonObject);
        
        void Visit(GlobalVehicleIdentificationCompleteValidation carbonObject);
        
        void Visit(VehicleIdentificationDataItemPresentation carbonObject);
        
        void Visit(VehicleIdentificationValueProvider carbonObject);
        
        void Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject);
        
        void Visit(StockTakeDataItem carbonObject);
        
        void Visit(StockTakeDataItemPresentation carbonObject);
        
        void Visit(ComparisonCondition carbonObject);
        
        void Visit(DateTimeDataItem carbonObject);
        
        void Visit(DateTimeDataItemPresentation carbonObject);
        
        void Visit(SeparatorPresentation carbonObject);
        
        void Visit(BarcodeDisplayPresentation carbonObject);
        
        void Visit(BarcodeCapturePresentation carbonObject);
        
        void Visit(RegexAssignment carbonObject);
    }
}
