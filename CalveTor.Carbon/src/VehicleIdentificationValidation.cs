using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class VehicleIdentificationValidation : CarbonObject, IVisitable
	{
		protected VehicleIdentificationValidation() : base()
		{
		}
	}
}
