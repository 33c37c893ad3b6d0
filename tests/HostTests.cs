using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The apps started through the Android host as their start command starts them (dotnet run
    /// --project stubs/AndroidHost -- app), each with its own device storage. Without the stand-in
    /// servers a Silicon app's first page is the version check that cannot reach them; a Cerium
    /// app has no member yet, so its landing gate shows the registration page over the landing page.
    /// </summary>
    public sealed class HostTests
    {
#if DEBUG
        private const string Configuration = "Debug";
#else
        private const string Configuration = "Release";
#endif

        [Theory]
        [InlineData("silicon-fleet", "syretia.silicon.fleet.droid", null)]
        [InlineData("silicon-syretia", "calvetor.silicon.syretia.droid", null)]
        [InlineData("cerium-valdero", "syretia.cerium.valdero.droid", "=== Northwind Cover (RegistrationView) ===")]
        [InlineData("cerium-syretia", "syretia.cerium.syretia.droid", "=== Syretia Assist (RegistrationView) ===")]
        [InlineData("cerium-quamedex", "syretia.cerium.quamedex.droid", "=== Syretia Assist (RegistrationView) ===")]
        public async Task TheAppsFirstPageShows(string app, string package, string firstPage)
        {
            string data = Directory.CreateTempSubdirectory("android-host-tests").FullName;
            try
            {
                using var host = StartHost(app, data);
                List<string> screen = await ReadScreen(host, TimeSpan.FromSeconds(90), firstPage);

                Assert.Matches(new Regex(@"^=== .+ \(\w+\) ===$"), screen[0]);
                Assert.Contains(screen, line => Regex.IsMatch(line, @"^\s+1 \[\w+\] "));
                if (firstPage != null)
                    Assert.Contains("  5 [button] Register", screen);

                await host.StandardInput.WriteLineAsync("quit");
                host.StandardInput.Close();
                Assert.True(host.WaitForExit(30000), "the host did not end on quit");
                Assert.Equal(0, host.ExitCode);
                Assert.True(File.Exists(Path.Combine(data, "data", package, "files", "VersionedBlob.db3")), "the app's database is not in its files folder");
            }
            finally
            {
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }

        private static Process StartHost(string app, string data)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (string argument in new[] { "run", "--no-build", "-c", Configuration, "--project", Path.Combine(RepositoryRoot(), "stubs", "AndroidHost"), "--", app })
                start.ArgumentList.Add(argument);
            start.Environment["ANDROID_HOST_DATA"] = data;

            var host = Process.Start(start);
            host.ErrorDataReceived += (sender, e) => { };
            host.BeginErrorReadLine();
            return host;
        }

        /// <summary>
        /// The lines of the first screen the host prints, from its "===" line to its "---" line;
        /// with a header given, of the first screen with that header (one shown while the app
        /// starts may come before it).
        /// </summary>
        private static async Task<List<string>> ReadScreen(Process host, TimeSpan timeout, string header = null)
        {
            var lines = new List<string>();
            Task<List<string>> reading = Task.Run(async () =>
            {
                string line;
                while ((line = await host.StandardOutput.ReadLineAsync()) != null)
                {
                    if (lines.Count > 0 || (line.StartsWith("=== ") && (header == null || line == header)))
                        lines.Add(line);
                    if (line == "---" && lines.Count > 0)
                        return lines;
                }

                return null;
            });

            if (await Task.WhenAny(reading, Task.Delay(timeout)) != reading || reading.Result == null)
            {
                try { host.Kill(true); } catch (InvalidOperationException) { }
                Assert.Fail("no screen from the host; read: " + string.Join(Environment.NewLine, lines));
            }

            return reading.Result;
        }

        private static string RepositoryRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, "Apps.sln")))
                folder = folder.Parent;
            return folder?.FullName ?? throw new InvalidOperationException("Apps.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
