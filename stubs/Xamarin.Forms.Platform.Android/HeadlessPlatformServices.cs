// Stand-in for the Android platform services of Xamarin.Forms.Platform.Android (what Forms.Init
// puts in Device.PlatformServices). With no Android the "main thread" is whichever thread asks:
// BeginInvokeOnMainThread runs the action at once, timers run on thread-pool timers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient s_http = new HttpClient();

        // Running timers are kept here so that they are not collected while they still tick.
        readonly HashSet<Timer> _timers = new HashSet<Timer>();

        /// <summary>
        /// Always false in this stub, unlike Android, where it is true on any thread other than the
        /// UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Fixed at Light in this stub, whereas Android reads the night mode of the current
        /// configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Runs the action synchronously on the calling thread, unlike Android, which posts it to
        /// the UI thread's looper and returns before it runs.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        /// <summary>
        /// Callbacks run on thread-pool threads here, not on Android's UI thread, where a Handler
        /// posts them.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                bool again;
                try
                {
                    again = callback();
                }
                catch
                {
                    Stop(timer);
                    throw;
                }

                if (again)
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    Stop(timer);
            });

            lock (_timers)
                _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        void Stop(Timer timer)
        {
            lock (_timers)
                _timers.Remove(timer);
            timer.Dispose();
        }

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Md5Hex(input);

        public string GetMD5Hash(string input) => Md5Hex(input);

        static string Md5Hex(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        // Sizes in scaled pixels, close to Android's text appearances.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default in this stub, whereas Android resolves its named platform
        /// colours and gives Color.Default only for names it does not know.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return null;
            return await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessIsolatedStorage();

        /// <summary>As on Android: a VIEW intent for the address, started from the application's context when there is one.</summary>
        public void OpenUriAction(Uri uri)
        {
            Forms.RecordOpenedUri(uri);
            global::Android.App.Application.Context?.StartActivity(
                new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
        }

        public void QuitApplication() => Forms.RaiseQuitRequested();

        // No native views measure here; texts get a rough size from their length and font size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = GetNamedSize(NamedSize.Default, view?.GetType(), false);
            double chrome = 0;
            switch (view)
            {
                case Label label:
                    text = label.Text ?? label.FormattedText?.ToString();
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    chrome = 24;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    chrome = 24;
                    break;
                case Editor editor:
                    text = editor.Text;
                    fontSize = editor.FontSize;
                    chrome = 24;
                    break;
            }

            if (fontSize <= 0)
                fontSize = 14;
            double width = text == null ? 40 : Math.Max(1, text.Length) * fontSize * 0.55 + chrome;
            double height = text == null ? 40 : fontSize * 1.4 + chrome;
            if (!double.IsInfinity(widthConstraint) && widthConstraint >= 0)
                width = Math.Min(width, widthConstraint);
            if (!double.IsInfinity(heightConstraint) && heightConstraint >= 0)
                height = Math.Min(height, heightConstraint);
            return new SizeRequest(new Size(width, height), new Size(Math.Min(width, 40), height));
        }
    }

    /// <summary>Animation clock: about sixty signals a second while animations run.</summary>
    internal sealed class HeadlessTicker : Ticker
    {
        readonly object _gate = new object();
        Timer _timer;

        public override int Insert(Func<long, bool> timeout)
        {
            lock (_gate)
                return base.Insert(timeout);
        }

        public override void Remove(int handle)
        {
            lock (_gate)
                base.Remove(handle);
        }

        /// <summary>
        /// Signals come from a thread-pool timer every 16 ms, serialized by _gate, rather than from
        /// Android's frame animator on the UI thread.
        /// </summary>
        protected override void EnableTimer()
        {
            _timer?.Dispose();
            _timer = new Timer(_ =>
            {
                lock (_gate)
                    SendSignals();
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The app's private store: a folder under the user's local data.</summary>
    internal sealed class HeadlessIsolatedStorage : IIsolatedStorageFile
    {
        readonly string _root;

        public HeadlessIsolatedStorage()
        {
            string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(baseDir))
                baseDir = Path.GetTempPath();
            _root = Path.Combine(baseDir, "Xamarin.Forms.IsolatedStorage");
            Directory.CreateDirectory(_root);
        }

        string Full(string path) => Path.Combine(_root, path ?? string.Empty);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
