/*
 * Fetches the text at a blob's address through one HttpClient shared by every instance. It returns
 * the GetStringAsync task unawaited, so failures surface to whoever awaits it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common.Contracts;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// Reads a blob's text from its address.
    /// </summary>
    public class WebDownloaderPlatformService : IWebDownloader
    {
        private static readonly HttpClient Http = new HttpClient();

        public Task<string> GetBlobText(Uri blobUri)
        {
            return Http.GetStringAsync(blobUri);
        }
    }
}
