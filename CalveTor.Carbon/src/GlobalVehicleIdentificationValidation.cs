using System.CodeDom.Compiler;
namespace CalveTor.Carbon
{
	[GeneratedCode("Carbon", "1.0.0.0")]
	public abstract class GlobalVehicleIdentificationValidation : GlobalValidation, IVisitable
	{
		protected GlobalVehicleIdentificationValidation() : base()
		{
		}
	}
}
