/*
 * Resizes an image at an absolute path to a maximum width and height, returning bytes or a
 * MemoryStream.
 */
using System.IO;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IImagePlatformService
	{
		byte[] ResizeImage(string absolutePathToImage, int maxWidth, int maxHeight);

		MemoryStream GetResizeImageStream(string absolutePathToImage, int maxWidth, int maxHeight);
	}
}
