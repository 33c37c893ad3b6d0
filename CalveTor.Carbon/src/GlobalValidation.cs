namespace CalveTor.Carbon
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class GlobalValidation : NamedCarbonObject, IVisitable
	{
        
        public String ValidationFailedMessage { get; set; }
        
        public Boolean NegateAnswer { get; set; }
        
        public IEnumerable<ValidationPrerequisite> ValidationPrerequisites { get; set; }
    }
}
