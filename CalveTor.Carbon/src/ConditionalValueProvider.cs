namespace CalveTor.Carbon
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class ConditionalValueProvider : ValueProvider, IVisitable
    {
        public BooleanDataItem BooleanDataItem { get; set; }
        
        public ConditionalTrueValueProviderReference TrueValueProviderReference { get; set; }
        
        public ConditionalFalseValueProviderReference FalseValueProviderReference { get; set; }

        public override void Accept(ICarbonVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        public override T Accept<T>(ICarbonVisitor<T> visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException("visitor");
            }
            return visitor.Visit(this);
        }
    }
}
