/*
 * Platform name strings. ApplicationInformation.DeviceType returns the iOS or Android one.
 */
namespace CalveTor.Nitrogen.Common
{
	public static class DeviceTypes
	{
		public const string WinPhone = "WinPhone";

		public const string Droid = "Android";

		public const string iOS = "iOS";
	}
}
