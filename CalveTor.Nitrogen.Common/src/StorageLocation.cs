/*
 * Storage areas with fixed values 0 to 5. IFilePlatformService defaults to ApplicationData.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum StorageLocation
	{
		Absolute = 0,

		UserContent = 1,

		ApplicationData = 2,

		ApplicationCache = 3,

		Temporary = 4,

		PictureData = 5
	}
}
