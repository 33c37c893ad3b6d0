namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/// <summary>
	/// Occurs when carbon clicked the close section button in the vehicle damage page.
	/// </summary>
	public class VehicelDamageCloseSectionCommand
	{
	}
}
