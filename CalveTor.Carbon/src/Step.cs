namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class Step : NamedCarbonObject, IVisitable
	{
        
        public Boolean AllowBackNavigation { get; set; }
    }
}
