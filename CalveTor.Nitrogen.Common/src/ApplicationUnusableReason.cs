/*
 * Reasons the app can be unusable: failed version lookup, or required update.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum ApplicationUnusableReason
	{
		UnableToGetCurrentVersionFromServer,
		UpdateRequired
	}
}
