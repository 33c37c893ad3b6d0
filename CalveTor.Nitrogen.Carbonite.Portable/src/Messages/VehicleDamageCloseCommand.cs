namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/// <summary>
	/// Occurs when carbon clicked the close button in the vehicle damage page.
	/// It means he is done with the entire vehicle and don't want to add more sections...
	/// </summary>
	public class VehicleDamageCloseCommand
	{
	}
}
