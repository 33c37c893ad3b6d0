namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// WebServiceCallStep.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class WebServiceCallStep : Step, IVisitable
    { 
        /// <summary>
        /// Gets or sets ServiceCallContext.
        /// </summary>
        public string ServiceCallContext { get; set; }
    
        /// <summary>
        /// Gets or sets NextStep.
        /// </summary>
        public CalveTor.Carbon.Step NextStep { get; set; }
    
        /// <summary>
        /// Gets or sets ReturnValues.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.ReturnValue> ReturnValues { get; set; }
    
        /// <summary>
        /// Gets or sets InputParameters.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.InputParameter> InputParameters { get; set; }
    
        /// <summary>
        /// Gets or sets FailedStep.
        /// </summary>
        public CalveTor.Carbon.Step FailedStep { get; set; }
    
        /// <summary>
        /// Gets or sets UriValueProvider.
        /// </summary>
        public CalveTor.Carbon.ValueProvider UriValueProvider { get; set; }
    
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
    /// ConcatenatedTextValueProvider.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ConcatenatedTextValueProvider : ValueProvider, IVisitable
    { 
        /// <summary>
        /// Gets or sets ValueProviders.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.ValueProvider> ValueProviders { get; set; }
    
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
    /// ConstantTextValueProvider.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ConstantTextValueProvider : ValueProvider, IVisitable
    { 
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
    /// DataItemValueProvider.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class DataItemValueProvider : ValueProvider, IVisitable
    { 
        /// <summary>
        /// Gets or sets a value indicating whether ConvertToString.
        /// </summary>
        public bool ConvertToString { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether Normalize.
        /// </summary>
        public bool Normalize { get; set; }
    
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
    /// RegularExpressionDataItemValueProvider.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class RegularExpressionDataItemValueProvider : ValueProvider, IVisitable
    { 
        /// <summary>
        /// Gets or sets RegularExpression.
        /// </summary>
        public string RegularExpression { get; set; }
    
        /// <summary>
        /// Gets or sets GroupName.
        /// </summary>
        public string GroupName { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether Normalize.
        /// </summary>
        public bool Normalize { get; set; }
    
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
    /// FormattedTextValueProvider.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class FormattedTextValueProvider : ValueProvider, IVisitable
    { 
        /// <summary>
        /// Gets or sets Format.
        /// </summary>
        public string Format { get; set; }
    
        /// <summary>
        /// Gets or sets ValueProviders.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.ValueProvider> ValueProviders { get; set; }
    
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
    /// ReturnValue.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public abstract class ReturnValue : NamedCarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets ReturnName.
        /// </summary>
        public string ReturnName { get; set; }
    
    }
    
    /// <summary>
    /// FreeStringReturnValue.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class FreeStringReturnValue : ReturnValue, IVisitable
    { 
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        public CalveTor.Carbon.FreeStringDataItem Value { get; set; }
    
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
    /// ListDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ListDataItem : DataItem, IVisitable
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
    /// ListReturnValue.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ListReturnValue : ReturnValue, IVisitable
    { 
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        public CalveTor.Carbon.ListDataItem Value { get; set; }
    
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
    /// SelectionDataItem.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class SelectionDataItem : DataItem, IVisitable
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
    /// SelectionDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class SelectionDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets a value indicating whether AutoComplete.
        /// </summary>
        public bool AutoComplete { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether AllowCustomEntry.
        /// </summary>
        public bool AllowCustomEntry { get; set; }
    
        /// <summary>
        /// Gets or sets CustomOptionText.
        /// </summary>
        public string CustomOptionText { get; set; }
    
        /// <summary>
        /// Gets or sets SelectionDataItem.
        /// </summary>
        public CalveTor.Carbon.SelectionDataItem SelectionDataItem { get; set; }
    
        /// <summary>
        /// Gets or sets SourceListDataItem.
        /// </summary>
        public CalveTor.Carbon.ListDataItem SourceListDataItem { get; set; }
    
        /// <summary>
        /// Gets or sets CustomEntryDataItem.
        /// </summary>
        public CalveTor.Carbon.FreeStringDataItem CustomEntryDataItem { get; set; }
    
        /// <summary>
        /// Gets or sets SelectedDataItem.
        /// </summary>
        public CalveTor.Carbon.DataItem SelectedDataItem { get; set; }
    	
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
    /// ListDataItemPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class ListDataItemPresentation : CaptionedPresentationItem, IVisitable
    { 
        /// <summary>
        /// Gets or sets ListDataItem.
        /// </summary>
        public CalveTor.Carbon.ListDataItem ListDataItem { get; set; }
    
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
    /// BooleanReturnValue.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class BooleanReturnValue : ReturnValue, IVisitable
    { 
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        public CalveTor.Carbon.BooleanDataItem Value { get; set; }
    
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
    /// WebServiceCallStepPresentation.
    /// </summary>
    [GeneratedCode("Carbon", "1.0.0.0")]
    public class WebServiceCallStepPresentation : NamedCarbonObject, IVisitable
    { 
        /// <summary>
        /// Gets or sets a value indicating whether AutoSubmit.
        /// </summary>
        public bool AutoSubmit { get; set; }
    
        /// <summary>
        /// Gets or sets SubmitActionText.
        /// </summary>
        public string SubmitActionText { get; set; }
    
        /// <summary>
        /// Gets or sets Caption.
        /// </summary>
        public string Caption { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether AutoAdvance.
        /// </summary>
        public bool AutoAdvance { get; set; }
    
        /// <summary>
        /// Gets or sets ActionPerformed.
        /// </summary>
        public string ActionPerformed { get; set; }
    
        /// <summary>
        /// Gets or sets WebServiceCallStep.
        /// </summary>
        public CalveTor.Carbon.WebServiceCallStep WebServiceCallStep { get; set; }
    
        /// <summary>
        /// Gets or sets PresentationItems.
        /// </summary>
        public IEnumerable<CalveTor.Carbon.PresentationItem> PresentationItems { get; set; }
    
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
