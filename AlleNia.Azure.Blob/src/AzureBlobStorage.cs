/*
 * Talks to Azure Blob storage over raw HTTP, signing each request itself. Each request method
 * builds an HttpRequestMessage for the account's blob.core.windows.net endpoint and stamps it with
 * an x-ms-date from GetAmzDate. It then formats a string-to-sign by hand and hands it to
 * SetAuthorization, which adds a SharedKey header made by HMAC-SHA256 with the Base64-decoded
 * access key. Replies pass through ProcessError, which turns an XML Error body into an
 * AzureException. Uploads are sent block by block with retries and then committed with a block
 * list, listings page through results by marker, and the shared access signature methods sign
 * locally without sending anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace AlleNia.Azure.Blob
{
    public class AzureBlobStorage
    {
        /// <summary>
        /// Storage account name, used both as the host prefix and as the first segment of every
        /// signed canonical resource.
        /// </summary>
        private readonly string account;
        /// <summary>
        /// Base64 text of the account key, decoded again each time a signature is computed.
        /// </summary>
        private readonly string accessKey;
        /// <summary>
        /// Reassigned by the four-argument constructor, which the other constructors chain to, so
        /// every request shares the instance that carries the chosen timeout and proxy.
        /// </summary>
        private HttpClient client = new HttpClient();

        /// <summary>
        /// Defaults to a 20-minute timeout and no proxy.
        /// </summary>
        public AzureBlobStorage(string account, string accessKey) : this(account, accessKey, TimeSpan.FromMinutes(20), (IWebProxy)null)
        {
        }

        public AzureBlobStorage(string account, string accessKey, TimeSpan timeout) : this(account, accessKey, timeout, (IWebProxy)null)
        {
        }

        public AzureBlobStorage(string account, string accessKey, IWebProxy proxy) : this(account, accessKey, TimeSpan.FromMinutes(20), proxy)
        {
        }

        public AzureBlobStorage(string account, string accessKey, TimeSpan timeout, IWebProxy proxy)
        {
            this.accessKey = accessKey;
            this.account = account;
            new Uri(string.Format("https://{0}.blob.core.windows.net/", account));

            // With a proxy, a dedicated handler routes all traffic through it; otherwise the
            // default handler is used.
            if (proxy != null)
            {
                var handler = new HttpClientHandler() { Proxy = proxy, UseProxy = true };
                client = new HttpClient(handler) { Timeout = timeout };
            }
            else
            {
                client = new HttpClient() { Timeout = timeout };
            }
        }

        /// <summary>
        /// Builds the plain, unsigned object address; bucket and name are inserted exactly as
        /// given, with no escaping.
        /// </summary>
        public string GetUrl(string bucket, string name)
        {
            return string.Format("https://{0}.blob.core.windows.net/{1}/{2}", account, bucket, name);
        }

        /// <summary>
        /// Reads the stream into one reused buffer, sends each read as its own block with a
        /// per-block retry loop, then commits all blocks in order through
        /// CompleteMultipartUploadAsync.
        /// </summary>
        async Task PutLargeObjectAsync(string bucket, string name, Stream stream, Acl acl = null, string contentType = "binary/octet-stream", Action<long> progress = null, CancellationToken cancellationToken = default(CancellationToken), int maxRetry = 3)
        {
            var wrapper = new { progress = progress };

            byte[] buffer;
            if (stream.CanSeek)
            {
                // Spreads a seekable stream over at most about 50,000 blocks, each at least 64
                // KiB. For example, 10,000,000,000 bytes gives (10,000,000,000 + 49,999) / 50,000
                // = 200,000 bytes per block, while 1,000,000 bytes gives 20, which is raised to
                // 65,536.
                var blockSize = Math.Max(65536, (stream.Length + 49999) / 50000);
                buffer = new byte[blockSize];
            }
            else
            {
                // Without a known length, blocks are 4 MiB.
                buffer = new byte[4 * 1024 * 1024];
            }

            // Captured so that progress callbacks are posted back to the caller's context, such as
            // a UI thread, instead of running on whichever thread resumes the await.
            var context = SynchronizationContext.Current;

            int partCount = 0;
            long position = 0;
            int bytesRead;
            int retry;

            // ReadAsync may return fewer bytes than the buffer holds; every read becomes exactly
            // one block, whatever its size.
            while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) != 0)
            {
                // Each block gets a fresh retry budget.
                retry = maxRetry;

                while (true)
                {
                    try
                    {

                        var date = GetAmzDate();
                        // The block id is partCount padded to five digits, then UTF-8 encoded,
                        // Base64 encoded and URL-escaped. Block 7 becomes "00007", then
                        // "MDAwMDc=", then "MDAwMDc%3D". CompleteMultipartUploadAsync regenerates
                        // the ids the same way, so the two must stay in step.
                        var blockRequest = new HttpRequestMessage(HttpMethod.Put, string.Format("https://{0}.blob.core.windows.net/{1}/{2}?comp=block&blockid={3}", this.account, bucket, name, Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(partCount.ToString("D5"))))));
                        blockRequest.Headers.Add("x-ms-date", date);

                        // The signed text must carry the same content type and date as the
                        // request; the empty argument adds nothing before the x-ms-date line.
                        var blockToSign = String.Format("PUT\n\n{0}\n\n{1}x-ms-date:{2}\n/{3}/{4}/{5}?comp=block",
                            contentType,
                            "",
                            date,
                            this.account,
                            bucket,
                            name);

                        // Sends only the bytesRead bytes of the shared buffer. Because SendAsync
                        // is awaited before the next ReadAsync, the buffer is not overwritten
                        // while a block is in flight.
                        blockRequest.Content = new ByteArrayContent(buffer, 0, bytesRead);
                        blockRequest.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
                        SetAuthorization(blockRequest, blockToSign);

                        var blockResponse = await client.SendAsync(blockRequest, cancellationToken);

                        // A block rejected with an XML Error body throws AzureException here,
                        // which the retry filter below catches.
                        ProcessError(await blockResponse.Content.ReadAsStringAsync());

                        // Position and block number advance only after success, so a retried block
                        // keeps the same id and progress never counts a failed attempt.
                        position += bytesRead;
                        partCount++;

                        if (progress != null)
                        {
                            // Copied so the posted callback reports this block's total, not a
                            // later value of position.
                            var capture = position;
                            if (context != null)
                                context.Post(_ => wrapper.progress(capture), null);
                            else
                                wrapper.progress(capture);
                        }
                        break;
                    }
                    catch (Exception ex) when (ex is WebException || ex is HttpRequestException || ex is AzureException)
                    {
                        // A cancelled web request surfaces as TaskCanceledException and is never
                        // retried.
                        if ((ex as WebException)?.Status == WebExceptionStatus.RequestCanceled)
                        {
                            throw new TaskCanceledException();
                        }

                        // With maxRetry 3 a block is tried at most four times before the last
                        // exception propagates.
                        if (retry == 0)
                        {
                            throw;
                        }

                        retry--;
                    }

                    // Reached only after a caught failure, since success breaks out first. It
                    // waits 50 to 249 ms, because random.Next(200) yields 0 to 199, and the wait
                    // stops early if the token is cancelled.
                    await Task.Delay(50 + random.Next(200), cancellationToken);
                }
            }

            // The commit gets its own retry budget and follows the same cancel and retry rules as
            // the blocks.
            retry = maxRetry;
            while (true)
            {
                try
                {
                    // An empty stream leaves partCount at 0, so an empty block list is committed.
                    await CompleteMultipartUploadAsync(bucket, name, partCount, cancellationToken);
                    break;
                }
                catch (Exception ex) when (ex is WebException || ex is HttpRequestException || ex is AzureException)
                {
                    if ((ex as WebException)?.Status == WebExceptionStatus.RequestCanceled)
                    {
                        throw new TaskCanceledException();
                    }

                    if (retry == 0)
                    {
                        throw;
                    }

                    retry--;
                }

                await Task.Delay(50 + random.Next(200), cancellationToken);
            }
        }

        /// <summary>
        /// Commits blocks 0 through partCount - 1 in that order by listing each regenerated id as
        /// Latest.
        /// </summary>
        async Task CompleteMultipartUploadAsync(string bucket, string name, int partCount, CancellationToken cancellationToken = default(CancellationToken))
        {
            var date = GetAmzDate();

            var listRequest = new HttpRequestMessage(HttpMethod.Put, string.Format("https://{0}.blob.core.windows.net/{1}/{2}?comp=blocklist", this.account, bucket, name));
            listRequest.Headers.Add("x-ms-date", date);
            listRequest.Headers.Add("x-ms-version", "2014-02-14");
            var xmlData = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<BlockList>");
            for (var i = 0; i < partCount; i++)
            {
                xmlData.Append("<Latest>");
                xmlData.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(i.ToString("D5"))));
                xmlData.Append("</Latest>");
            }
            xmlData.Append("</BlockList>");
            listRequest.Content = new StringContent(xmlData.ToString());

            // xmlData.Length counts characters. Ids and markup are ASCII, so this equals the UTF-8
            // byte count that StringContent sends, and the signed content type matches
            // StringContent's default text/plain; charset=utf-8 header.
            var toSign = String.Format("PUT\n\n\n{0}\n\ntext/plain; charset=utf-8\n\n\n\n\n\n\nx-ms-date:{1}\nx-ms-version:2014-02-14\n/{2}/{3}/{4}\ncomp:blocklist",
                xmlData.Length,
                date,
                this.account,
                bucket,
                name);

            SetAuthorization(listRequest, toSign);

            var listResponse = await client.SendAsync(listRequest, cancellationToken);

            ProcessError(await listResponse.Content.ReadAsStringAsync());
        }

        public async Task PutObjectAsync(string bucket, string name, string data, Acl acl = null, string contentType = "binary/octet-stream", Action<long> progress = null, CancellationToken cancellationToken = default(CancellationToken), int maxRetry = 3)
        {
            // Text is uploaded as its UTF-8 bytes.
            await PutObjectAsync(bucket, name, Encoding.UTF8.GetBytes(data), acl, contentType, progress, cancellationToken, maxRetry);
        }

        public async Task PutObjectAsync(string bucket, string name, byte[] data, Acl acl = null, string contentType = "binary/octet-stream", Action<long> progress = null, CancellationToken cancellationToken = default(CancellationToken), int maxRetry = 3)
        {
            // A MemoryStream is seekable, so the length-based block size applies.
            await PutObjectAsync(bucket, name, new MemoryStream(data), acl, contentType, progress, cancellationToken, maxRetry);
        }

        public async Task PutObjectAsync(string bucket, string name, Stream stream, Acl acl = null, string contentType = "binary/octet-stream", Action<long> progress = null, CancellationToken cancellationToken = default(CancellationToken), int maxRetry = 3)
        {
            // Every upload, however small, takes the block-and-commit path.
            await PutLargeObjectAsync(bucket, name, stream, acl, contentType, progress, cancellationToken, maxRetry);
        }

        /// <summary>
        /// Sends a signed GET and returns the unread body, so each public getter picks its own
        /// form: stream, bytes or string.
        /// </summary>
        async Task<HttpContent> PrepareGetObjectAsync(string bucket, string name, long from, long to, CancellationToken cancellationToken)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Get, string.Format("https://{0}.blob.core.windows.net/{1}/{2}", this.account, bucket, name));
            request.Headers.Add("x-ms-date", date);

            var toSign = String.Format("GET\n\n\n\nx-ms-date:{0}\n/{1}/{2}/{3}",
                date,
                this.account,
                bucket,
                name);

            SetAuthorization(request, toSign);

            // A Range is added only when to exceeds from, so 0 and 0 fetch the whole object.
            // Bounds are inclusive: from 0 and to 99 request the first 100 bytes.
            if (to > from)
            {
                request.Headers.Range = new RangeHeaderValue(from, to);
            }

            var response = await client.SendAsync(request, cancellationToken);
            // 200 is a full reply and 206 a partial one. For any other status ProcessError throws
            // AzureException when the body is an XML Error, and a plain Exception follows
            // otherwise.
            if ((int)response.StatusCode != 200 && (int)response.StatusCode != 206)
            {
                ProcessError(await response.Content.ReadAsStringAsync());
                throw new Exception();
            }

            return response.Content;
        }

        public async Task<Stream> GetObjectAsStreamAsync(string bucket, string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Zero bounds skip the Range header.
            var content = await PrepareGetObjectAsync(bucket, name, 0, 0, cancellationToken);
            return await content.ReadAsStreamAsync();
        }

        /// <summary>
        /// If to is not greater than from, the whole object is returned.
        /// </summary>
        public async Task<Stream> GetObjectAsStreamAsync(string bucket, string name, long from, long to, CancellationToken cancellationToken = default(CancellationToken))
        {
            var content = await PrepareGetObjectAsync(bucket, name, from, to, cancellationToken);
            return await content.ReadAsStreamAsync();
        }

        public async Task<byte[]> GetObjectAsByteArrayAsync(string bucket, string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var content = await PrepareGetObjectAsync(bucket, name, 0, 0, cancellationToken);
            return await content.ReadAsByteArrayAsync();
        }

        public async Task<string> GetObjectAsStringAsync(string bucket, string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var content = await PrepareGetObjectAsync(bucket, name, 0, 0, cancellationToken);
            return await content.ReadAsStringAsync();
        }

        /// <summary>
        /// Takes no cancellation token; any XML Error body in the reply throws AzureException.
        /// </summary>
        public async Task DeleteObjectAsync(string bucket, string name)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Delete, string.Format("https://{0}.blob.core.windows.net/{1}/{2}", this.account, bucket, name));
            request.Headers.Add("x-ms-date", date);

            var toSign = String.Format("DELETE\n\n\n\nx-ms-date:{0}\n/{1}/{2}/{3}",
                date,
                this.account,
                bucket,
                name);

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);
            ProcessError(await response.Content.ReadAsStringAsync());
        }

        public async Task CheckObjectAsync(string bucket, string name)
        {
            await CheckObjectAsync(bucket, name, 0, 0);
        }

        /// <summary>
        /// Uses HEAD to test that the object exists without downloading it. Status codes are mapped
        /// first because HEAD replies carry no body for ProcessError to read.
        /// </summary>
        public async Task CheckObjectAsync(string bucket, string name, long from, long to)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Head, string.Format("https://{0}.blob.core.windows.net/{1}/{2}", this.account, bucket, name));
            request.Headers.Add("x-ms-date", date);

            var toSign = String.Format("HEAD\n\n\n\nx-ms-date:{0}\n/{1}/{2}/{3}",
                date,
                this.account,
                bucket,
                name);

            SetAuthorization(request, toSign);

            if (to > from)
            {
                request.Headers.Range = new RangeHeaderValue(from, to);
            }

            var response = await client.SendAsync(request);
            // 404, 403 and 500 become AzureException with a fixed code; other statuses fall
            // through to ProcessError.
            if ((int)response.StatusCode == 404)
            {
                throw new AzureException("NoSuchObject", string.Format("Object {0} was not found.", name));
            }
            else if ((int)response.StatusCode == 403)
            {
                throw new AzureException("AccessDenied", string.Format("You don't have sufficient rights to use object {0}.", name));
            }
            else if ((int)response.StatusCode == 500)
            {
                throw new AzureException("InternalServerError", string.Format("Internal server error. Please retry."));
            }

            ProcessError(await response.Content.ReadAsStringAsync());
        }

        public async Task CreateBucketAsync(string name, BucketAcl acl = null)
        {
            var date = GetAmzDate();

            // Creates a container; restype=container is what distinguishes this from a blob PUT.
            var request = new HttpRequestMessage(HttpMethod.Put, string.Format("https://{0}.blob.core.windows.net/{1}{2}", this.account, name, "?restype=container"));
            request.Headers.Add("x-ms-date", date);
            request.Headers.Add("x-ms-version", "2014-02-14");

            string blobPublicAccess = string.Empty;
            if (acl != null)
            {
                // The ACL text goes into both the header and the signed string, so the two must
                // match exactly. With no ACL the line is left out of both.
                blobPublicAccess = "x-ms-blob-public-access:" + acl + "\n";
                request.Headers.Add("x-ms-blob-public-access", acl.ToString());
            }

            // The "0" field is the content length of this bodiless request.
            var toSign = String.Format("PUT\n\n\n0\n\n\n\n\n\n\n\n\n{0}x-ms-date:{1}\nx-ms-version:2014-02-14\n/{2}/{3}\nrestype:container",
                blobPublicAccess,
                date,
                this.account,
                name);

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);

            ProcessError(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Replaces the container's stored access policies with one policy holding the given id,
        /// time window and permissions. The policy-only GetSharedAccessSignature overloads refer to
        /// it by that id.
        /// </summary>
        public async Task SetAccessPolicyAsync(string bucketName, string policyId, DateTime start, DateTime end, Access permission)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Put, string.Format("https://{0}.blob.core.windows.net/{1}{2}", this.account, bucketName, "?restype=container&comp=acl"));
            request.Headers.Add("x-ms-date", date);
            request.Headers.Add("x-ms-version", "2014-02-14");

            // No public-access header is sent or signed, so the container stays private and its
            // blobs are reached only under the stored access policy.
            var drmReadWriteHeader = string.Empty;

            var accessPermissions = string.Empty;

            // Permission letters are appended in the fixed order r, w, d, l; for example, Read |
            // List gives "rl".
            if ((permission & Access.Read) != 0)
            {
                accessPermissions += "r";
            }
            if ((permission & Access.Write) != 0)
            {
                accessPermissions += "w";
            }
            if ((permission & Access.Delete) != 0)
            {
                accessPermissions += "d";
            }
            if ((permission & Access.List) != 0)
            {
                accessPermissions += "l";
            }

            var content = string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<SignedIdentifiers>
  <SignedIdentifier> 
    <Id>{0}</Id>
    <AccessPolicy>
      <Start>{1}</Start>
      <Expiry>{2}</Expiry>
      <Permission>{3}</Permission>
    </AccessPolicy>
  </SignedIdentifier>
</SignedIdentifiers>",
                            policyId,
                            start.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"),
                            end.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"),
                            accessPermissions
                            );

            // The signed length is content.Length in characters, and the resource lines comp:acl
            // and restype:container follow in that order.
            var toSign = String.Format("PUT\n\n\n{0}\n\ntext/plain; charset=utf-8\n\n\n\n\n\n\n{1}x-ms-date:{2}\nx-ms-version:2014-02-14\n/{3}/{4}\ncomp:acl\nrestype:container",
                content.Length,
                drmReadWriteHeader,
                date,
                this.account,
                bucketName);

            SetAuthorization(request, toSign);

            // The body is attached after signing; the signature depends only on the text, so this
            // order is harmless.
            request.Content = new StringContent(content);

            var response = await client.SendAsync(request);

            ProcessError(await response.Content.ReadAsStringAsync());
        }

        public async Task DeleteBucketAsync(string name)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Delete, string.Format("https://{0}.blob.core.windows.net/{1}{2}", this.account, name, "?restype=container"));
            request.Headers.Add("x-ms-date", date);

            // Signs against the container resource only, with no object segment.
            var toSign = String.Format("DELETE\n\n\n\nx-ms-date:{0}\n/{1}/{2}",
                date,
                this.account,
                name);

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);
            ProcessError(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Checks that the container exists with HEAD. ProcessError runs first, then 404 and 403
        /// are mapped to AzureException; other statuses return normally.
        /// </summary>
        public async Task CheckBucketAsync(string name)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Head, string.Format("https://{0}.blob.core.windows.net/{1}{2}", this.account, name, "?restype=container"));
            request.Headers.Add("x-ms-date", date);

            var toSign = String.Format("HEAD\n\n\n\nx-ms-date:{0}\n/{1}/{2}",
                date,
                this.account,
                name);

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);
            ProcessError(await response.Content.ReadAsStringAsync());

            if ((int)response.StatusCode == 404)
            {
                throw new AzureException("NoSuchBucket", string.Format("Bucket {0} was not found.", name));
            }
            else if ((int)response.StatusCode == 403)
            {
                throw new AzureException("AccessDenied", string.Format("You don't have sufficient rights to use bucket {0}.", name));
            }
        }

        /// <summary>
        /// Builds a signed object URL valid from start to end with the read, write and delete
        /// rights given; List is not carried over for a single blob.
        /// </summary>
        public string GetSharedAccessSignature(string bucketName, string objectName, DateTime start, DateTime end, Access permission)
        {
            // Invariant culture keeps the timestamp digits and separators fixed regardless of the
            // machine's locale; the same strings are signed and placed in the query.
            var startDate = start.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var endDate = end.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var sr = "b";
            var si = string.Empty;
            var sv = "2014-02-14";
            string ar = string.Empty;
            if ((permission & Access.Read) != 0)
            {
                ar += "r";
            }
            if ((permission & Access.Write) != 0)
            {
                ar += "w";
            }
            if ((permission & Access.Delete) != 0)
            {
                ar += "d";
            }

            // Fields in order: permissions, start, expiry, canonical resource, identifier and
            // version, followed by five empty fields. The query must repeat the same values or the
            // signature will not verify.
            var signIn = string.Format("{0}\n{1}\n{2}\n/{3}/{4}/{5}\n{6}\n{7}\n\n\n\n\n",
                ar,
                startDate,
                endDate,
                this.account,
                bucketName,
                objectName,
                si,
                sv);

            var algorithm = new HMACSHA256(Convert.FromBase64String(this.accessKey));
            var rawSignature = algorithm.ComputeHash(Encoding.UTF8.GetBytes(signIn));
            // The Base64 signature is URL-encoded because it can contain '+', '/' and '='.
            var sig = Convert.ToBase64String(rawSignature);
            var sas = string.Format("https://{0}.blob.core.windows.net/{1}/{2}?sv={3}&sr={4}&sig={5}&st={6}&se={7}&sp={8}",
                this.account,
                bucketName,
                objectName,
                sv,
                sr,
                WebUtility.UrlEncode(sig),
                WebUtility.UrlEncode(startDate),
                WebUtility.UrlEncode(endDate),
                ar
               );

            if (!string.IsNullOrEmpty(si))
            {
                sas += "&si=" + si;
            }

            return sas;
        }

        /// <summary>
        /// Same as the object overload but for the whole container (sr=c), and it also allows List.
        /// </summary>
        public string GetSharedAccessSignature(string bucketName, DateTime start, DateTime end, Access permission)
        {
            var startDate = start.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var endDate = end.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var sr = "c";
            var si = string.Empty;
            var sv = "2014-02-14";
            string ar = string.Empty;
            if ((permission & Access.Read) != 0)
            {
                ar += "r";
            }
            if ((permission & Access.Write) != 0)
            {
                ar += "w";
            }
            if ((permission & Access.Delete) != 0)
            {
                ar += "d";
            }
            if ((permission & Access.List) != 0)
            {
                ar += "l";
            }

            // This format has no {5} placeholder, so the blank argument is ignored and the
            // resource is /account/container.
            var signIn = string.Format("{0}\n{1}\n{2}\n/{3}/{4}\n{6}\n{7}\n\n\n\n\n",
                ar,
                startDate,
                endDate,
                this.account,
                bucketName,
                "",
                si,
                sv);

            var algorithm = new HMACSHA256(Convert.FromBase64String(this.accessKey));
            var rawSignature = algorithm.ComputeHash(Encoding.UTF8.GetBytes(signIn));
            var sig = Convert.ToBase64String(rawSignature);
            // The URL format skips {2}, so the blank argument adds no path segment.
            var sas = string.Format("https://{0}.blob.core.windows.net/{1}?sv={3}&sr={4}&sig={5}&st={6}&se={7}&sp={8}",
                this.account,
                bucketName,
                "",
                sv,
                sr,
                WebUtility.UrlEncode(sig),
                WebUtility.UrlEncode(startDate),
                WebUtility.UrlEncode(endDate),
                ar
               );

            if (!string.IsNullOrEmpty(si))
            {
                sas += "&si=" + si;
            }

            return sas;
        }

        /// <summary>
        /// Signs only the resource, policy id and version; start, expiry and permissions are left
        /// blank so that they come from the stored policy set by SetAccessPolicyAsync.
        /// </summary>
        public string GetSharedAccessSignature(string bucketName, string objectName, string policyId)
        {
            var sr = "b"; //must be blob
            var si = policyId ?? string.Empty;
            var sv = "2014-02-14"; //version
            var signIn = string.Format("{0}\n{1}\n{2}\n/{3}/{4}/{5}\n{6}\n{7}\n\n\n\n\n",
                "",
                "",
                "",
                this.account,
                bucketName,
                objectName,
                si,
                sv);

            var algorithm = new HMACSHA256(Convert.FromBase64String(this.accessKey));
            var rawSignature = algorithm.ComputeHash(Encoding.UTF8.GetBytes(signIn));
            var sig = Convert.ToBase64String(rawSignature);
            var sas = string.Format("https://{0}.blob.core.windows.net/{1}/{2}?sv={3}&sr={4}&sig={5}&si={6}",
                this.account,
                bucketName,
                objectName,
                sv,
                sr,
                WebUtility.UrlEncode(sig),
                policyId
               );
            return sas;
        }

        /// <summary>
        /// Container form of the policy-based signature; the string begins with three empty fields
        /// for permissions, start and expiry.
        /// </summary>
        public string GetSharedAccessSignature(string bucketName, string policyId)
        {
            var sr = "c"; //must be container
            var si = policyId ?? string.Empty;
            var sv = "2014-02-14"; //version
            var signIn = string.Format("\n\n\n/{0}/{1}\n{2}\n{3}\n\n\n\n\n",
                this.account,
                bucketName,
                si,
                sv);

            var algorithm = new HMACSHA256(Convert.FromBase64String(this.accessKey));
            var rawSignature = algorithm.ComputeHash(Encoding.UTF8.GetBytes(signIn));
            var sig = Convert.ToBase64String(rawSignature);
            var sas = string.Format("https://{0}.blob.core.windows.net/{1}?sv={2}&sr={3}&sig={4}&si={5}",
                this.account,
                bucketName,
                sv,
                sr,
                WebUtility.UrlEncode(sig),
                policyId
               );

            return sas;
        }

        /// <summary>
        /// Walks the enumerator to the end, so every page is fetched before the list is returned.
        /// </summary>
        public async Task<IEnumerable<string>> ListObjectsAsync(string bucket)
        {
            var list = new List<string>();

            var enumerator = GetFileNamesAsyncEnumerator(bucket);
            while (await enumerator.Next())
            {
                list.Add(enumerator.Current);
            }

            return list;
        }

        public FileNamesAsyncEnumerator GetFileNamesAsyncEnumerator(string bucket)
        {
            return new FileNamesAsyncEnumerator(this, bucket);
        }

        /// <summary>
        /// Pages through a container listing lazily. The first Next loads page one, and later calls
        /// step the index and fetch the next page by marker when the current one runs out. Current
        /// is valid only after Next has returned true.
        /// </summary>
        public class FileNamesAsyncEnumerator : IAsyncEnumerator<string>
        {
            FileList list;
            int index;
            AzureBlobStorage drive;
            string bucket;

            public FileNamesAsyncEnumerator(AzureBlobStorage drive, string bucket)
            {
                this.drive = drive;
                this.bucket = bucket;
            }

            public async Task<bool> Next()
            {
                if (list == null)
                {
                    this.list = await drive.GetFileListAsync(this.bucket);
                    // An empty first page makes Next return false straight away.
                    return list.items.Length > 0;
                }

                index++;

                if (index < list.items.Length)
                    return true;

                // No marker means the listing is complete.
                if (list.nextLink == null)
                    return false;

                // The index resets before the new page replaces the old one, so Current points at
                // the first item of the new page.
                this.index = 0;
                this.list = await drive.GetFileListAsync(this.bucket, this.list.nextLink);
                return this.list.items.Length > 0;
            }

            public string Current
            {
                get
                {
                    return list.items[index];
                }
            }
        }

        Task<FileList> GetFileListAsync(string bucket)
        {
            return GetFileListAsync(bucket, null);
        }

        /// <summary>
        /// Fetches one page of blob names. A null marker asks for the first page; otherwise the
        /// escaped marker resumes where the last page stopped.
        /// </summary>
        async Task<FileList> GetFileListAsync(string bucket, string marker)
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Get, string.Format("https://{0}.blob.core.windows.net/{1}{2}", this.account, bucket, "?restype=container&comp=list" + (marker == null ? "" : "&marker=" + Uri.EscapeDataString(marker))));
            request.Headers.Add("x-ms-date", date);

            // The signed resource ends in ?comp=list whether or not a marker is sent.
            var toSign = String.Format("GET\n\n\n\nx-ms-date:{0}\n/{1}/{2}{3}",
                date,
                this.account,
                bucket,
                "?comp=list");

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            ProcessError(result);

            XDocument doc = XDocument.Parse(result);

            var list = new FileList();

            // Takes the Name child of each Blob element, in document order.
            list.items = doc
                .Descendants(XName.Get("Blob"))
                .Select(e => e.Element(XName.Get("Name")).Value)
                .ToArray();

            var nextMarker = doc.Descendants(XName.Get("NextMarker")).Select(e => e.Value).FirstOrDefault();
            // An empty NextMarker is normalized to null, which is what FileNamesAsyncEnumerator
            // checks to stop paging.
            list.nextLink = string.IsNullOrEmpty(nextMarker) ? null : nextMarker;

            return list;
        }

        /// <summary>
        /// One page of names plus the marker for the next page, or null when there is none.
        /// </summary>
        class FileList
        {
            public string nextLink { get; set; }

            public string[] items { get; set; }
        }


        /// <summary>
        /// Returns container names from a single list reply; no marker is followed.
        /// </summary>
        public async Task<IEnumerable<string>> GetBucketsAsync()
        {
            var date = GetAmzDate();

            var request = new HttpRequestMessage(HttpMethod.Get, string.Format("https://{0}.blob.core.windows.net/{1}", this.account, "?comp=list"));
            request.Headers.Add("x-ms-date", date);

            var toSign = String.Format("GET\n\n\n\nx-ms-date:{0}\n/{1}/{2}",
                date,
                this.account,
                "?comp=list");

            SetAuthorization(request, toSign);

            var response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            ProcessError(result);

            XDocument doc = XDocument.Parse(result);

            // The query is evaluated lazily over the already parsed document, so no further
            // request is made when it is enumerated.
            return doc
                .Descendants(XName.Get("Container"))
                .Select(e => e.Element(XName.Get("Name")).Value);
        }

        /// <summary>
        /// Empty bodies and XML whose root is not Error pass silently. An Error root throws
        /// AzureException with its Code and Message, and a body that is not XML makes
        /// XDocument.Parse throw.
        /// </summary>
        private static void ProcessError(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            XDocument doc = XDocument.Parse(result);
            var error = doc.Element("Error");

            if (error == null)
            {
                return;
            }

            throw new AzureException(error.Element("Code").Value, error.Element("Message").Value);
        }

        /// <summary>
        /// Formats the current UTC time in the RFC 1123 style the service expects. Invariant
        /// culture keeps the day and month names in English, and GMT is escaped so it is written
        /// literally.
        /// </summary>
        internal static string GetAmzDate()
        {
            var now = DateTime.UtcNow;
            var dt = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond, DateTimeKind.Utc);
            return dt.ToString("ddd, dd MMM yyyy HH:mm:ss \\G\\M\\T", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An access key that is not valid Base64 makes the decode throw FormatException, which is
        /// rethrown as a plain Exception with a fixed message.
        /// </summary>
        private void SetAuthorization(HttpRequestMessage request, string toSign)
        {
            try
            {
                request.Headers.Add("Authorization", GetAuthorization(toSign));
            }
            catch (FormatException)
            {
                throw new Exception("Format - Invalid key format.");
            }
        }

        /// <summary>
        /// Produces "SharedKey account:signature", where the signature is the Base64 HMAC-SHA256 of
        /// the UTF-8 string-to-sign.
        /// </summary>
        private string GetAuthorization(string toSign)
        {
            var algorithm = new HMACSHA256(Convert.FromBase64String(this.accessKey));
            var rawSignature = algorithm.ComputeHash(Encoding.UTF8.GetBytes(toSign));
            var authorization = "SharedKey " + this.account + ":" + Convert.ToBase64String(rawSignature);
            return authorization;
        }

        /// <summary>
        /// Shared by all instances; it supplies only the jitter for retry delays.
        /// </summary>
        private static Random random = new Random();
    }
}
