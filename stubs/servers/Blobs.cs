// Stand-in for Azure Blob Storage at the blob hosts (*.blob.core.windows.net) that 001
// SharedAccessSignature calls with SAS URLs: each request is passed on to Azurite (npm, run by
// stubs/servers/start on 127.0.0.1:10000) in its path style, /{account}/{container}/{blob}, so
// Azurite checks the SAS signatures itself. A request signed with the account key (001
// AzureBlobStorage, "SharedKey account:signature") is checked here, as Azure checks it, and goes on
// with an account SAS instead, since Azurite signs its path-style URL, account included. The accounts and their keys are in .state/blob-accounts
// (made by start, which gives the same list to Azurite). Also here: signing service SAS tokens
// (for the SAS generation service), account SAS for the servers' own calls, and the upload of the
// workflow packages that data/helium.json names (container = package id, blob = version).
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Servers;

public sealed class BlobAccounts
{
    /// <summary>The storage service version the signatures are made for (string-to-sign without encryption scope).</summary>
    public const string SasVersion = "2020-10-02";

    private readonly Dictionary<string, byte[]> _keys;
    private readonly byte[] _serviceBusKey;

    public BlobAccounts(string accountsFile, string azurite)
    {
        Azurite = azurite.TrimEnd('/');
        _keys = File.ReadAllLines(accountsFile)
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(p => p.Length == 2)
            .ToDictionary(p => p[0], p => Convert.FromBase64String(p[1]));
        var serviceBusKeyFile = Path.Combine(Path.GetDirectoryName(accountsFile), "servicebus-key");
        if (!File.Exists(serviceBusKeyFile))
            File.WriteAllText(serviceBusKeyFile, Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
        _serviceBusKey = Convert.FromBase64String(File.ReadAllText(serviceBusKeyFile).Trim());
        Http = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false, AutomaticDecompression = DecompressionMethods.None })
        {
            Timeout = TimeSpan.FromMinutes(5),
        };
    }

    public string Azurite { get; }

    public HttpClient Http { get; }

    public IEnumerable<string> Accounts => _keys.Keys;

    /// <summary>"carbonstaging.blob.core.windows.net" or "carbonstaging" → "carbonstaging" when it is an account here.</summary>
    public string AccountOf(string hostOrName)
    {
        var name = (hostOrName ?? string.Empty).Split('.')[0].ToLowerInvariant();
        return _keys.ContainsKey(name) ? name : null;
    }

    public async Task<bool> IsUpAsync()
    {
        try
        {
            using var response = await Http.GetAsync(Azurite + "/");
            return true;
        }
        catch (HttpRequestException)
        {
            return false;
        }
    }

    /// <summary>A service SAS (query string, no '?') for a container (blob null) or one blob.</summary>
    public string ServiceSas(string account, string container, string blob, string permissions, TimeSpan lifetime)
    {
        var start = Time(DateTime.UtcNow.AddMinutes(-5));
        var expiry = Time(DateTime.UtcNow.Add(lifetime));
        var resource = blob == null ? "c" : "b";
        var canonical = $"/blob/{account}/{container}" + (blob == null ? string.Empty : "/" + blob);
        var toSign = string.Join("\n", permissions, start, expiry, canonical, string.Empty, string.Empty, string.Empty,
            SasVersion, resource, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        var signature = Convert.ToBase64String(HMACSHA256.HashData(_keys[account], Encoding.UTF8.GetBytes(toSign)));
        return $"sv={SasVersion}&sr={resource}&sp={permissions}&st={Uri.EscapeDataString(start)}&se={Uri.EscapeDataString(expiry)}&sig={Uri.EscapeDataString(signature)}";
    }

    /// <summary>An account SAS for the servers' own calls: every blob operation, for a few minutes.</summary>
    public string AccountSas(string account)
    {
        var start = Time(DateTime.UtcNow.AddMinutes(-5));
        var expiry = Time(DateTime.UtcNow.AddMinutes(15));
        const string permissions = "rwdlac";
        var toSign = string.Join("\n", account, permissions, "b", "sco", start, expiry, string.Empty, string.Empty, SasVersion, string.Empty);
        var signature = Convert.ToBase64String(HMACSHA256.HashData(_keys[account], Encoding.UTF8.GetBytes(toSign)));
        return $"sv={SasVersion}&ss=b&srt=sco&sp={permissions}&st={Uri.EscapeDataString(start)}&se={Uri.EscapeDataString(expiry)}&sig={Uri.EscapeDataString(signature)}";
    }

    /// <summary>
    /// Whether a SharedKey Authorization holds for the account's key: the string-to-sign of the
    /// version the request names in x-ms-version, or the one of before 2009-09-19 when it names none
    /// (verb, Content-MD5, Content-Type, Date, the x-ms- headers, the resource with only ?comp).
    /// </summary>
    public bool VerifySharedKey(string account, HttpRequest request)
    {
        string Header(string name) => request.Headers[name].ToString();
        var headers = string.Concat(request.Headers
            .Where(h => h.Key.StartsWith("x-ms-", StringComparison.OrdinalIgnoreCase))
            .OrderBy(h => h.Key.ToLowerInvariant(), StringComparer.Ordinal)
            .Select(h => $"{h.Key.ToLowerInvariant()}:{h.Value.ToString().Trim()}\n"));
        var resource = $"/{account}{request.Path}";
        var version = Header("x-ms-version");
        string toSign;
        if (string.CompareOrdinal(version, "2009-09-19") < 0)
        {
            var comp = request.Query["comp"].ToString();
            toSign = string.Join("\n", request.Method, Header("Content-MD5"), Header("Content-Type"), Header("Date")) + "\n"
                + headers + resource + (comp.Length > 0 ? "?comp=" + comp : string.Empty);
        }
        else
        {
            var length = request.ContentLength?.ToString() ?? string.Empty;
            if (length == "0" && string.CompareOrdinal(version, "2015-02-21") >= 0)
                length = string.Empty;
            toSign = string.Join("\n", request.Method, Header("Content-Encoding"), Header("Content-Language"), length,
                    Header("Content-MD5"), Header("Content-Type"), Header("Date"), Header("If-Modified-Since"), Header("If-Match"),
                    Header("If-None-Match"), Header("If-Unmodified-Since"), Header("Range")) + "\n"
                + headers + resource + string.Concat(request.Query
                    .OrderBy(q => q.Key.ToLowerInvariant(), StringComparer.Ordinal)
                    .Select(q => $"\n{q.Key.ToLowerInvariant()}:{q.Value}"));
        }
        var expected = $"SharedKey {account}:" + Convert.ToBase64String(HMACSHA256.HashData(_keys[account], Encoding.UTF8.GetBytes(toSign)));
        return request.Headers.Authorization.ToString() == expected;
    }

    /// <summary>Creates the container when it is missing; true when it exists afterwards.</summary>
    public async Task<bool> EnsureContainerAsync(string account, string container)
    {
        using var response = await Http.PutAsync($"{Azurite}/{account}/{container}?restype=container&{AccountSas(account)}", new ByteArrayContent(Array.Empty<byte>()));
        return response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.Conflict;
    }

    public async Task<bool> ContainerExistsAsync(string account, string container)
    {
        using var response = await Http.GetAsync($"{Azurite}/{account}/{container}?restype=container&{AccountSas(account)}");
        return response.IsSuccessStatusCode;
    }

    public async Task PutBlobAsync(string account, string container, string name, byte[] content, string contentType)
    {
        var request = new HttpRequestMessage(HttpMethod.Put, $"{Azurite}/{account}/{container}/{Uri.EscapeDataString(name)}?{AccountSas(account)}")
        {
            Content = new ByteArrayContent(content),
        };
        request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
        request.Headers.Add("x-ms-blob-type", "BlockBlob");
        using var response = await Http.SendAsync(request);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>The blob names of a container; null when the container does not exist.</summary>
    public async Task<List<string>> ListBlobsAsync(string account, string container)
    {
        using var response = await Http.GetAsync($"{Azurite}/{account}/{container}?restype=container&comp=list&{AccountSas(account)}");
        if (!response.IsSuccessStatusCode)
            return null;
        var xml = XDocument.Parse(await response.Content.ReadAsStringAsync());
        return xml.Descendants("Blob").Select(b => (string)b.Element("Name")).ToList();
    }

    public async Task<string> GetBlobTextAsync(string account, string container, string name)
    {
        using var response = await Http.GetAsync($"{Azurite}/{account}/{container}/{Uri.EscapeDataString(name)}?{AccountSas(account)}");
        return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
    }

    /// <summary>A Service Bus / Event Hubs SAS token for the resource ("SharedAccessSignature sr=…&amp;sig=…&amp;se=…&amp;skn=…").</summary>
    public string ServiceBusToken(string resourceUri, TimeSpan lifetime)
    {
        var encoded = Uri.EscapeDataString(resourceUri.ToLowerInvariant());
        var expiry = DateTimeOffset.UtcNow.Add(lifetime).ToUnixTimeSeconds().ToString();
        var signature = Convert.ToBase64String(HMACSHA256.HashData(_serviceBusKey, Encoding.UTF8.GetBytes(encoded + "\n" + expiry)));
        return $"SharedAccessSignature sr={encoded}&sig={Uri.EscapeDataString(signature)}&se={expiry}&skn=send";
    }

    /// <summary>The resource a Service Bus token was signed for, when its signature holds and it has not expired.</summary>
    public string VerifyServiceBusToken(string token)
    {
        if (token == null || !token.StartsWith("SharedAccessSignature ", StringComparison.Ordinal))
            return null;
        var fields = token.Substring("SharedAccessSignature ".Length).Split('&')
            .Select(p => p.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
        if (!fields.TryGetValue("sr", out var encoded) || !fields.TryGetValue("se", out var expiry) || !fields.TryGetValue("sig", out var signature))
            return null;
        var expected = Convert.ToBase64String(HMACSHA256.HashData(_serviceBusKey, Encoding.UTF8.GetBytes(encoded + "\n" + expiry)));
        if (expected != Uri.UnescapeDataString(signature) || !long.TryParse(expiry, out var seconds) || seconds < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            return null;
        return Uri.UnescapeDataString(encoded);
    }

    private static string Time(DateTime utc) => utc.ToString("yyyy-MM-ddTHH:mm:ssZ");
}

/// <summary>The blob hosts: every request goes on to Azurite, path-style, and its answer comes back as it is.</summary>
public static class BlobProxy
{
    private static readonly HashSet<string> HopHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "Host", "Connection", "Keep-Alive", "Transfer-Encoding", "Upgrade", "Proxy-Connection", "TE", "Trailer",
    };

    public static void Map(RouteGroupBuilder group, BlobAccounts blobs)
    {
        group.Map("/{**path}", async (HttpContext context) =>
        {
            var account = blobs.AccountOf(context.Request.Host.Host);
            if (account == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            var target = $"{blobs.Azurite}/{account}{context.Request.Path}{context.Request.QueryString}";
            var sharedKey = context.Request.Headers.Authorization.ToString().StartsWith("SharedKey ", StringComparison.Ordinal);
            if (sharedKey)
            {
                if (!blobs.VerifySharedKey(account, context.Request))
                {
                    Console.WriteLine($"Blob store: SharedKey signature refused for {account}{context.Request.Path}");
                    context.Response.StatusCode = 403;
                    context.Response.ContentType = "application/xml";
                    await context.Response.WriteAsync("<?xml version=\"1.0\" encoding=\"utf-8\"?><Error><Code>AuthenticationFailed</Code>" +
                        "<Message>The MAC signature found in the HTTP request is not the same as any computed signature.</Message></Error>");
                    return;
                }
                target += (context.Request.QueryString.HasValue ? "&" : "?") + blobs.AccountSas(account);
            }
            var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), target);
            var hasBody = context.Request.ContentLength > 0 || context.Request.Headers.TransferEncoding.Count > 0;
            if (hasBody)
                request.Content = new StreamContent(context.Request.Body);
            foreach (var header in context.Request.Headers)
            {
                if (HopHeaders.Contains(header.Key) || (sharedKey && header.Key == "Authorization"))
                    continue;
                if (!request.Headers.TryAddWithoutValidation(header.Key, (IEnumerable<string>)header.Value) && request.Content != null)
                    request.Content.Headers.TryAddWithoutValidation(header.Key, (IEnumerable<string>)header.Value);
            }

            using var response = await blobs.Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, context.RequestAborted);
            context.Response.StatusCode = (int)response.StatusCode;
            foreach (var header in response.Headers.Concat(response.Content.Headers))
            {
                if (!HopHeaders.Contains(header.Key))
                    context.Response.Headers[header.Key] = header.Value.ToArray();
            }
            await response.Content.CopyToAsync(context.Response.Body, context.RequestAborted);
        });
    }
}

/// <summary>
/// Puts every version of every workflow package of data/helium.json into the package accounts
/// (container = package id, blob = version string, the Carbon XML as text/xml) once Azurite answers;
/// 033 CarbonModelDownloader downloads the blob named by the package's recommended version.
/// </summary>
public static class WorkflowPackages
{
    public static async Task UploadAsync(Paths paths, BlobAccounts blobs)
    {
        try
        {
            for (var tries = 0; !await blobs.IsUpAsync(); tries++)
            {
                if (tries == 120)
                {
                    Console.WriteLine("Blob store: Azurite does not answer; the workflow packages were not uploaded.");
                    return;
                }
                await Task.Delay(500);
            }

            var data = paths.ReadData("helium.json");
            var accounts = data["packageAccounts"].AsArray().Select(a => (string)a).ToList();
            foreach (var package in data["packages"].AsArray())
            {
                var container = Guid.Parse((string)package["id"]).ToString("D");
                foreach (var version in package["versions"].AsObject())
                {
                    var content = File.ReadAllBytes(Path.Combine(paths.Data, (string)version.Value));
                    foreach (var account in accounts)
                    {
                        await blobs.EnsureContainerAsync(account, container);
                        await blobs.PutBlobAsync(account, container, version.Key, content, "text/xml");
                    }
                    Console.WriteLine($"Blob store: workflow package {package["name"]} {version.Key} in {string.Join(", ", accounts)}/{container}");
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Blob store: uploading the workflow packages failed: " + ex);
        }
    }
}
