/*
 * Reads an image file as RGBA and shrinks it by one factor on both sides to fit within maxWidth by
 * maxHeight. Each output pixel takes the source pixel it lands on, and the result is encoded as a
 * JPEG at quality 90. ResizeImage returns the bytes of the stream that GetResizeImageStream
 * builds.
 */
using System;
using System.IO;
using CalveTor.Nitrogen.Common.Contracts;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// Shrinks an image file to fit within a size, keeping its proportions, as a JPEG. An image
    /// that fits already keeps its size.
    /// </summary>
    public class ImagePlatformService : IImageService
    {
        private const int JpegQuality = 90;

        public byte[] ResizeImage(string absolutePathToImage, int maxWidth, int maxHeight)
        {
            using (var stream = GetResizeImageStream(absolutePathToImage, maxWidth, maxHeight))
            {
                return stream.ToArray();
            }
        }

        public MemoryStream GetResizeImageStream(string absolutePathToImage, int maxWidth, int maxHeight)
        {
            ImageResult image;
            using (var file = File.OpenRead(absolutePathToImage))
            {
                image = ImageResult.FromStream(file, ReadComponents.RedGreenBlueAlpha);
            }

            // The smaller of the two ratios, capped at 1 so the image never grows. For example,
            // 4000×3000 with limits 800×800 gives min(0.2, 0.267) = 0.2, so the output is 800×600.
            var scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
            var width = Math.Max(1, (int)(image.Width * scale));
            var height = Math.Max(1, (int)(image.Height * scale));

            // Each pixel of the result takes the pixel of the original that it lies over.
            var pixels = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            {
                // Dividing by the scale maps back to the source row. The Min clamps any rounding
                // that would step past the last row.
                var sourceY = Math.Min(image.Height - 1, (int)(y / scale));
                for (var x = 0; x < width; x++)
                {
                    var sourceX = Math.Min(image.Width - 1, (int)(x / scale));
                    Array.Copy(image.Data, (sourceY * image.Width + sourceX) * 4, pixels, (y * width + x) * 4, 4);
                }
            }

            var result = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, WriteComponents.RedGreenBlueAlpha, result, JpegQuality);
            // Rewound so the caller reads the JPEG from its start.
            result.Position = 0;
            return result;
        }
    }
}
