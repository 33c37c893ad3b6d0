/*
 * Kinds of item an upload carries; NotSet is the zero default.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable
{
	public enum CarbonUploadItemType
	{
		NotSet = 0,
		Data = 1,
		Image = 2,
		Signature = 3
	}
}
