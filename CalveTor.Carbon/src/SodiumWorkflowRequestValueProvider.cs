namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public class SodiumWorkflowRequestValueProvider : ValueProvider, IVisitable
    {
        public System.Guid SodiumDomainId { get; set; }
        
        public string WorkflowInitiationName { get; set; }
        
        public string DataViewReferencerName { get; set; }
        
        public IEnumerable<NamedValueProvider> DataItemValueProviders { get; set; }
        
        public IEnumerable<SodiumDataViewItemName> DataViewItemNames { get; set; }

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
