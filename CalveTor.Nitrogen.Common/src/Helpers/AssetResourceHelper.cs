using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Helpers
{
    /// <summary>
    /// Images that the application ships, by file name.
    /// </summary>
    public static class AssetResourceHelper
    {
        public static string GetImagePath(string fileName)
        {
            return fileName;
        }

        public static ImageSource GetImageSource(string fileName)
        {
            return ImageSource.FromFile(GetImagePath(fileName));
        }
    }
}
