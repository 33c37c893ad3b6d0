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
    /// The Silicon apps started through the Android host as their start command starts them
    /// (dotnet run --project stubs/AndroidHost -- app), each with its own device storage. No
    /// server is there, so the first page may be the version check that cannot reach one.
    /// </summary>
    public sealed class HostTests
    {
#if DEBUG
        private const string Configuration = "Debug";
#else
        private const string Configuration = "Release";
#endif

        [Theory]
        [InlineData("silicon-fleet")]
        [InlineData("silicon-syretia")]
        public async Task TheAppsFirstPageShows(string app)
        {
            string data = Directory.CreateTempSubdirectory("android-host-tests").FullName;
            try
            {
                using var host = StartHost(app, data);
                List<string> screen = await ReadScreen(host, TimeSpan.FromSeconds(90));

                Assert.Matches(new Regex(@"^=== .+ \(\w+\) ===$"), screen[0]);
                Assert.Contains(screen, line => Regex.IsMatch(line, @"^\s+1 \[\w+\] "));

                await host.StandardInput.WriteLineAsync("quit");
                host.StandardInput.Close();
                Assert.True(host.WaitForExit(30000), "the host did not end on quit");
                Assert.Equal(0, host.ExitCode);
                Assert.True(File.Exists(Path.Combine(data, "data", HeadPackage(app), "files", "VersionedBlob.db3")), "the app's database is not in its files folder");
            }
            finally
            {
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }

        private static string HeadPackage(string app) =>
            app == "silicon-fleet" ? "syretia.silicon.fleet.droid" : "calvetor.silicon.syretia.droid";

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

        /// <summary>The lines of the first screen the host prints, from its "===" line to its "---" line.</summary>
        private static async Task<List<string>> ReadScreen(Process host, TimeSpan timeout)
        {
            var lines = new List<string>();
            Task<List<string>> reading = Task.Run(async () =>
            {
                string line;
                while ((line = await host.StandardOutput.ReadLineAsync()) != null)
                {
                    if (lines.Count > 0 || line.StartsWith("=== "))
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
