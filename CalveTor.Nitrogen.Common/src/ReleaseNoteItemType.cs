/*
 * Release note item categories: new feature, bug fix, improvement, other.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum ReleaseNoteItemType
	{
		NewFeature,
		BugFix,
		Improvement,
		Other
	}
}
