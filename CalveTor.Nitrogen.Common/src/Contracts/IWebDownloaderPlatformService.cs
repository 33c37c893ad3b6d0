using System;
using System.Linq;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.Common.Contracts
{
    /// <summary>
    /// Platform-specific download, implemented per platform.
    /// </summary>
    public interface IWebDownloaderPlatformService
    {
        /// <summary>
        /// Fetches the text payload from the specified.
        /// </summary>
        Task<string> GetBlobText(Uri blobUri);
    }
}
