/*
 * Test versions of the app framework's platform services, plus two local HTTP servers for the
 * network calls the apps make. The service classes cover file storage kept in memory or on disk,
 * SQLite files in a chosen folder, a device with no network, and a fixed app version and device
 * id. They also include account stores that hold a bearer token built as base64url JSON segments.
 * FakeHelium answers GETs with JSON bodies registered per path and records every request.
 * FakePotassium keeps people, one-time codes and issued tokens in concurrent dictionaries and
 * answers registration and workflow routes with DataContract JSON. Its IssueToken fits the
 * token-issuer delegate of OxygenAccountStore, and the tokens it issues are the only ones its
 * workflow route accepts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Oxide.Contracts.Dtos;
using CalveTor.Nitrogen.Sqlite.Common;
using CalveTor.Potassium.Data.Registration;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;
using SQLite;

namespace Tests
{
    /// <summary>A tenant's settings blob with no settings of its own.</summary>
    public class TestSettings : ApplicationSettings
    {
        /// <summary>
        /// Id returns this fixed Guid, so every instance of these settings names the same blob.
        /// </summary>
        public static readonly Guid BlobId = new Guid("5e771265-0000-4000-8000-000000000001");
        public override Guid Id => BlobId;
        /// <summary>
        /// Returns a new empty list on each call, since the class holds no settings of its own to
        /// compare with newSettings.
        /// </summary>
        protected override List<string> UpdateSpecficSettingsAndSendEvents(ApplicationSettings newSettings) => new List<string>();
    }

    /// <summary>
    /// A tenant for tests: navigation animation off, no release notes, and the storefront reported
    /// as not openable.
    /// </summary>
    public class TestTenant : TenantConfig
    {
        public const string ProductId = "7e4a4c1e-0000-4000-8000-000000000002";
        /// <summary>
        /// The Android product platform id is set once here from the ProductId constant, so every
        /// TestTenant shares it.
        /// </summary>
        public TestTenant() { AndroidProductPlatformId = ProductId; }
        public override bool EnableAnimationOnNavigation => false;
        public override ReleaseNotesBase ReleaseNotes => null;
        public override bool CanOpenStorefront() => false;
    }

    /// <summary>The head's SQLite platform service, with its files in a temporary folder.</summary>
    public class TempDatabasePlatformService : IDatabasePlatformService
    {
        private readonly string _folder;
        public TempDatabasePlatformService(string folder) { _folder = folder; }
        /// <summary>
        /// A new connection is made on each call, so the caller owns it and must dispose it;
        /// fileName is resolved under the folder given to the constructor.
        /// </summary>
        public SQLiteConnection GetConnection(string fileName) => new SQLiteConnection(Path.Combine(_folder, fileName));
    }

    public class FixedVersionPlatformService : IApplicationPlatformService
    {
        /// <summary>
        /// The app always reports 1.2.0, so tests can place served latest and minimum versions on
        /// either side of it.
        /// </summary>
        public string GetVersionNumber() => "1.2.0";
        public bool OpenStorefront(string storeUrl) => false;
    }

    public class HttpWebDownloader : IWebDownloader
    {
        public async Task<string> GetBlobText(Uri blobUri)
        {
            // A new client per call; GetStringAsync throws HttpRequestException on a non-success
            // status, such as the 404 FakeHelium gives for a path it was not told to serve.
            using var client = new HttpClient();
            return await client.GetStringAsync(blobUri);
        }
    }

    /// <summary>Keeps the "files" that the framework serializes in memory.</summary>
    public class InMemoryFileService : IFileService
    {
        /// <summary>
        /// Keyed by file name alone; StorageLocation is ignored by every member, so one name in two
        /// locations is the same entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _files = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Stores the object itself rather than XML, replacing any earlier entry with that name.
        /// </summary>
        public void SerializeToXmlFile<T>(string fileName, T data, StorageLocation location) => _files[fileName] = data;
        /// <summary>
        /// A missing name gives default(T), so null for reference types; an entry stored as another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public T DeserializeFromFile<T>(string fileName, StorageLocation location) => _files.TryGetValue(fileName, out var data) ? (T)data : default;
        /// <summary>
        /// Removing a name that is not there does nothing.
        /// </summary>
        public void Delete(string fileName, StorageLocation location) => _files.TryRemove(fileName, out _);
        public bool FileExists(string fileName, StorageLocation location) => _files.ContainsKey(fileName);
        /// <summary>
        /// From here on every member throws NotSupportedException; only the four members above work
        /// in memory.
        /// </summary>
        public string GetPath(string fileName, StorageLocation location) => throw new NotSupportedException();
        public string ReadAllText(string fileName, StorageLocation location) => throw new NotSupportedException();
        public void WriteAllText(string fileName, string data, StorageLocation location) => throw new NotSupportedException();
        public Task WriteAllTextAsync(string fileName, string data, StorageLocation location) => throw new NotSupportedException();
        public Task SerializeToXmlFileAsync<T>(string fileName, T data, StorageLocation location) => throw new NotSupportedException();
        public Task<Stream> GetResourceFileStream(string fileName) => throw new NotSupportedException();
        public Task<Stream> ReadAsStreamAsync(string fileName, StorageLocation location) => throw new NotSupportedException();
        public Task<ICollection<string>> FindFilesAsync(string pattern, StorageLocation location) => throw new NotSupportedException();
        public ICollection<string> FindFiles(string pattern, StorageLocation location) => throw new NotSupportedException();
        public void WriteImageStream(string fileName, Stream data, StorageLocation location) => throw new NotSupportedException();
        public Task WriteImageStreamAsync(string fileName, Stream data, StorageLocation location) => throw new NotSupportedException();
        public Stream ReadAsStream(string fileName, StorageLocation location) => throw new NotSupportedException();
        public DateTimeOffset? GetLastModifiedDate(string fileName, StorageLocation location) => throw new NotSupportedException();
        public void EnsureDirectoryExist(string directory) => throw new NotSupportedException();
        public void Move(string sourcePath, string destinationPath) => throw new NotSupportedException();
    }

    /// <summary>The head's file service on disk: each storage location is a folder under a root; Absolute paths are used as given.</summary>
    public class DiskFileService : InMemoryFileService, IFileService
    {
        private readonly string _root;
        public DiskFileService(string root) { _root = root; }
        /// <summary>
        /// Absolute names pass through unchanged; any other location becomes
        /// root/LocationName/name, e.g. root "/tmp/r", a member named Local and "a.txt" give
        /// "/tmp/r/Local/a.txt".
        /// </summary>
        private string Full(string name, StorageLocation location) =>
            location == StorageLocation.Absolute ? name : Path.Combine(_root, location.ToString(), name);
        /// <summary>
        /// These members hide the base ones with new and the class lists IFileService again, so
        /// calls through the interface reach the disk versions. SerializeToXmlFile and
        /// DeserializeFromFile are not hidden and still keep objects in memory.
        /// </summary>
        public new string GetPath(string fileName, StorageLocation location) => Full(fileName, location);
        /// <summary>
        /// Looks only on disk, so names stored in memory by the inherited SerializeToXmlFile are
        /// not seen here.
        /// </summary>
        public new bool FileExists(string fileName, StorageLocation location) => File.Exists(Full(fileName, location));
        /// <summary>
        /// File.Delete does nothing for a missing file but throws DirectoryNotFoundException when
        /// the folder itself is missing.
        /// </summary>
        public new void Delete(string fileName, StorageLocation location) => File.Delete(Full(fileName, location));
        public new string ReadAllText(string fileName, StorageLocation location) => File.ReadAllText(Full(fileName, location));
        public new Stream ReadAsStream(string fileName, StorageLocation location) => File.OpenRead(Full(fileName, location));
        /// <summary>
        /// The directory is used as given, not placed under the root.
        /// </summary>
        public new void EnsureDirectoryExist(string directory) => Directory.CreateDirectory(directory);
        public new void WriteAllText(string fileName, string data, StorageLocation location)
        {
            var path = Full(fileName, location);
            // Creating the parent folder first lets the first write into a location succeed; an
            // existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, data);
        }
        /// <summary>Names (without folder) of the files matching the pattern's last segment in its folder.</summary>
        public new ICollection<string> FindFiles(string pattern, StorageLocation location)
        {
            var full = Full(pattern, location);
            var folder = Path.GetDirectoryName(full);
            // A folder that does not exist yields an empty array instead of an exception from
            // Directory.GetFiles.
            return Directory.Exists(folder)
                ? Array.ConvertAll(Directory.GetFiles(folder, Path.GetFileName(full)), f => Path.GetFileName(f))
                : new string[0];
        }
    }

    /// <summary>The head's connectivity probe on a device with no network.</summary>
    public class OfflineConnectivityPlatformService : IConnectivityPlatformService
    {
        /// <summary>
        /// Every probe reports no connection, reachability checks complete at once with false, and
        /// the bandwidth and connection-type lists are empty.
        /// </summary>
        public bool HasConnectionEnabled => false;
        public bool IsMetered => false;
        public Task<bool> IsReachable(string url) => Task.FromResult(false);
        public Task<bool> IsRemoteReachable(string url) => Task.FromResult(false);
        public IEnumerable<ulong> Bandwidths => new ulong[0];
        public IEnumerable<string> ConnectionTypes => new string[0];
    }

    public class FixedHardwareService : IHardwareService
    {
        public string DeviceId => "test-device";
        /// <summary>
        /// Callers get null here and have no device details to read.
        /// </summary>
        public DeviceInfo GetDeviceInfo() => null;
    }

    /// <summary>The head's account store holding one access token; claims are parsed from it as the head does.</summary>
    public class TokenAuthenticationPlatformService : IAuthenticationPlatformService
    {
        public TokenAuthenticationPlatformService(string accessToken) { AccessToken = accessToken; }

        /// <summary>An unsigned access token for the subject, valid for a day.</summary>
        public static TokenAuthenticationPlatformService ForSubject(string subject)
        {
            // Standard Base64 with the padding trimmed and '+' and '/' swapped for '-' and '_',
            // giving base64url; e.g. one byte encodes to four characters, of which the last two
            // '=' are removed.
            static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // Expiry is in Unix seconds, one day after the token is made.
            var exp = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
            // Header, payload and the literal "sig" joined by dots; the subject goes into the JSON
            // without escaping, so it must not contain quotes or backslashes.
            return new TokenAuthenticationPlatformService($"{B64("{\"alg\":\"none\"}")}.{B64($"{{\"sub\":\"{subject}\",\"exp\":{exp}}}")}.sig");
        }
        public string AccessToken { get; }
        /// <summary>
        /// Claims are parsed again from the stored token on every call.
        /// </summary>
        public ICollection<IClaim> GetClaims() => Claims.Parse(AccessToken);
        public string IdentityToken => null;
        public string Username => null;
        /// <summary>
        /// Logging out does nothing, so the token outlives it; Login and LoginForCreditialSavedUser
        /// throw.
        /// </summary>
        public void LogOut() { }
        public Task RefreshTokenAsync() => Task.CompletedTask;
        public Task<ILoginResponse> Login(string username, string password) => throw new NotSupportedException();
        public void UserAuthenticated() { }
        public void UserNotAuthenticated() { }
        public void SaveUserCreditials(string username, string password) { }
        public Task<ILoginResponse> LoginForCreditialSavedUser(string username) => throw new NotSupportedException();
        public void DeleteExpiredAccounts(DateTime? expiryDate = null) { }
    }

    /// <summary>A local Helium: answers GETs of the paths it was given, 404 otherwise.</summary>
    public sealed class FakeHelium : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> _replies = new ConcurrentDictionary<string, string>();

        public FakeHelium()
        {
            // Port 0 asks the OS for a free loopback port; the port is read and the probe stopped
            // so the HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            // The listener starts before the serve loop runs, so IsListening is already true on
            // the loop's first check.
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public string Url { get; }

        /// <summary>
        /// Paths must match the request's AbsolutePath exactly and case-sensitively, without query
        /// string; a second call for a path replaces its body, even while serving.
        /// </summary>
        public void Serve(string path, string body) => _replies[path] = body;

        /// <summary>The path and Authorization header of each request, in the order they came.</summary>
        public ConcurrentQueue<(string Path, string Authorization)> Received { get; } = new ConcurrentQueue<(string, string)>();

        /// <summary>Helium's version record; versions are sent as _Major/_Minor/_Build/_Revision objects.</summary>
        public void ServeVersion(string id, string latest, string minimum, string storeUrl = null) =>
            Serve("/api/appversion/" + id,
                $"{{\"ProductPlatformId\":\"{id}\",\"LatestVersion\":{V(latest)},\"RecommendedVersion\":{V(latest)}," +
                $"\"MinimumVersion\":{V(minimum)},\"InfoExpiryDate\":\"2100-01-01T00:00:00\",\"StoreUrl\":\"{storeUrl}\"}}");

        private static string V(string version)
        {
            // Version.Parse sets unspecified parts to -1, so "1.2.0" becomes _Major 1, _Minor 2,
            // _Build 0, _Revision -1; an invalid string throws.
            var v = Version.Parse(version);
            return $"{{\"_Major\":{v.Major},\"_Minor\":{v.Minor},\"_Build\":{v.Build},\"_Revision\":{v.Revision}}}";
        }

        private async Task ServeAsync()
        {
            // Requests are handled one at a time, each fully answered before the next is awaited.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, the pending GetContextAsync throws and the
                // loop ends through this catch.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // Every request is recorded before it is answered, including ones for paths that
                // get 404.
                Received.Enqueue((context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"]));
                var found = _replies.TryGetValue(context.Request.Url.AbsolutePath, out var body);
                // An unknown path has a null body, sent as zero bytes with status 404, still
                // marked as JSON.
                var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }

    /// <summary>Oxygen's account store on the device: signs in with a username and PIN through a token issuer.</summary>
    public class OxygenAccountStore : IAuthenticationPlatformService
    {
        /// <summary>
        /// Called with username and PIN; it returns the access token, or null when they do not
        /// match.
        /// </summary>
        private readonly Func<string, string, string> _issueToken;
        public OxygenAccountStore(Func<string, string, string> issueToken) { _issueToken = issueToken; }
        public string AccessToken { get; private set; }
        public string Username { get; private set; }
        public string IdentityToken => null;
        /// <summary>
        /// With no token, an empty list is returned instead of parsing.
        /// </summary>
        public ICollection<IClaim> GetClaims() => AccessToken == null ? new List<IClaim>() : Claims.Parse(AccessToken);
        public void LogOut() => (AccessToken, Username) = (null, null);
        public Task<ILoginResponse> Login(string username, string password)
        {
            (AccessToken, Username) = (_issueToken(username, password), username);
            // Success is exactly a non-null token; only a failure carries the "Incorrect PIN"
            // message.
            return Task.FromResult<ILoginResponse>(new LoginResponse { LoggedInSuccessfully = AccessToken != null, FailedUiMessage = AccessToken == null ? "Incorrect PIN" : null });
        }
        public Task RefreshTokenAsync() => Task.CompletedTask;
        public void UserAuthenticated() { }
        public void UserNotAuthenticated() { }
        public void SaveUserCreditials(string username, string password) { }
        public Task<ILoginResponse> LoginForCreditialSavedUser(string username) => throw new NotSupportedException();
        public void DeleteExpiredAccounts(DateTime? expiryDate = null) { }
    }

    /// <summary>
    /// A local Potassium, in the JSON of the Potassium types as the clients write and read it: the
    /// registration routes (an OTP "texted" per number and checked on validation and on user creation,
    /// which makes the login) and the enabled workflows of a person, for a token <see cref="IssueToken"/> gave.
    /// </summary>
    public sealed class FakePotassium : IDisposable
    {
        /// <summary>
        /// Sent back as UiErrorMessage, so tests can compare the page's text against them.
        /// </summary>
        public const string UnknownNumber = "This number is not linked to a Syretia account.", WrongOtp = "The OTP is incorrect.";
        public sealed class Person
        {
            /// <summary>
            /// A new Guid per Person, so registering a number again gives a different id.
            /// </summary>
            public Guid PersonId = Guid.NewGuid();
            /// <summary>
            /// Username and Pin stay null until createUser sets them or a test passes them to
            /// Knows.
            /// </summary>
            public string Firstname, Surname, Username, Pin;
            /// <summary>
            /// Returned as the person's enabled workflows by the workflow route.
            /// </summary>
            public List<EnabledCarbonWorkflowDto> Yards = new List<EnabledCarbonWorkflowDto>();
        }

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keyed by normalized number, so any forms the normalizer maps to one key share an entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, Person> _people = new ConcurrentDictionary<string, Person>();
        /// <summary>
        /// Holds only the latest code per number; a new request replaces the earlier one.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _otps = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Tokens from IssueToken mapped to their person; older tokens stay valid after new ones
        /// are issued.
        /// </summary>
        private readonly ConcurrentDictionary<string, Person> _tokens = new ConcurrentDictionary<string, Person>();
        /// <summary>
        /// Interlocked.Increment returns the new value, so the first code sent is "48151", then
        /// "48152", shared across all numbers.
        /// </summary>
        private int _lastOtp = 48150;

        public FakePotassium()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public string Url { get; }
        public ConcurrentQueue<MobileAppplicationRequest> Received { get; } = new ConcurrentQueue<MobileAppplicationRequest>();
        /// <summary>
        /// Replaces anyone already at that number with a new Person.
        /// </summary>
        public Person Knows(string number, string firstname, string surname, string username = null, string pin = null) =>
            _people[PhoneNumberNormalizer.Normalize(number)] = new Person { Firstname = firstname, Surname = surname, Username = username, Pin = pin };
        /// <summary>
        /// Throws KeyNotFoundException for a number that was never added with Knows.
        /// </summary>
        public Person PersonWith(string number) => _people[PhoneNumberNormalizer.Normalize(number)];
        /// <summary>
        /// Null until a code has been requested for the number.
        /// </summary>
        public string SmsTo(string number) => _otps.TryGetValue(PhoneNumberNormalizer.Normalize(number), out var otp) ? otp : null;

        /// <summary>Oxygen's password grant on the logins made here: an access token for the person, or null.</summary>
        public string IssueToken(string username, string pin)
        {
            // The first person whose username and PIN both match; people without a username never
            // match.
            var person = _people.Values.FirstOrDefault(p => p.Username != null && p.Username == username && p.Pin == pin);
            // A new token is built on each success, with the person's id as subject.
            var token = person == null ? null : TokenAuthenticationPlatformService.ForSubject(person.PersonId.ToString()).AccessToken;
            if (token != null)
                _tokens[token] = person;
            return token;
        }

        /// <summary>
        /// Returns the HTTP status and the reply object; a null reply means an empty body.
        /// </summary>
        private (int, MobileAppplicationResponse) Answer(string route, Stream body, string bearer)
        {
            switch (route)
            {
                case "/registration/requestOtp":
                    var number = PhoneNumberNormalizer.Normalize(Read<RequestOtpRequest>(body).MobileNumber);
                    // An unknown number still gets status 200, with the error carried in the
                    // reply.
                    if (!_people.ContainsKey(number))
                        return (200, new RequestOtpResponse { UiErrorMessage = UnknownNumber });
                    _otps[number] = Interlocked.Increment(ref _lastOtp).ToString();
                    return (200, new RequestOtpResponse { OtpSentSuccessfully = true });
                case "/registration/validateOtp":
                    var validate = Read<ValidateOtpRequest>(body);
                    // Validation leaves the code in place, so the same code also passes createUser
                    // afterwards.
                    var person = Checked(validate.MobileNumber, validate.Otp);
                    return (200, new ValidateOtpResponse { IsValidOtp = person != null, Person = Dto(person), UiErrorMessage = person == null ? WrongOtp : null });
                case "/registration/createUser":
                    var create = Read<CreateUserRequest>(body);
                    person = Checked(create.MobileNumber, create.Otp);
                    // Fails on a wrong code, an existing login or an empty password; a wrong code
                    // takes precedence in the message.
                    if (person == null || person.Username != null || string.IsNullOrEmpty(create.Password))
                        return (200, new CreateUserResponse { UiErrorMessage = person == null ? WrongOtp : "A login exists for this number." });
                    (person.Username, person.Pin) = ((person.Firstname[0] + person.Surname).ToLowerInvariant(), create.Password);
                    return (200, new CreateUserResponse { UserCreated = true, Person = Dto(person) });
                case "/generalMobileApp/getEnabledCarbonWorkflowsRequest":
                    var personId = Read<GetEnabledCarbonWorkflowsRequest>(body).PersonId;
                    // The bearer must be a token IssueToken gave and belong to the requested
                    // person; anything else gets 401 with no body.
                    return bearer != null && _tokens.TryGetValue(bearer, out person) && person.PersonId == personId
                        ? (200, new GetEnabledCarbonWorkflowsResponse { EnabledCarbonWorkflows = person.Yards }) : (401, null);
                default:
                    return (404, null);
            }
        }

        private Person Checked(string number, string otp) =>
            otp != null && _otps.TryGetValue(PhoneNumberNormalizer.Normalize(number), out var sent) && sent == otp ? PersonWith(number) : null;

        private static MobileApplicationPersonDto Dto(Person p) => p == null ? null : new MobileApplicationPersonDto
            { HasUserLogin = p.Username != null, Username = p.Username, Firstname = p.Firstname, Surname = p.Surname, PersonId = p.PersonId };

        private T Read<T>(Stream body) where T : MobileAppplicationRequest
        {
            var request = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(body);
            // Each parsed request is recorded before any check, so rejected requests appear in
            // Received too.
            Received.Enqueue(request);
            return request;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // Strips the "Bearer " prefix; a request without the header gives a null bearer.
                var bearer = context.Request.Headers["Authorization"]?.Replace("Bearer ", "");
                var (status, reply) = Answer(context.Request.Url.AbsolutePath, context.Request.InputStream, bearer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                if (reply != null)
                    new DataContractJsonSerializer(reply.GetType()).WriteObject(context.Response.OutputStream, reply);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
