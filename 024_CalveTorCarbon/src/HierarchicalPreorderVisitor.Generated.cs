// Generated code. Do not edit by hand.
namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// A helper class for <see cref="ICarbonVisitor{T}" /> objects that store results from preorder hierarchical traversal.
    /// </summary>
    /// <remarks>
    /// Hierarchical preorder traversal calls <see cref="ICarbonVisitor{T}.Visit(CarbonModel)" /> on a <see cref="CarbonObject" />
    /// before calling <see cref="ICarbonVisitor{T}.Visit(CarbonModel)" /> on any of its children.
    /// By default, all Visit methods recursively call the appropriate method on the node's children and return void.
    /// </remarks>
    public abstract class HierarchicalPreorderVisitor<T> : ICarbonVisitor<IEnumerable<T>>
    {
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(CarbonModel)" /> overload. Called by <see cref="CarbonModel.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">CarbonModel to visit</param>
        public IEnumerable<T> Visit(CarbonModel carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleCarbonModel(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DataGroups != null))
            {
                foreach (var child in carbonObject.DataGroups)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.WorkflowLogic != null))
            {
                foreach (var childResult in carbonObject.WorkflowLogic.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
            if ((carbonObject.GlobalValidationLogic != null))
            {
                foreach (var childResult in carbonObject.GlobalValidationLogic.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
            if ((carbonObject.Presentations != null))
            {
                foreach (var child in carbonObject.Presentations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataGroup)" /> overload. Called by <see cref="DataGroup.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataGroup to visit</param>
        public IEnumerable<T> Visit(DataGroup carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataGroup(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DataItems != null))
            {
                foreach (var child in carbonObject.DataItems)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(FreeStringDataItem)" /> overload. Called by <see cref="FreeStringDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">FreeStringDataItem to visit</param>
        public IEnumerable<T> Visit(FreeStringDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleFreeStringDataItem(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.FreeStringValidations != null))
            {
                foreach (var child in carbonObject.FreeStringValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ImageDataItem)" /> overload. Called by <see cref="ImageDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ImageDataItem to visit</param>
        public IEnumerable<T> Visit(ImageDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleImageDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalRegularExpressionValidation)" /> overload. Called by <see cref="GlobalRegularExpressionValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalRegularExpressionValidation to visit</param>
        public IEnumerable<T> Visit(GlobalRegularExpressionValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalRegularExpressionValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(EndStep)" /> overload. Called by <see cref="EndStep.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">EndStep to visit</param>
        public IEnumerable<T> Visit(EndStep carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleEndStep(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataCaptureStep)" /> overload. Called by <see cref="DataCaptureStep.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataCaptureStep to visit</param>
        public IEnumerable<T> Visit(DataCaptureStep carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataCaptureStep(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.RegexAssignments != null))
            {
                foreach (var child in carbonObject.RegexAssignments)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowLogic)" /> overload. Called by <see cref="WorkflowLogic.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowLogic to visit</param>
        public IEnumerable<T> Visit(WorkflowLogic carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowLogic(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.Steps != null))
            {
                foreach (var child in carbonObject.Steps)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.Workflows != null))
            {
                foreach (var child in carbonObject.Workflows)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalValidationLogic)" /> overload. Called by <see cref="GlobalValidationLogic.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalValidationLogic to visit</param>
        public IEnumerable<T> Visit(GlobalValidationLogic carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalValidationLogic(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.GlobalValidations != null))
            {
                foreach (var child in carbonObject.GlobalValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(Workflow)" /> overload. Called by <see cref="Workflow.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">Workflow to visit</param>
        public IEnumerable<T> Visit(Workflow carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflow(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.WorkflowInitiationParameters != null))
            {
                foreach (var child in carbonObject.WorkflowInitiationParameters)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.WorkflowOutputParameters != null))
            {
                foreach (var child in carbonObject.WorkflowOutputParameters)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DecisionStep)" /> overload. Called by <see cref="DecisionStep.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DecisionStep to visit</param>
        public IEnumerable<T> Visit(DecisionStep carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDecisionStep(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ConditionGroups != null))
            {
                foreach (var child in carbonObject.ConditionGroups)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(Presentation)" /> overload. Called by <see cref="Presentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">Presentation to visit</param>
        public IEnumerable<T> Visit(Presentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandlePresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.StepPresentations != null))
            {
                foreach (var child in carbonObject.StepPresentations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.WorkflowUploadPresentations != null))
            {
                foreach (var child in carbonObject.WorkflowUploadPresentations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.WebServiceCallStepPresentations != null))
            {
                foreach (var child in carbonObject.WebServiceCallStepPresentations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.WorkflowPresentations != null))
            {
                foreach (var child in carbonObject.WorkflowPresentations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StepPresentation)" /> overload. Called by <see cref="StepPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StepPresentation to visit</param>
        public IEnumerable<T> Visit(StepPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStepPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.PresentationItems != null))
            {
                foreach (var child in carbonObject.PresentationItems)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(FreeStringDataItemPresentation)" /> overload. Called by <see cref="FreeStringDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">FreeStringDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(FreeStringDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleFreeStringDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ImageDataItemPresentation)" /> overload. Called by <see cref="ImageDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ImageDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(ImageDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleImageDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(CaptionText)" /> overload. Called by <see cref="CaptionText.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">CaptionText to visit</param>
        public IEnumerable<T> Visit(CaptionText carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleCaptionText(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(FreeStringDataItemReferenceGlobalStringValidation)" /> overload. Called by <see cref="FreeStringDataItemReferenceGlobalStringValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">FreeStringDataItemReferenceGlobalStringValidation to visit</param>
        public IEnumerable<T> Visit(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleFreeStringDataItemReferenceGlobalStringValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConditionGroup)" /> overload. Called by <see cref="ConditionGroup.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConditionGroup to visit</param>
        public IEnumerable<T> Visit(ConditionGroup carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConditionGroup(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.Conditions != null))
            {
                foreach (var child in carbonObject.Conditions)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(IsActiveWorkflowCondition)" /> overload. Called by <see cref="IsActiveWorkflowCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">IsActiveWorkflowCondition to visit</param>
        public IEnumerable<T> Visit(IsActiveWorkflowCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleIsActiveWorkflowCondition(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(HasValueCondition)" /> overload. Called by <see cref="HasValueCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">HasValueCondition to visit</param>
        public IEnumerable<T> Visit(HasValueCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleHasValueCondition(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalRequiredValidation)" /> overload. Called by <see cref="GlobalRequiredValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalRequiredValidation to visit</param>
        public IEnumerable<T> Visit(GlobalRequiredValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalRequiredValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GenericValidationReferenceGlobalGenericValidation)" /> overload. Called by <see cref="GenericValidationReferenceGlobalGenericValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GenericValidationReferenceGlobalGenericValidation to visit</param>
        public IEnumerable<T> Visit(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGenericValidationReferenceGlobalGenericValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BooleanDataItem)" /> overload. Called by <see cref="BooleanDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BooleanDataItem to visit</param>
        public IEnumerable<T> Visit(BooleanDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBooleanDataItem(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.BooleanValidations != null))
            {
                foreach (var child in carbonObject.BooleanValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BooleanDataItemPresentation)" /> overload. Called by <see cref="BooleanDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BooleanDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(BooleanDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBooleanDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleLicenseDiskDataItem)" /> overload. Called by <see cref="VehicleLicenseDiskDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleLicenseDiskDataItem to visit</param>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleLicenseDiskDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleLicenseDiskDataItemPresentation)" /> overload. Called by <see cref="VehicleLicenseDiskDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleLicenseDiskDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleLicenseDiskDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ChoiceDataItem)" /> overload. Called by <see cref="ChoiceDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ChoiceDataItem to visit</param>
        public IEnumerable<T> Visit(ChoiceDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoiceDataItem(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.Choices != null))
            {
                foreach (var child in carbonObject.Choices)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.ChoiceValidations != null))
            {
                foreach (var child in carbonObject.ChoiceValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ChoiceDataItemPresentation)" /> overload. Called by <see cref="ChoiceDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ChoiceDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(ChoiceDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoiceDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(Choice)" /> overload. Called by <see cref="Choice.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">Choice to visit</param>
        public IEnumerable<T> Visit(Choice carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoice(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(IsSetCondition)" /> overload. Called by <see cref="IsSetCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">IsSetCondition to visit</param>
        public IEnumerable<T> Visit(IsSetCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleIsSetCondition(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StockIdDataItem)" /> overload. Called by <see cref="StockIdDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StockIdDataItem to visit</param>
        public IEnumerable<T> Visit(StockIdDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStockIdDataItem(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.StockIdValidations != null))
            {
                foreach (var child in carbonObject.StockIdValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StockIdDataItemPresentation)" /> overload. Called by <see cref="StockIdDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StockIdDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(StockIdDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStockIdDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowUploadPresentation)" /> overload. Called by <see cref="WorkflowUploadPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowUploadPresentation to visit</param>
        public IEnumerable<T> Visit(WorkflowUploadPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowUploadPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DisplayTextValueProvider != null))
            {
                foreach (var childResult in carbonObject.DisplayTextValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WebServiceCallStep)" /> overload. Called by <see cref="WebServiceCallStep.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WebServiceCallStep to visit</param>
        public IEnumerable<T> Visit(WebServiceCallStep carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWebServiceCallStep(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ReturnValues != null))
            {
                foreach (var child in carbonObject.ReturnValues)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.InputParameters != null))
            {
                foreach (var child in carbonObject.InputParameters)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.UriValueProvider != null))
            {
                foreach (var childResult in carbonObject.UriValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConcatenatedTextValueProvider)" /> overload. Called by <see cref="ConcatenatedTextValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConcatenatedTextValueProvider to visit</param>
        public IEnumerable<T> Visit(ConcatenatedTextValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConcatenatedTextValueProvider(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProviders != null))
            {
                foreach (var child in carbonObject.ValueProviders)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConstantTextValueProvider)" /> overload. Called by <see cref="ConstantTextValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConstantTextValueProvider to visit</param>
        public IEnumerable<T> Visit(ConstantTextValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConstantTextValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataItemValueProvider)" /> overload. Called by <see cref="DataItemValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataItemValueProvider to visit</param>
        public IEnumerable<T> Visit(DataItemValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataItemValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(RegularExpressionDataItemValueProvider)" /> overload. Called by <see cref="RegularExpressionDataItemValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">RegularExpressionDataItemValueProvider to visit</param>
        public IEnumerable<T> Visit(RegularExpressionDataItemValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleRegularExpressionDataItemValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(FormattedTextValueProvider)" /> overload. Called by <see cref="FormattedTextValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">FormattedTextValueProvider to visit</param>
        public IEnumerable<T> Visit(FormattedTextValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleFormattedTextValueProvider(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProviders != null))
            {
                foreach (var child in carbonObject.ValueProviders)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(FreeStringReturnValue)" /> overload. Called by <see cref="FreeStringReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">FreeStringReturnValue to visit</param>
        public IEnumerable<T> Visit(FreeStringReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleFreeStringReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ListDataItem)" /> overload. Called by <see cref="ListDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ListDataItem to visit</param>
        public IEnumerable<T> Visit(ListDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleListDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ListReturnValue)" /> overload. Called by <see cref="ListReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ListReturnValue to visit</param>
        public IEnumerable<T> Visit(ListReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleListReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SelectionDataItem)" /> overload. Called by <see cref="SelectionDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SelectionDataItem to visit</param>
        public IEnumerable<T> Visit(SelectionDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSelectionDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SelectionDataItemPresentation)" /> overload. Called by <see cref="SelectionDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SelectionDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(SelectionDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSelectionDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ListDataItemPresentation)" /> overload. Called by <see cref="ListDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ListDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(ListDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleListDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BooleanReturnValue)" /> overload. Called by <see cref="BooleanReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BooleanReturnValue to visit</param>
        public IEnumerable<T> Visit(BooleanReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBooleanReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WebServiceCallStepPresentation)" /> overload. Called by <see cref="WebServiceCallStepPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WebServiceCallStepPresentation to visit</param>
        public IEnumerable<T> Visit(WebServiceCallStepPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWebServiceCallStepPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.PresentationItems != null))
            {
                foreach (var child in carbonObject.PresentationItems)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(InputParameter)" /> overload. Called by <see cref="InputParameter.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">InputParameter to visit</param>
        public IEnumerable<T> Visit(InputParameter carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleInputParameter(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DetailTextPresentation)" /> overload. Called by <see cref="DetailTextPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DetailTextPresentation to visit</param>
        public IEnumerable<T> Visit(DetailTextPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDetailTextPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalHasSpecificFreeStringValueValidation)" /> overload. Called by <see cref="GlobalHasSpecificFreeStringValueValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalHasSpecificFreeStringValueValidation to visit</param>
        public IEnumerable<T> Visit(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalHasSpecificFreeStringValueValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalHasSpecificBooleanValueValidation)" /> overload. Called by <see cref="GlobalHasSpecificBooleanValueValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalHasSpecificBooleanValueValidation to visit</param>
        public IEnumerable<T> Visit(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalHasSpecificBooleanValueValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalHasSpecificChoiceValueValidation)" /> overload. Called by <see cref="GlobalHasSpecificChoiceValueValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalHasSpecificChoiceValueValidation to visit</param>
        public IEnumerable<T> Visit(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalHasSpecificChoiceValueValidation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.RequiredValue != null))
            {
                foreach (var childResult in carbonObject.RequiredValue.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalXorRequiredValidation)" /> overload. Called by <see cref="GlobalXorRequiredValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalXorRequiredValidation to visit</param>
        public IEnumerable<T> Visit(GlobalXorRequiredValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalXorRequiredValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataItemHasValueProvider)" /> overload. Called by <see cref="DataItemHasValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataItemHasValueProvider to visit</param>
        public IEnumerable<T> Visit(DataItemHasValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataItemHasValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataItemHasValuePresentation)" /> overload. Called by <see cref="DataItemHasValuePresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataItemHasValuePresentation to visit</param>
        public IEnumerable<T> Visit(DataItemHasValuePresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataItemHasValuePresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BooleanDataItemReferenceGlobalBooleanValidation)" /> overload. Called by <see cref="BooleanDataItemReferenceGlobalBooleanValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BooleanDataItemReferenceGlobalBooleanValidation to visit</param>
        public IEnumerable<T> Visit(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBooleanDataItemReferenceGlobalBooleanValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ChoiceDataItemReferenceGlobalChoiceValidation)" /> overload. Called by <see cref="ChoiceDataItemReferenceGlobalChoiceValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ChoiceDataItemReferenceGlobalChoiceValidation to visit</param>
        public IEnumerable<T> Visit(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoiceDataItemReferenceGlobalChoiceValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ChoiceHasSpecificValueCondition)" /> overload. Called by <see cref="ChoiceHasSpecificValueCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ChoiceHasSpecificValueCondition to visit</param>
        public IEnumerable<T> Visit(ChoiceHasSpecificValueCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoiceHasSpecificValueCondition(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ClaimValueProvider)" /> overload. Called by <see cref="ClaimValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ClaimValueProvider to visit</param>
        public IEnumerable<T> Visit(ClaimValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleClaimValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConditionalValueProvider)" /> overload. Called by <see cref="ConditionalValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConditionalValueProvider to visit</param>
        public IEnumerable<T> Visit(ConditionalValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConditionalValueProvider(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.TrueValueProviderReference != null))
            {
                foreach (var childResult in carbonObject.TrueValueProviderReference.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
            if ((carbonObject.FalseValueProviderReference != null))
            {
                foreach (var childResult in carbonObject.FalseValueProviderReference.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConditionalTrueValueProviderReference)" /> overload. Called by <see cref="ConditionalTrueValueProviderReference.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConditionalTrueValueProviderReference to visit</param>
        public IEnumerable<T> Visit(ConditionalTrueValueProviderReference carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConditionalTrueValueProviderReference(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConditionalFalseValueProviderReference)" /> overload. Called by <see cref="ConditionalFalseValueProviderReference.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConditionalFalseValueProviderReference to visit</param>
        public IEnumerable<T> Visit(ConditionalFalseValueProviderReference carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConditionalFalseValueProviderReference(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SodiumWorkflowRequestValueProvider)" /> overload. Called by <see cref="SodiumWorkflowRequestValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SodiumWorkflowRequestValueProvider to visit</param>
        public IEnumerable<T> Visit(SodiumWorkflowRequestValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSodiumWorkflowRequestValueProvider(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DataItemValueProviders != null))
            {
                foreach (var child in carbonObject.DataItemValueProviders)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
            if ((carbonObject.DataViewItemNames != null))
            {
                foreach (var child in carbonObject.DataViewItemNames)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(NamedValueProvider)" /> overload. Called by <see cref="NamedValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">NamedValueProvider to visit</param>
        public IEnumerable<T> Visit(NamedValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleNamedValueProvider(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SodiumDataViewItemName)" /> overload. Called by <see cref="SodiumDataViewItemName.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SodiumDataViewItemName to visit</param>
        public IEnumerable<T> Visit(SodiumDataViewItemName carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSodiumDataViewItemName(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataItemValuePresentation)" /> overload. Called by <see cref="DataItemValuePresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataItemValuePresentation to visit</param>
        public IEnumerable<T> Visit(DataItemValuePresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataItemValuePresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowPresentation)" /> overload. Called by <see cref="WorkflowPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowPresentation to visit</param>
        public IEnumerable<T> Visit(WorkflowPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SelectionReturnValue)" /> overload. Called by <see cref="SelectionReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SelectionReturnValue to visit</param>
        public IEnumerable<T> Visit(SelectionReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSelectionReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ChoiceReturnValue)" /> overload. Called by <see cref="ChoiceReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ChoiceReturnValue to visit</param>
        public IEnumerable<T> Visit(ChoiceReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleChoiceReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(CacheInstruction)" /> overload. Called by <see cref="CacheInstruction.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">CacheInstruction to visit</param>
        public IEnumerable<T> Visit(CacheInstruction carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleCacheInstruction(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowInitiationParameter)" /> overload. Called by <see cref="WorkflowInitiationParameter.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowInitiationParameter to visit</param>
        public IEnumerable<T> Visit(WorkflowInitiationParameter carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowInitiationParameter(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowOutputParameter)" /> overload. Called by <see cref="WorkflowOutputParameter.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowOutputParameter to visit</param>
        public IEnumerable<T> Visit(WorkflowOutputParameter carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowOutputParameter(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ValueProvider != null))
            {
                foreach (var childResult in carbonObject.ValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(WorkflowInitiationParameterValueProvider)" /> overload. Called by <see cref="WorkflowInitiationParameterValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">WorkflowInitiationParameterValueProvider to visit</param>
        public IEnumerable<T> Visit(WorkflowInitiationParameterValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleWorkflowInitiationParameterValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GuidDataItem)" /> overload. Called by <see cref="GuidDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GuidDataItem to visit</param>
        public IEnumerable<T> Visit(GuidDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGuidDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GuidReturnValue)" /> overload. Called by <see cref="GuidReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GuidReturnValue to visit</param>
        public IEnumerable<T> Visit(GuidReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGuidReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConstantIntegerValueProvider)" /> overload. Called by <see cref="ConstantIntegerValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConstantIntegerValueProvider to visit</param>
        public IEnumerable<T> Visit(ConstantIntegerValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConstantIntegerValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConstantByteValueProvider)" /> overload. Called by <see cref="ConstantByteValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConstantByteValueProvider to visit</param>
        public IEnumerable<T> Visit(ConstantByteValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConstantByteValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ConstantDoubleValueProvider)" /> overload. Called by <see cref="ConstantDoubleValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ConstantDoubleValueProvider to visit</param>
        public IEnumerable<T> Visit(ConstantDoubleValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleConstantDoubleValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ValidationPrerequisite)" /> overload. Called by <see cref="ValidationPrerequisite.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ValidationPrerequisite to visit</param>
        public IEnumerable<T> Visit(ValidationPrerequisite carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleValidationPrerequisite(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.ConditionGroups != null))
            {
                foreach (var child in carbonObject.ConditionGroups)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalStockIdTenantValidation)" /> overload. Called by <see cref="GlobalStockIdTenantValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalStockIdTenantValidation to visit</param>
        public IEnumerable<T> Visit(GlobalStockIdTenantValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalStockIdTenantValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StockIdDataItemReferenceGlobalStockIdValidation)" /> overload. Called by <see cref="StockIdDataItemReferenceGlobalStockIdValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StockIdDataItemReferenceGlobalStockIdValidation to visit</param>
        public IEnumerable<T> Visit(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStockIdDataItemReferenceGlobalStockIdValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DataItemHasSpecificValueCondition)" /> overload. Called by <see cref="DataItemHasSpecificValueCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DataItemHasSpecificValueCondition to visit</param>
        public IEnumerable<T> Visit(DataItemHasSpecificValueCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDataItemHasSpecificValueCondition(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleDamageDataItem)" /> overload. Called by <see cref="VehicleDamageDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleDamageDataItem to visit</param>
        public IEnumerable<T> Visit(VehicleDamageDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleDamageDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleDamageDataItemPresentation)" /> overload. Called by <see cref="VehicleDamageDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleDamageDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(VehicleDamageDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleDamageDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleDamageReturnValue)" /> overload. Called by <see cref="VehicleDamageReturnValue.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleDamageReturnValue to visit</param>
        public IEnumerable<T> Visit(VehicleDamageReturnValue carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleDamageReturnValue(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ImageDataItemSignaturePresentation)" /> overload. Called by <see cref="ImageDataItemSignaturePresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ImageDataItemSignaturePresentation to visit</param>
        public IEnumerable<T> Visit(ImageDataItemSignaturePresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleImageDataItemSignaturePresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(TernaryDataItem)" /> overload. Called by <see cref="TernaryDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">TernaryDataItem to visit</param>
        public IEnumerable<T> Visit(TernaryDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleTernaryDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(TernaryDataItemPresentation)" /> overload. Called by <see cref="TernaryDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">TernaryDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(TernaryDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleTernaryDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(IconPresentation)" /> overload. Called by <see cref="IconPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">IconPresentation to visit</param>
        public IEnumerable<T> Visit(IconPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleIconPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DynamicUriValueProvider != null))
            {
                foreach (var childResult in carbonObject.DynamicUriValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleIdentificationDataItem)" /> overload. Called by <see cref="VehicleIdentificationDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleIdentificationDataItem to visit</param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleIdentificationDataItem(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.VehicleIdentificationValidations != null))
            {
                foreach (var child in carbonObject.VehicleIdentificationValidations)
                {
                    foreach (var childResult in child.Accept<IEnumerable<T>>(this))
                    {
                        yield return childResult;
                    }
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(GlobalVehicleIdentificationCompleteValidation)" /> overload. Called by <see cref="GlobalVehicleIdentificationCompleteValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">GlobalVehicleIdentificationCompleteValidation to visit</param>
        public IEnumerable<T> Visit(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleGlobalVehicleIdentificationCompleteValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleIdentificationDataItemPresentation)" /> overload. Called by <see cref="VehicleIdentificationDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleIdentificationDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleIdentificationDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleIdentificationValueProvider)" /> overload. Called by <see cref="VehicleIdentificationValueProvider.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleIdentificationValueProvider to visit</param>
        public IEnumerable<T> Visit(VehicleIdentificationValueProvider carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleIdentificationValueProvider(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation)" /> overload. Called by <see cref="VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation to visit</param>
        public IEnumerable<T> Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StockTakeDataItem)" /> overload. Called by <see cref="StockTakeDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StockTakeDataItem to visit</param>
        public IEnumerable<T> Visit(StockTakeDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStockTakeDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(StockTakeDataItemPresentation)" /> overload. Called by <see cref="StockTakeDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">StockTakeDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(StockTakeDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleStockTakeDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(ComparisonCondition)" /> overload. Called by <see cref="ComparisonCondition.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">ComparisonCondition to visit</param>
        public IEnumerable<T> Visit(ComparisonCondition carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleComparisonCondition(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.LeftValueProvider != null))
            {
                foreach (var childResult in carbonObject.LeftValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
            if ((carbonObject.RightValueProvider != null))
            {
                foreach (var childResult in carbonObject.RightValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DateTimeDataItem)" /> overload. Called by <see cref="DateTimeDataItem.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DateTimeDataItem to visit</param>
        public IEnumerable<T> Visit(DateTimeDataItem carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDateTimeDataItem(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(DateTimeDataItemPresentation)" /> overload. Called by <see cref="DateTimeDataItemPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">DateTimeDataItemPresentation to visit</param>
        public IEnumerable<T> Visit(DateTimeDataItemPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleDateTimeDataItemPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(SeparatorPresentation)" /> overload. Called by <see cref="SeparatorPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">SeparatorPresentation to visit</param>
        public IEnumerable<T> Visit(SeparatorPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleSeparatorPresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BarcodeDisplayPresentation)" /> overload. Called by <see cref="BarcodeDisplayPresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BarcodeDisplayPresentation to visit</param>
        public IEnumerable<T> Visit(BarcodeDisplayPresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBarcodeDisplayPresentation(carbonObject))
            {
                yield return result;
            }
            if ((carbonObject.DataValueProvider != null))
            {
                foreach (var childResult in carbonObject.DataValueProvider.Accept<IEnumerable<T>>(this))
                {
                    yield return childResult;
                }
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(BarcodeCapturePresentation)" /> overload. Called by <see cref="BarcodeCapturePresentation.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">BarcodeCapturePresentation to visit</param>
        public IEnumerable<T> Visit(BarcodeCapturePresentation carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleBarcodeCapturePresentation(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>
        /// Visits <paramref name="carbonObject" />. Calls the corresponding <see cref="HierarchicalPreorderVisitor{T}.Visit(RegexAssignment)" /> overload. Called by <see cref="RegexAssignment.Accept{T}(ICarbonVisitor{T})" />
        /// </summary>
        /// <param name="carbonObject">RegexAssignment to visit</param>
        public IEnumerable<T> Visit(RegexAssignment carbonObject)
        {
            if ((carbonObject == null))
            {
                throw new ArgumentNullException("carbonObject");
            }
            foreach (var result in this.HandleRegexAssignment(carbonObject))
            {
                yield return result;
            }
        }
        
        /// <summary>Function called when visiting a CarbonModel. Called by <see cref="Visit(CarbonModel)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCarbonModel(CarbonModel carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataGroup. Called by <see cref="Visit(DataGroup)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataGroup(DataGroup carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItem. Called by <see cref="Visit(DataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItem(DataItem carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a FreeStringDataItem. Called by <see cref="Visit(FreeStringDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFreeStringDataItem(FreeStringDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ImageDataItem. Called by <see cref="Visit(ImageDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleImageDataItem(ImageDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalValidation. Called by <see cref="Visit(GlobalValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalValidation(GlobalValidation carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalStringValidation. Called by <see cref="Visit(GlobalStringValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalStringValidation(GlobalStringValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalRegularExpressionValidation. Called by <see cref="Visit(GlobalRegularExpressionValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalRegularExpressionValidation(GlobalRegularExpressionValidation carbonObject)
        {
            return this.HandleGlobalStringValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a Step. Called by <see cref="Visit(Step)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStep(Step carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a EndStep. Called by <see cref="Visit(EndStep)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleEndStep(EndStep carbonObject)
        {
            return this.HandleStep(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataCaptureStep. Called by <see cref="Visit(DataCaptureStep)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataCaptureStep(DataCaptureStep carbonObject)
        {
            return this.HandleStep(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowLogic. Called by <see cref="Visit(WorkflowLogic)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowLogic(WorkflowLogic carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalValidationLogic. Called by <see cref="Visit(GlobalValidationLogic)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalValidationLogic(GlobalValidationLogic carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a Workflow. Called by <see cref="Visit(Workflow)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflow(Workflow carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a DecisionStep. Called by <see cref="Visit(DecisionStep)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDecisionStep(DecisionStep carbonObject)
        {
            return this.HandleStep(carbonObject);
        }
        
        /// <summary>Function called when visiting a Presentation. Called by <see cref="Visit(Presentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandlePresentation(Presentation carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a StepPresentation. Called by <see cref="Visit(StepPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStepPresentation(StepPresentation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a PresentationItem. Called by <see cref="Visit(PresentationItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandlePresentationItem(PresentationItem carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a FreeStringDataItemPresentation. Called by <see cref="Visit(FreeStringDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFreeStringDataItemPresentation(FreeStringDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ImageDataItemPresentation. Called by <see cref="Visit(ImageDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleImageDataItemPresentation(ImageDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a CaptionText. Called by <see cref="Visit(CaptionText)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCaptionText(CaptionText carbonObject)
        {
            return this.HandlePresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a FreeStringValidation. Called by <see cref="Visit(FreeStringValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFreeStringValidation(FreeStringValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a FreeStringDataItemReferenceGlobalStringValidation. Called by <see cref="Visit(FreeStringDataItemReferenceGlobalStringValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFreeStringDataItemReferenceGlobalStringValidation(FreeStringDataItemReferenceGlobalStringValidation carbonObject)
        {
            return this.HandleFreeStringValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConditionGroup. Called by <see cref="Visit(ConditionGroup)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConditionGroup(ConditionGroup carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a Condition. Called by <see cref="Visit(Condition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCondition(Condition carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a IsActiveWorkflowCondition. Called by <see cref="Visit(IsActiveWorkflowCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleIsActiveWorkflowCondition(IsActiveWorkflowCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a HasValueCondition. Called by <see cref="Visit(HasValueCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleHasValueCondition(HasValueCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a CarbonObject. Called by <see cref="Visit(CarbonModel)" />, <see cref="Visit(DataGroup)" />, <see cref="Visit(FreeStringDataItem)" />, <see cref="Visit(ImageDataItem)" />, <see cref="Visit(GlobalRegularExpressionValidation)" />, <see cref="Visit(EndStep)" />, <see cref="Visit(DataCaptureStep)" />, <see cref="Visit(WorkflowLogic)" />, <see cref="Visit(GlobalValidationLogic)" />, <see cref="Visit(Workflow)" />, <see cref="Visit(DecisionStep)" />, <see cref="Visit(Presentation)" />, <see cref="Visit(StepPresentation)" />, <see cref="Visit(PresentationItem)" />, <see cref="Visit(FreeStringDataItemPresentation)" />, <see cref="Visit(ImageDataItemPresentation)" />, <see cref="Visit(CaptionText)" />, <see cref="Visit(FreeStringValidation)" />, <see cref="Visit(FreeStringDataItemReferenceGlobalStringValidation)" />, <see cref="Visit(ConditionGroup)" />, <see cref="Visit(Condition)" />, <see cref="Visit(IsActiveWorkflowCondition)" />, <see cref="Visit(HasValueCondition)" />, <see cref="Visit(GlobalGenericValidation)" />, <see cref="Visit(GlobalRequiredValidation)" />, <see cref="Visit(GenericValidation)" />, <see cref="Visit(GenericValidationReferenceGlobalGenericValidation)" />, <see cref="Visit(NamedCarbonObject)" />, <see cref="Visit(BooleanDataItem)" />, <see cref="Visit(BooleanDataItemPresentation)" />, <see cref="Visit(VehicleLicenseDiskDataItem)" />, <see cref="Visit(VehicleLicenseDiskDataItemPresentation)" />, <see cref="Visit(ChoiceDataItem)" />, <see cref="Visit(ChoiceDataItemPresentation)" />, <see cref="Visit(Choice)" />, <see cref="Visit(IsSetCondition)" />, <see cref="Visit(CaptionedPresentationItem)" />, <see cref="Visit(StockIdDataItem)" />, <see cref="Visit(StockIdDataItemPresentation)" />, <see cref="Visit(WorkflowUploadPresentation)" />, <see cref="Visit(WebServiceCallStep)" />, <see cref="Visit(ConcatenatedTextValueProvider)" />, <see cref="Visit(ConstantTextValueProvider)" />, <see cref="Visit(DataItemValueProvider)" />, <see cref="Visit(RegularExpressionDataItemValueProvider)" />, <see cref="Visit(FormattedTextValueProvider)" />, <see cref="Visit(ReturnValue)" />, <see cref="Visit(FreeStringReturnValue)" />, <see cref="Visit(ListDataItem)" />, <see cref="Visit(ListReturnValue)" />, <see cref="Visit(SelectionDataItem)" />, <see cref="Visit(SelectionDataItemPresentation)" />, <see cref="Visit(ListDataItemPresentation)" />, <see cref="Visit(BooleanReturnValue)" />, <see cref="Visit(WebServiceCallStepPresentation)" />, <see cref="Visit(InputParameter)" />, <see cref="Visit(DetailTextPresentation)" />, <see cref="Visit(GlobalHasSpecificFreeStringValueValidation)" />, <see cref="Visit(GlobalBooleanValidation)" />, <see cref="Visit(GlobalHasSpecificBooleanValueValidation)" />, <see cref="Visit(GlobalChoiceValidation)" />, <see cref="Visit(GlobalHasSpecificChoiceValueValidation)" />, <see cref="Visit(GlobalXorRequiredValidation)" />, <see cref="Visit(DataItemHasValueProvider)" />, <see cref="Visit(DataItemHasValuePresentation)" />, <see cref="Visit(BooleanValidation)" />, <see cref="Visit(BooleanDataItemReferenceGlobalBooleanValidation)" />, <see cref="Visit(ChoiceValidation)" />, <see cref="Visit(ChoiceDataItemReferenceGlobalChoiceValidation)" />, <see cref="Visit(ChoiceHasSpecificValueCondition)" />, <see cref="Visit(ValueProvider)" />, <see cref="Visit(ClaimValueProvider)" />, <see cref="Visit(ConditionalValueProvider)" />, <see cref="Visit(ConditionalTrueValueProviderReference)" />, <see cref="Visit(ConditionalFalseValueProviderReference)" />, <see cref="Visit(SodiumWorkflowRequestValueProvider)" />, <see cref="Visit(NamedValueProvider)" />, <see cref="Visit(SodiumDataViewItemName)" />, <see cref="Visit(DataItemValuePresentation)" />, <see cref="Visit(WorkflowPresentation)" />, <see cref="Visit(SelectionReturnValue)" />, <see cref="Visit(ChoiceReturnValue)" />, <see cref="Visit(CacheInstruction)" />, <see cref="Visit(WorkflowInitiationParameter)" />, <see cref="Visit(WorkflowOutputParameter)" />, <see cref="Visit(WorkflowInitiationParameterValueProvider)" />, <see cref="Visit(GuidDataItem)" />, <see cref="Visit(GuidReturnValue)" />, <see cref="Visit(ConstantIntegerValueProvider)" />, <see cref="Visit(ConstantByteValueProvider)" />, <see cref="Visit(ConstantDoubleValueProvider)" />, <see cref="Visit(ValidationPrerequisite)" />, <see cref="Visit(GlobalStockIdValidation)" />, <see cref="Visit(GlobalStockIdTenantValidation)" />, <see cref="Visit(StockIdValidation)" />, <see cref="Visit(StockIdDataItemReferenceGlobalStockIdValidation)" />, <see cref="Visit(DataItemHasSpecificValueCondition)" />, <see cref="Visit(VehicleDamageDataItem)" />, <see cref="Visit(VehicleDamageDataItemPresentation)" />, <see cref="Visit(VehicleDamageReturnValue)" />, <see cref="Visit(ImageDataItemSignaturePresentation)" />, <see cref="Visit(TernaryDataItem)" />, <see cref="Visit(TernaryDataItemPresentation)" />, <see cref="Visit(IconPresentation)" />, <see cref="Visit(VehicleIdentificationDataItem)" />, <see cref="Visit(GlobalVehicleIdentificationValidation)" />, <see cref="Visit(GlobalVehicleIdentificationCompleteValidation)" />, <see cref="Visit(VehicleIdentificationDataItemPresentation)" />, <see cref="Visit(VehicleIdentificationValueProvider)" />, <see cref="Visit(VehicleIdentificationValidation)" />, <see cref="Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation)" />, <see cref="Visit(StockTakeDataItem)" />, <see cref="Visit(StockTakeDataItemPresentation)" />, <see cref="Visit(ComparisonCondition)" />, <see cref="Visit(DateTimeDataItem)" />, <see cref="Visit(DateTimeDataItemPresentation)" />, <see cref="Visit(SeparatorPresentation)" />, <see cref="Visit(BarcodeDisplayPresentation)" />, <see cref="Visit(BarcodeCapturePresentation)" />, <see cref="Visit(RegexAssignment)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCarbonObject(CarbonObject carbonObject)
        {
            throw new System.NotSupportedException("No supported handler for CarbonObject found");
        }
        
        /// <summary>Function called when visiting a GlobalGenericValidation. Called by <see cref="Visit(GlobalGenericValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalGenericValidation(GlobalGenericValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalRequiredValidation. Called by <see cref="Visit(GlobalRequiredValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalRequiredValidation(GlobalRequiredValidation carbonObject)
        {
            return this.HandleGlobalGenericValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GenericValidation. Called by <see cref="Visit(GenericValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGenericValidation(GenericValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a GenericValidationReferenceGlobalGenericValidation. Called by <see cref="Visit(GenericValidationReferenceGlobalGenericValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGenericValidationReferenceGlobalGenericValidation(GenericValidationReferenceGlobalGenericValidation carbonObject)
        {
            return this.HandleGenericValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a NamedCarbonObject. Called by <see cref="Visit(CarbonModel)" />, <see cref="Visit(DataGroup)" />, <see cref="Visit(DataItem)" />, <see cref="Visit(FreeStringDataItem)" />, <see cref="Visit(ImageDataItem)" />, <see cref="Visit(GlobalValidation)" />, <see cref="Visit(GlobalStringValidation)" />, <see cref="Visit(GlobalRegularExpressionValidation)" />, <see cref="Visit(Step)" />, <see cref="Visit(EndStep)" />, <see cref="Visit(DataCaptureStep)" />, <see cref="Visit(Workflow)" />, <see cref="Visit(DecisionStep)" />, <see cref="Visit(Presentation)" />, <see cref="Visit(WorkflowUploadPresentation)" />, <see cref="Visit(ReturnValue)" />, <see cref="Visit(ListReturnValue)" />, <see cref="Visit(WebServiceCallStepPresentation)" />, <see cref="Visit(InputParameter)" />, <see cref="Visit(BooleanDataItem)" />, <see cref="Visit(GlobalBooleanValidation)" />, <see cref="Visit(GlobalChoiceValidation)" />, <see cref="Visit(GlobalGenericValidation)" />, <see cref="Visit(GlobalRequiredValidation)" />, <see cref="Visit(GenericValidation)" />, <see cref="Visit(GenericValidationReferenceGlobalGenericValidation)" />, <see cref="Visit(BooleanValidation)" />, <see cref="Visit(BooleanDataItemReferenceGlobalBooleanValidation)" />, <see cref="Visit(ChoiceValidation)" />, <see cref="Visit(ChoiceDataItemReferenceGlobalChoiceValidation)" />, <see cref="Visit(ValueProvider)" />, <see cref="Visit(NamedValueProvider)" />, <see cref="Visit(WorkflowPresentation)" />, <see cref="Visit(WorkflowInitiationParameter)" />, <see cref="Visit(GlobalValidationLogic)" />, <see cref="Visit(WorkflowInitiationParameterValueProvider)" />, <see cref="Visit(RegexAssignment)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleNamedCarbonObject(NamedCarbonObject carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a BooleanDataItem. Called by <see cref="Visit(BooleanDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBooleanDataItem(BooleanDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a BooleanDataItemPresentation. Called by <see cref="Visit(BooleanDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBooleanDataItemPresentation(BooleanDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleLicenseDiskDataItem. Called by <see cref="Visit(VehicleLicenseDiskDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleLicenseDiskDataItem(VehicleLicenseDiskDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleLicenseDiskDataItemPresentation. Called by <see cref="Visit(VehicleLicenseDiskDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleLicenseDiskDataItemPresentation(VehicleLicenseDiskDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceDataItem. Called by <see cref="Visit(ChoiceDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceDataItem(ChoiceDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceDataItemPresentation. Called by <see cref="Visit(ChoiceDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceDataItemPresentation(ChoiceDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a Choice. Called by <see cref="Visit(Choice)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoice(Choice carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a IsSetCondition. Called by <see cref="Visit(IsSetCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleIsSetCondition(IsSetCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a CaptionedPresentationItem. Called by <see cref="Visit(FreeStringDataItemPresentation)" />, <see cref="Visit(ImageDataItemPresentation)" />, <see cref="Visit(BooleanDataItemPresentation)" />, <see cref="Visit(VehicleLicenseDiskDataItemPresentation)" />, <see cref="Visit(ChoiceDataItemPresentation)" />, <see cref="Visit(StockIdDataItemPresentation)" />, <see cref="Visit(SelectionDataItemPresentation)" />, <see cref="Visit(ListDataItemPresentation)" />, <see cref="Visit(DetailTextPresentation)" />, <see cref="Visit(DataItemHasValuePresentation)" />, <see cref="Visit(VehicleDamageDataItemPresentation)" />, <see cref="Visit(ImageDataItemSignaturePresentation)" />, <see cref="Visit(TernaryDataItemPresentation)" />, <see cref="Visit(IconPresentation)" />, <see cref="Visit(VehicleIdentificationDataItemPresentation)" />, <see cref="Visit(StockTakeDataItemPresentation)" />, <see cref="Visit(DateTimeDataItemPresentation)" />, <see cref="Visit(BarcodeDisplayPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCaptionedPresentationItem(CaptionedPresentationItem carbonObject)
        {
            return this.HandlePresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockIdDataItem. Called by <see cref="Visit(StockIdDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockIdDataItem(StockIdDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockIdDataItemPresentation. Called by <see cref="Visit(StockIdDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockIdDataItemPresentation(StockIdDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowUploadPresentation. Called by <see cref="Visit(WorkflowUploadPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowUploadPresentation(WorkflowUploadPresentation carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a WebServiceCallStep. Called by <see cref="Visit(WebServiceCallStep)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWebServiceCallStep(WebServiceCallStep carbonObject)
        {
            return this.HandleStep(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConcatenatedTextValueProvider. Called by <see cref="Visit(ConcatenatedTextValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConcatenatedTextValueProvider(ConcatenatedTextValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConstantTextValueProvider. Called by <see cref="Visit(ConstantTextValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConstantTextValueProvider(ConstantTextValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItemValueProvider. Called by <see cref="Visit(DataItemValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItemValueProvider(DataItemValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a RegularExpressionDataItemValueProvider. Called by <see cref="Visit(RegularExpressionDataItemValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleRegularExpressionDataItemValueProvider(RegularExpressionDataItemValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a FormattedTextValueProvider. Called by <see cref="Visit(FormattedTextValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFormattedTextValueProvider(FormattedTextValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ReturnValue. Called by <see cref="Visit(FreeStringReturnValue)" />, <see cref="Visit(ListReturnValue)" />, <see cref="Visit(BooleanReturnValue)" />, <see cref="Visit(SelectionReturnValue)" />, <see cref="Visit(ChoiceReturnValue)" />, <see cref="Visit(GuidReturnValue)" />, <see cref="Visit(VehicleDamageReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleReturnValue(ReturnValue carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a FreeStringReturnValue. Called by <see cref="Visit(FreeStringReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleFreeStringReturnValue(FreeStringReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a ListDataItem. Called by <see cref="Visit(ListDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleListDataItem(ListDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ListReturnValue. Called by <see cref="Visit(ListReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleListReturnValue(ListReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a SelectionDataItem. Called by <see cref="Visit(SelectionDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSelectionDataItem(SelectionDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a SelectionDataItemPresentation. Called by <see cref="Visit(SelectionDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSelectionDataItemPresentation(SelectionDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ListDataItemPresentation. Called by <see cref="Visit(ListDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleListDataItemPresentation(ListDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a BooleanReturnValue. Called by <see cref="Visit(BooleanReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBooleanReturnValue(BooleanReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a WebServiceCallStepPresentation. Called by <see cref="Visit(WebServiceCallStepPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWebServiceCallStepPresentation(WebServiceCallStepPresentation carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a InputParameter. Called by <see cref="Visit(InputParameter)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleInputParameter(InputParameter carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a DetailTextPresentation. Called by <see cref="Visit(DetailTextPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDetailTextPresentation(DetailTextPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalHasSpecificFreeStringValueValidation. Called by <see cref="Visit(GlobalHasSpecificFreeStringValueValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificFreeStringValueValidation(GlobalHasSpecificFreeStringValueValidation carbonObject)
        {
            return this.HandleGlobalStringValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalBooleanValidation. Called by <see cref="Visit(GlobalBooleanValidation)" />, <see cref="Visit(GlobalHasSpecificBooleanValueValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalBooleanValidation(GlobalBooleanValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalHasSpecificBooleanValueValidation. Called by <see cref="Visit(GlobalHasSpecificBooleanValueValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificBooleanValueValidation(GlobalHasSpecificBooleanValueValidation carbonObject)
        {
            return this.HandleGlobalBooleanValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalChoiceValidation. Called by <see cref="Visit(GlobalChoiceValidation)" />, <see cref="Visit(GlobalHasSpecificChoiceValueValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalChoiceValidation(GlobalChoiceValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalHasSpecificChoiceValueValidation. Called by <see cref="Visit(GlobalHasSpecificChoiceValueValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalHasSpecificChoiceValueValidation(GlobalHasSpecificChoiceValueValidation carbonObject)
        {
            return this.HandleGlobalChoiceValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalXorRequiredValidation. Called by <see cref="Visit(GlobalXorRequiredValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalXorRequiredValidation(GlobalXorRequiredValidation carbonObject)
        {
            return this.HandleGlobalGenericValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItemHasValueProvider. Called by <see cref="Visit(DataItemHasValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItemHasValueProvider(DataItemHasValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItemHasValuePresentation. Called by <see cref="Visit(DataItemHasValuePresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItemHasValuePresentation(DataItemHasValuePresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a BooleanValidation. Called by <see cref="Visit(BooleanValidation)" />, <see cref="Visit(BooleanDataItemReferenceGlobalBooleanValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBooleanValidation(BooleanValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a BooleanDataItemReferenceGlobalBooleanValidation. Called by <see cref="Visit(BooleanDataItemReferenceGlobalBooleanValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBooleanDataItemReferenceGlobalBooleanValidation(BooleanDataItemReferenceGlobalBooleanValidation carbonObject)
        {
            return this.HandleBooleanValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceValidation. Called by <see cref="Visit(ChoiceValidation)" />, <see cref="Visit(ChoiceDataItemReferenceGlobalChoiceValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceValidation(ChoiceValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceDataItemReferenceGlobalChoiceValidation. Called by <see cref="Visit(ChoiceDataItemReferenceGlobalChoiceValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceDataItemReferenceGlobalChoiceValidation(ChoiceDataItemReferenceGlobalChoiceValidation carbonObject)
        {
            return this.HandleChoiceValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceHasSpecificValueCondition. Called by <see cref="Visit(ChoiceHasSpecificValueCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceHasSpecificValueCondition(ChoiceHasSpecificValueCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a ValueProvider. Called by <see cref="Visit(ConcatenatedTextValueProvider)" />, <see cref="Visit(ConstantTextValueProvider)" />, <see cref="Visit(DataItemValueProvider)" />, <see cref="Visit(RegularExpressionDataItemValueProvider)" />, <see cref="Visit(FormattedTextValueProvider)" />, <see cref="Visit(DataItemHasValueProvider)" />, <see cref="Visit(ClaimValueProvider)" />, <see cref="Visit(ConditionalValueProvider)" />, <see cref="Visit(NamedValueProvider)" />, <see cref="Visit(SodiumWorkflowRequestValueProvider)" />, <see cref="Visit(WorkflowInitiationParameterValueProvider)" />, <see cref="Visit(ConstantIntegerValueProvider)" />, <see cref="Visit(ConstantByteValueProvider)" />, <see cref="Visit(ConstantDoubleValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleValueProvider(ValueProvider carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a ClaimValueProvider. Called by <see cref="Visit(ClaimValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleClaimValueProvider(ClaimValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConditionalValueProvider. Called by <see cref="Visit(ConditionalValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConditionalValueProvider(ConditionalValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConditionalTrueValueProviderReference. Called by <see cref="Visit(ConditionalTrueValueProviderReference)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConditionalTrueValueProviderReference(ConditionalTrueValueProviderReference carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConditionalFalseValueProviderReference. Called by <see cref="Visit(ConditionalFalseValueProviderReference)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConditionalFalseValueProviderReference(ConditionalFalseValueProviderReference carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a SodiumWorkflowRequestValueProvider. Called by <see cref="Visit(SodiumWorkflowRequestValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSodiumWorkflowRequestValueProvider(SodiumWorkflowRequestValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a NamedValueProvider. Called by <see cref="Visit(NamedValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleNamedValueProvider(NamedValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a SodiumDataViewItemName. Called by <see cref="Visit(SodiumDataViewItemName)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSodiumDataViewItemName(SodiumDataViewItemName carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItemValuePresentation. Called by <see cref="Visit(DataItemValuePresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItemValuePresentation(DataItemValuePresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowPresentation. Called by <see cref="Visit(WorkflowPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowPresentation(WorkflowPresentation carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a SelectionReturnValue. Called by <see cref="Visit(SelectionReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSelectionReturnValue(SelectionReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a ChoiceReturnValue. Called by <see cref="Visit(ChoiceReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleChoiceReturnValue(ChoiceReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a CacheInstruction. Called by <see cref="Visit(CacheInstruction)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleCacheInstruction(CacheInstruction carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowInitiationParameter. Called by <see cref="Visit(WorkflowInitiationParameter)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowInitiationParameter(WorkflowInitiationParameter carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowOutputParameter. Called by <see cref="Visit(WorkflowOutputParameter)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowOutputParameter(WorkflowOutputParameter carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a WorkflowInitiationParameterValueProvider. Called by <see cref="Visit(WorkflowInitiationParameterValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleWorkflowInitiationParameterValueProvider(WorkflowInitiationParameterValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a GuidDataItem. Called by <see cref="Visit(GuidDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGuidDataItem(GuidDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a GuidReturnValue. Called by <see cref="Visit(GuidReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGuidReturnValue(GuidReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConstantIntegerValueProvider. Called by <see cref="Visit(ConstantIntegerValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConstantIntegerValueProvider(ConstantIntegerValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConstantByteValueProvider. Called by <see cref="Visit(ConstantByteValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConstantByteValueProvider(ConstantByteValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ConstantDoubleValueProvider. Called by <see cref="Visit(ConstantDoubleValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleConstantDoubleValueProvider(ConstantDoubleValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a ValidationPrerequisite. Called by <see cref="Visit(ValidationPrerequisite)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleValidationPrerequisite(ValidationPrerequisite carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalStockIdValidation. Called by <see cref="Visit(GlobalStockIdValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalStockIdValidation(GlobalStockIdValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalStockIdTenantValidation. Called by <see cref="Visit(GlobalStockIdTenantValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalStockIdTenantValidation(GlobalStockIdTenantValidation carbonObject)
        {
            return this.HandleGlobalStockIdValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockIdValidation. Called by <see cref="Visit(StockIdValidation)" />, <see cref="Visit(StockIdDataItemReferenceGlobalStockIdValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockIdValidation(StockIdValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockIdDataItemReferenceGlobalStockIdValidation. Called by <see cref="Visit(StockIdDataItemReferenceGlobalStockIdValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockIdDataItemReferenceGlobalStockIdValidation(StockIdDataItemReferenceGlobalStockIdValidation carbonObject)
        {
            return this.HandleStockIdValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a DataItemHasSpecificValueCondition. Called by <see cref="Visit(DataItemHasSpecificValueCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDataItemHasSpecificValueCondition(DataItemHasSpecificValueCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleDamageDataItem. Called by <see cref="Visit(VehicleDamageDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleDamageDataItem(VehicleDamageDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleDamageDataItemPresentation. Called by <see cref="Visit(VehicleDamageDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleDamageDataItemPresentation(VehicleDamageDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleDamageReturnValue. Called by <see cref="Visit(VehicleDamageReturnValue)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleDamageReturnValue(VehicleDamageReturnValue carbonObject)
        {
            return this.HandleReturnValue(carbonObject);
        }
        
        /// <summary>Function called when visiting a ImageDataItemSignaturePresentation. Called by <see cref="Visit(ImageDataItemSignaturePresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleImageDataItemSignaturePresentation(ImageDataItemSignaturePresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a TernaryDataItem. Called by <see cref="Visit(TernaryDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleTernaryDataItem(TernaryDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a TernaryDataItemPresentation. Called by <see cref="Visit(TernaryDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleTernaryDataItemPresentation(TernaryDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a IconPresentation. Called by <see cref="Visit(IconPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleIconPresentation(IconPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleIdentificationDataItem. Called by <see cref="Visit(VehicleIdentificationDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItem(VehicleIdentificationDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalVehicleIdentificationValidation. Called by <see cref="Visit(GlobalVehicleIdentificationValidation)" />, <see cref="Visit(GlobalVehicleIdentificationCompleteValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalVehicleIdentificationValidation(GlobalVehicleIdentificationValidation carbonObject)
        {
            return this.HandleGlobalValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a GlobalVehicleIdentificationCompleteValidation. Called by <see cref="Visit(GlobalVehicleIdentificationCompleteValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleGlobalVehicleIdentificationCompleteValidation(GlobalVehicleIdentificationCompleteValidation carbonObject)
        {
            return this.HandleGlobalVehicleIdentificationValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleIdentificationDataItemPresentation. Called by <see cref="Visit(VehicleIdentificationDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItemPresentation(VehicleIdentificationDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleIdentificationValueProvider. Called by <see cref="Visit(VehicleIdentificationValueProvider)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationValueProvider(VehicleIdentificationValueProvider carbonObject)
        {
            return this.HandleValueProvider(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleIdentificationValidation. Called by <see cref="Visit(VehicleIdentificationValidation)" />, <see cref="Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationValidation(VehicleIdentificationValidation carbonObject)
        {
            return this.HandleCarbonObject(carbonObject);
        }
        
        /// <summary>Function called when visiting a VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation. Called by <see cref="Visit(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleVehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation(VehicleIdentificationDataItemReferencesGlobalVehicleIdentificationValidation carbonObject)
        {
            return this.HandleVehicleIdentificationValidation(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockTakeDataItem. Called by <see cref="Visit(StockTakeDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockTakeDataItem(StockTakeDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a StockTakeDataItemPresentation. Called by <see cref="Visit(StockTakeDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleStockTakeDataItemPresentation(StockTakeDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a ComparisonCondition. Called by <see cref="Visit(ComparisonCondition)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleComparisonCondition(ComparisonCondition carbonObject)
        {
            return this.HandleCondition(carbonObject);
        }
        
        /// <summary>Function called when visiting a DateTimeDataItem. Called by <see cref="Visit(DateTimeDataItem)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDateTimeDataItem(DateTimeDataItem carbonObject)
        {
            return this.HandleDataItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a DateTimeDataItemPresentation. Called by <see cref="Visit(DateTimeDataItemPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleDateTimeDataItemPresentation(DateTimeDataItemPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a SeparatorPresentation. Called by <see cref="Visit(SeparatorPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleSeparatorPresentation(SeparatorPresentation carbonObject)
        {
            return this.HandlePresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a BarcodeDisplayPresentation. Called by <see cref="Visit(BarcodeDisplayPresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBarcodeDisplayPresentation(BarcodeDisplayPresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a BarcodeCapturePresentation. Called by <see cref="Visit(BarcodeCapturePresentation)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleBarcodeCapturePresentation(BarcodeCapturePresentation carbonObject)
        {
            return this.HandleCaptionedPresentationItem(carbonObject);
        }
        
        /// <summary>Function called when visiting a RegexAssignment. Called by <see cref="Visit(RegexAssignment)" />.</summary>
        /// <param name="carbonObject">The object to visit.</param>
        protected virtual IEnumerable<T> HandleRegexAssignment(RegexAssignment carbonObject)
        {
            return this.HandleNamedCarbonObject(carbonObject);
        }
    }
}
