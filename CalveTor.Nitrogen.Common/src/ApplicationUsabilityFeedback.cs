/*
 * Stages reported while checking usability: retrieving the version, version retrieved.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum ApplicationUsabilityFeedback
	{
		RetrievingVersion,
		VersionRetrieved
	}
}
