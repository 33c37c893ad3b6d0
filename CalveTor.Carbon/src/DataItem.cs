namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class DataItem : NamedCarbonObject, IVisitable
	{
        
        public Boolean ExcludeFromWorkflowData { get; set; }
        
        public Boolean AutoAdvanceWhenSet { get; set; }
        
        public String Obsolete { get; set; }
        
        public IEnumerable<GenericValidation> GenericValidations { get; set; }
        
        public CacheInstruction CacheInstruction { get; set; }
    }
}
