namespace CalveTor.Carbon
{
    using System.CodeDom.Compiler;
    
    
    [GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class GlobalStringValidation : GlobalValidation, IVisitable
	{
    }
}
