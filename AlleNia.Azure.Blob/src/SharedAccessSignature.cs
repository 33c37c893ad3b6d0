/*
 * Wraps one shared-access-signature URL to upload, download, delete and list blobs over plain HTTP
 * through one HttpClient. Object names are spliced into the URL by GetFullUrl, and response bodies
 * go to ProcessError, which throws AzureException when the body is an XML Error document. String
 * and byte-array uploads funnel into the Stream overloads. The three download methods share
 * PrepareGetObjectAsync and differ only in how they read the content. Listing pages through
 * container list results with FileNamesAsyncEnumerator, which follows marker-based links page by
 * page.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;

namespace AlleNia.Azure.Blob
{
    public class SharedAccessSignature
    {
        /// <summary>
        /// Listing appends "&amp;restype=..." directly to this value, which only forms a valid
        /// query when the URL already contains '?'.
        /// </summary>
        private string url;
        /// <summary>
        /// One client per instance, reused by every request this class sends.
        /// </summary>
        private HttpClient client = new HttpClient();
        
        public SharedAccessSignature(string url)
        {
            this.url = url;
        }

        public string GetFullUrl(string objectName)
        {
            if (String.IsNullOrEmpty(objectName) || url.Contains("/" + objectName + "?")) return url;

            return url.Replace("?", "/" + objectName + "?");
        }

        /// <summary>
        /// Encodes the text as UTF-8 and goes through the byte-array overload, which wraps the
        /// bytes in a MemoryStream for the Stream overload.
        /// </summary>
        public async Task PutObjectAsync(string data, string contentType = "binary/octet-stream", CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            await PutObjectAsync(System.Text.Encoding.UTF8.GetBytes(data), contentType, cancellationToken);
        }

        /// <summary>
        /// Same UTF-8 path as the unnamed overload, but ends in the named Stream overload.
        /// </summary>
        public async Task PutObjectWithNameAsync(string objectName, string data, string contentType = "binary/octet-stream", CancellationToken cancellationToken = default(CancellationToken))
        {
            await PutObjectWithNameAsync(objectName, System.Text.Encoding.UTF8.GetBytes(data), contentType, cancellationToken);
        }

        public async Task PutObjectAsync(byte[] data, string contentType = "binary/octet-stream", CancellationToken cancellationToken = default(CancellationToken))
        {
            await PutObjectAsync(new MemoryStream(data), contentType, cancellationToken);
        }

        public async Task PutObjectWithNameAsync(string objectName, byte[] data, string contentType = "binary/octet-stream", CancellationToken cancellationToken = default(CancellationToken))
        {
            await PutObjectWithNameAsync(objectName, new MemoryStream(data), contentType, cancellationToken);
        }

        /// <summary>
        /// Targets url itself with no object name, so the stored URL must already address the blob.
        /// </summary>
        public async Task PutObjectAsync(Stream stream, string contentType = "binary/octet-stream", CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, url);
            request.Content = new StreamContent(stream);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            // Put Blob needs the blob type header; BlockBlob stores the whole body as the blob's
            // content.
            request.Headers.Add("x-ms-blob-type", "BlockBlob");

            // The status code is not checked here; failure is detected only when ProcessError
            // finds an Error document in the body, and an empty body passes.
            var result = await this.client.SendAsync(request, cancellationToken);
            string content = await result.Content.ReadAsStringAsync();
            ProcessError(content);
        }

        public async Task PutObjectWithNameAsync(string objectName, Stream stream, string contentType = "binary/octet-stream", CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unlike the unnamed overload, the target comes from GetFullUrl, so a non-empty name
            // is inserted before the query.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, GetFullUrl(objectName));
            request.Content = new StreamContent(stream);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            request.Headers.Add("x-ms-blob-type", "BlockBlob");

            var result = await this.client.SendAsync(request, cancellationToken);
            string content = await result.Content.ReadAsStringAsync();
            ProcessError(content);
        }

        public async Task DeleteObjectAsync(string objectName = "")
        {
            // With the default empty name, GetFullUrl leaves url as is and the request deletes
            // whatever the stored URL points at.
            var request = new HttpRequestMessage(HttpMethod.Delete, GetFullUrl(objectName));
            var response = await this.client.SendAsync(request);

            string content = await response.Content.ReadAsStringAsync();

            ProcessError(content);
        }

        public async Task<Stream> GetObjectAsStreamAsync(string objectName = "", CancellationToken cancellationToken = default(CancellationToken))
        {
            // PrepareGetObjectAsync has already thrown for any status other than 200 or 206, so
            // the content read here is the blob body.
            var content = await PrepareGetObjectAsync(objectName, cancellationToken);

            return await content.ReadAsStreamAsync();
        }

        public async Task<byte[]> GetObjectAsByteArrayAsync(string objectName = "", CancellationToken cancellationToken = default(CancellationToken))
        {
            var content = await PrepareGetObjectAsync(objectName, cancellationToken);

            return await content.ReadAsByteArrayAsync();
        }

        public async Task<string> GetObjectAsStringAsync(string objectName = "", CancellationToken cancellationToken = default(CancellationToken))
        {
            var content = await PrepareGetObjectAsync(objectName, cancellationToken);

            return await content.ReadAsStringAsync();
        }

        /// <summary>
        /// Accepts 200 and 206 only. On any other status, ProcessError throws AzureException for an
        /// XML Error body; otherwise the plain Exception still ensures callers never receive an
        /// error body as data.
        /// </summary>
        private async Task<HttpContent> PrepareGetObjectAsync(string objectName, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, GetFullUrl(objectName));
            var response = await this.client.SendAsync(request, cancellationToken);
            
            if (response.StatusCode != System.Net.HttpStatusCode.OK && response.StatusCode != System.Net.HttpStatusCode.PartialContent)
            {
                string content = await response.Content.ReadAsStringAsync();
                ProcessError(content);
                throw new Exception();
            }

            return response.Content;
        }

        /// <summary>
        /// List all objects in the storage container
        /// </summary>
        /// <returns>List of all objects in the storage container</returns>
        public async Task<IEnumerable<string>> ListObjectsAsync()
        {
            // Drains the enumerator, so every page is fetched before the method returns.
            var contentList = new List<string>();
            var enumerator = GetFileNamesAsyncEnumerator();

            while (await enumerator.Next())
            {
                contentList.Add(enumerator.Current);
            }

            return contentList;
        }

        /// <summary>
        /// Iterator used to list all objects in the storage container
        /// </summary>
        /// <returns>Iterator to list all objects in the storage container</returns>
        private FileNamesAsyncEnumerator GetFileNamesAsyncEnumerator()
        {
            return new FileNamesAsyncEnumerator(this);
        }

        /// <summary>
        /// Iterator used to list all objects in the storage container
        /// </summary>
        public class FileNamesAsyncEnumerator : IAsyncEnumerator<string>
        {
            /// <summary>
            /// list stays null until the first Next call; index points into the current page's
            /// items.
            /// </summary>
            private int index = 0;
            private FileList list = null;
            private SharedAccessSignature drive;

            public FileNamesAsyncEnumerator(SharedAccessSignature drive)
            {
                this.drive = drive;
            }

            /// <summary>
            /// The first call fetches page one and keeps index 0. Later calls advance index and,
            /// past the end, load the page at nextLink and reset index. Example: page one holds 2
            /// names and has a nextLink. Calls return true (index 0), true (1), then index 2
            /// triggers loading page two at index 0. A freshly fetched empty page makes Next return
            /// false.
            /// </summary>
            public async Task<bool> Next()
            {
                if (this.list == null)
                {
                    this.list = await drive.GetFileListAsync(drive.url + "&restype=container&comp=list");
                    return this.list.items.Length > 0;
                }

                this.index++;

                if (this.index < this.list.items.Length){
                    return true;
                }

                if (this.list.nextLink == null){
                    return false;
                }

                this.index = 0;
                this.list = await drive.GetFileListAsync(this.list.nextLink);
                return this.list.items.Length > 0;
            }

            /// <summary>
            /// Only meaningful after Next has returned true; before the first call list is null.
            /// </summary>
            public string Current {
                get { return list.items[index]; }
            }
        }

        private async Task<FileList> GetFileListAsync(string link)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, link);
            var response = await this.client.SendAsync(request);

            string content = await response.Content.ReadAsStringAsync();
            // A non-empty body that is not XML makes XDocument.Parse throw in ProcessError.
            ProcessError(content);

            XDocument xml = XDocument.Parse(content);

            // nextLink is set from a non-empty NextMarker, so listing continues with the next page.
            var result = new FileList();
            // The link is rebuilt from the original url, with the marker escaped so its characters
            // survive the query string.
            XElement marker = xml.Descendants(XName.Get("NextMarker")).FirstOrDefault();
            if (marker != null && !String.IsNullOrEmpty(marker.Value))
            {
                result.nextLink = this.url + "&restype=container&comp=list&marker=" + Uri.EscapeDataString(marker.Value);
            }
            // Takes the Name child of each Blob element. XName.Get without a namespace matches
            // only unqualified element names.
            result.items = xml.Descendants(XName.Get("Blob")).Select(e => e.Element(XName.Get("Name")).Value).ToArray();
            return result;
        }

        /// <summary>
        /// nextLink stays null when the response had no marker, which is how Next knows the last
        /// page was reached.
        /// </summary>
        private class FileList
        {
            public string nextLink { get; set; }
            public string[] items { get; set; }
        }

        private static void ProcessError(string result)
        {
            // An empty body is treated as success, which covers PUT and DELETE responses that
            // carry no content.
            if (String.IsNullOrEmpty(result)) return;

            XDocument doc = XDocument.Parse(result);
            // Only a root element named Error counts as a failure. Any other XML document returns
            // silently.
            XElement node = doc.Element("Error");
            if (node == null) return;

            // The Code and Message child values become the exception's two arguments.
            throw new AzureException(node.Element("Code").Value, node.Element("Message").Value);
        }
    }
}
