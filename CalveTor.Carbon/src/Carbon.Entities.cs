namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Workflow.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class Workflow : NamedCarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets IsLocationRequired.
        /// </summary>
        public bool IsLocationRequired { get; set; }
    
        /// <summary>
        /// Gets or sets DocumentType.
        /// </summary>
        public string DocumentType { get; set; }
    
        /// <summary>
        /// Gets or sets Company.
        /// </summary>
        public string Company { get; set; }
    
        /// <summary>
        /// Gets or sets LocationAccuracyRequiredMeters.
        /// </summary>
        public int LocationAccuracyRequiredMeters { get; set; }
    
        /// <summary>
        /// Gets or sets FirstStep.
        /// </summary>
        public CalveTor.Carbon.Step FirstStep { get; set; }
    
        /// <summary>
        /// Gets or sets WorkflowInitiationParameters.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.WorkflowInitiationParameter> WorkflowInitiationParameters { get; set; }
    
        /// <summary>
        /// Gets or sets WorkflowOutputParameters.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.WorkflowOutputParameter> WorkflowOutputParameters { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// DecisionStep.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class DecisionStep : Step, IVisitable
    { 
        /// <summary>
        /// Gets or sets NegateAnswer.
        /// </summary>
        public bool NegateAnswer { get; set; }
    
        /// <summary>
        /// Gets or sets GroupsOperation.
        /// </summary>
        public CalveTor.Carbon.BinaryBooleanOperation GroupsOperation { get; set; }
    
        /// <summary>
        /// Gets or sets TrueStep.
        /// </summary>
        public CalveTor.Carbon.Step TrueStep { get; set; }
    
        /// <summary>
        /// Gets or sets FalseStep.
        /// </summary>
        public CalveTor.Carbon.Step FalseStep { get; set; }
    
        /// <summary>
        /// Gets or sets ConditionGroups.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.ConditionGroup> ConditionGroups { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// Presentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class Presentation : NamedCarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets Targets.
        /// </summary>
        public CalveTor.Carbon.PresentationTargets Targets { get; set; }
    
        /// <summary>
        /// Gets or sets UseCustomCamera.
        /// </summary>
        public bool UseCustomCamera { get; set; }
    
        /// <summary>
        /// Gets or sets StepPresentations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.StepPresentation> StepPresentations { get; set; }
    
        /// <summary>
        /// Gets or sets WorkflowUploadPresentations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.WorkflowUploadPresentation> WorkflowUploadPresentations { get; set; }
    
        /// <summary>
        /// Gets or sets WebServiceCallStepPresentations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.WebServiceCallStepPresentation> WebServiceCallStepPresentations { get; set; }
    
        /// <summary>
        /// Gets or sets WorkflowPresentations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.WorkflowPresentation> WorkflowPresentations { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// StepPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class StepPresentation : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets Caption.
        /// </summary>
        public string Caption { get; set; }
    
        /// <summary>
        /// Gets or sets PresentationItems.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.PresentationItem> PresentationItems { get; set; }
    
        /// <summary>
        /// Gets or sets DataCaptureStep.
        /// </summary>
        public CalveTor.Carbon.DataCaptureStep DataCaptureStep { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// PresentationItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class PresentationItem : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets DisplayArea.
        /// </summary>
        public CalveTor.Carbon.PageArea DisplayArea { get; set; }
    
        /// <summary>
        /// Gets or sets UseMaterial.
        /// </summary>
        public bool UseMaterial { get; set; }
    }
    
    /// <summary>
    /// FreeStringDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class FreeStringDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets ExpectedInputType.
        /// </summary>
        public CalveTor.Carbon.InputType ExpectedInputType { get; set; }
    
        /// <summary>
        /// Gets or sets Multiline.
        /// </summary>
        public bool Multiline { get; set; }
    
        /// <summary>
        /// Gets or sets AllowScan.
        /// </summary>
        public bool AllowScan { get; set; }
    
        /// <summary>
        /// Gets or sets AutomaticCapitalisation.
        /// </summary>
        public CalveTor.Carbon.FreeStringCapitalizationType AutomaticCapitalisation { get; set; }
    
        /// <summary>
        /// Gets or sets AllowManualEntry.
        /// </summary>
        public bool AllowManualEntry { get; set; }
    
        /// <summary>
        /// Gets or sets ShowValue.
        /// </summary>
        public bool ShowValue { get; set; }
    
        /// <summary>
        /// Gets or sets FreeStringDataItem.
        /// </summary>
        public CalveTor.Carbon.FreeStringDataItem FreeStringDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// ImageDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ImageDataItemPresentation : CaptionedPresentationItem, IVisitable
    {
        /// <summary>
        /// Gets or sets Orientation.
        /// </summary>
        public CalveTor.Carbon.OrientationType Orientation { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether IconButton.
        /// </summary>
        public bool IconButton { get; set; }
    
        /// <summary>
        /// Gets or sets ImageDataItem.
        /// </summary>
        public CalveTor.Carbon.ImageDataItem ImageDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// CaptionText.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class CaptionText : PresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// FreeStringValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class FreeStringValidation : CarbonObject, IVisitable
    { 
    
    }
    
    /// <summary>
    /// FreeStringDataItemReferenceGlobalStringValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class FreeStringDataItemReferenceGlobalStringValidation : FreeStringValidation, IVisitable
    { 
        /// <summary>
        /// Gets or sets GlobalStringValidation.
        /// </summary>
        public CalveTor.Carbon.GlobalStringValidation GlobalStringValidation { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// ConditionGroup.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ConditionGroup : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets NegateAnswer.
        /// </summary>
        public bool NegateAnswer { get; set; }
    
        /// <summary>
        /// Gets or sets Operation.
        /// </summary>
        public CalveTor.Carbon.BinaryBooleanOperation Operation { get; set; }
    
        /// <summary>
        /// Gets or sets Conditions.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.Condition> Conditions { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// Condition.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class Condition : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets NegateAnswer.
        /// </summary>
        public bool NegateAnswer { get; set; }
    
    }
    
    /// <summary>
    /// IsActiveWorkflowCondition.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class IsActiveWorkflowCondition : Condition, IVisitable
    { 
        /// <summary>
        /// Gets or sets Workflow.
        /// </summary>
        public CalveTor.Carbon.Workflow Workflow { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// HasValueCondition.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class HasValueCondition : Condition, IVisitable
    { 
        /// <summary>
        /// Gets or sets DataItem.
        /// </summary>
        public CalveTor.Carbon.DataItem DataItem { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// CarbonObject.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class CarbonObject : IVisitable
    {

        /// <summary>
        /// Gets or sets the domain instance id.
        /// </summary>
        public Guid DomainInstanceId { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        public abstract void Accept(ICarbonVisitor visitor);

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        public abstract T Accept<T>(ICarbonVisitor<T> visitor);
    }
    
    /// <summary>
    /// GlobalGenericValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class GlobalGenericValidation : GlobalValidation, IVisitable
    { 
    
    }
    
    /// <summary>
    /// GlobalRequiredValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class GlobalRequiredValidation : GlobalGenericValidation, IVisitable
    {
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// GenericValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class GenericValidation : CarbonObject, IVisitable
    { 
    
    }
    
    /// <summary>
    /// GenericValidationReferenceGlobalGenericValidation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class GenericValidationReferenceGlobalGenericValidation : GenericValidation, IVisitable
    { 
        /// <summary>
        /// Gets or sets GlobalGenericValidation.
        /// </summary>
        public GlobalGenericValidation GlobalGenericValidation { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// NamedCarbonObject.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class NamedCarbonObject : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public string Name { get; set; }
    
    }
    
    /// <summary>
    /// BooleanDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class BooleanDataItem : DataItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets BooleanValidations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.BooleanValidation> BooleanValidations { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// BooleanDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class BooleanDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets PresentationType.
        /// </summary>
        public BooleanPresentationType PresentationType { get; set; }
    
        /// <summary>
        /// Gets or sets TrueButtonText.
        /// </summary>
        public string TrueButtonText { get; set; }
    
        /// <summary>
        /// Gets or sets FalseButtonText.
        /// </summary>
        public string FalseButtonText { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether HidePrompts.
        /// </summary>
        public bool HidePrompts { get; set; }
    
        /// <summary>
        /// Gets or sets BooleanDataItem.
        /// </summary>
        public CalveTor.Carbon.BooleanDataItem BooleanDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// VehicleLicenseDiskDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class VehicleLicenseDiskDataItem : DataItem, IVisitable
    {
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// VehicleLicenseDiskDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class VehicleLicenseDiskDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets a value indicating whether ShowLicenseNumber.
        /// </summary>
        public bool ShowLicenseNumber { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowMakeAndModel.
        /// </summary>
        public bool ShowMakeAndModel { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowDescription.
        /// </summary>
        public bool ShowDescription { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowColor.
        /// </summary>
        public bool ShowColor { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowVin.
        /// </summary>
        public bool ShowVin { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowEngineNumber.
        /// </summary>
        public bool ShowEngineNumber { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether ShowExpiryDate.
        /// </summary>
        public bool ShowExpiryDate { get; set; }
    
        /// <summary>
        /// Gets or sets VehicleLicenseDiskDataItem.
        /// </summary>
        public CalveTor.Carbon.VehicleLicenseDiskDataItem VehicleLicenseDiskDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// ChoiceDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ChoiceDataItem : DataItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets Choices.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.Choice> Choices { get; set; }

        /// <summary>
        /// Gets or sets ChoiceValidations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.ChoiceValidation> ChoiceValidations { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// ChoiceDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ChoiceDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets a value indicating whether AutoComplete.
        /// </summary>
        public bool AutoComplete { get; set; }
    
        /// <summary>
        /// Gets or sets PresentationType.
        /// </summary>
        public ChoicePresentationType PresentationType { get; set; }
    
        /// <summary>
        /// Gets or sets ChoiceDataItem.
        /// </summary>
        public CalveTor.Carbon.ChoiceDataItem ChoiceDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// Choice.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class Choice : CarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets Key.
        /// </summary>
        public Guid Key { get; set; }
    
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// IsSetCondition.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class IsSetCondition : Condition, IVisitable
    { 
        /// <summary>
        /// Gets or sets BooleanDataItem.
        /// </summary>
        public CalveTor.Carbon.BooleanDataItem BooleanDataItem { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// CaptionedPresentationItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class CaptionedPresentationItem : PresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets Caption.
        /// </summary>
        public string Caption { get; set; }
    
        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        public string Description { get; set; }
    
    }
    
    /// <summary>
    /// StockIdDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class StockIdDataItem : DataItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets StockIdValidations.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.StockIdValidation> StockIdValidations { get; set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
    
    /// <summary>
    /// StockIdDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class StockIdDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets StockIdDataItem.
        /// </summary>
        public CalveTor.Carbon.StockIdDataItem StockIdDataItem { get; set; }
    	
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// WorkflowUploadPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class WorkflowUploadPresentation : NamedCarbonObject, IVisitable
    { 
        
        /// <summary>
        /// Gets or sets Workflow.
        /// </summary>
        public CalveTor.Carbon.Workflow Workflow { get; set; }
    
        /// <summary>
        /// Gets or sets DisplayTextValueProvider.
        /// </summary>
        public CalveTor.Carbon.ValueProvider DisplayTextValueProvider { get; set; }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            visitor.Visit(this);
        }
    
        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        /// <typeparam name="T">Type of return.</typeparam>
        /// <returns>Other.</returns>
        /// <exception cref="ArgumentNullException">When <paramref name="visitor"/> is null.</exception>
        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
    
            return visitor.Visit(this);
        }
    }
}
