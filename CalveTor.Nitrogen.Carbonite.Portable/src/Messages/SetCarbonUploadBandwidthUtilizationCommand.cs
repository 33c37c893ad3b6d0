/*
 * Command carrying a fraction as a double, stored as given without range checks.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class SetCarbonUploadBandwidthUtilizationCommand
	{
		public double FractionToUse { get; set; }
	}
}
