using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The apps started through the Android host as their start command starts them (dotnet run
    /// --project stubs/AndroidHost -- app), each with its own device storage. Without the stand-in
    /// servers a Silicon app's first page is the version check that cannot reach them (a Cerium
    /// app's too, over its first page); a Cerium app has no member yet, so its landing gate shows
    /// the registration page over the landing page.
    /// </summary>
    public sealed class HostTests
    {
        [Theory]
        [InlineData("silicon-fleet", "syretia.silicon.fleet.droid", null)]
        [InlineData("silicon-syretia", "calvetor.silicon.syretia.droid", null)]
        [InlineData("cerium-valdero", "syretia.cerium.valdero.droid", "=== Northwind Cover (RegistrationView) ===")]
        [InlineData("cerium-syretia", "syretia.cerium.syretia.droid", "=== Syretia Assist (RegistrationView) ===")]
        [InlineData("cerium-quamedex", "syretia.cerium.quamedex.droid", "=== Syretia Assist (RegistrationView) ===")]
        [InlineData("cerium-libra", "syretia.cerium.libra.droid", "=== Libra (RegistrationView) ===")]
        [InlineData("cerium-branerex", "syretia.cerium.branerex.droid", "=== Branerex (RegistrationView) ===")]
        public async Task TheAppsFirstPageShows(string app, string package, string firstPage)
        {
            using var host = AppHost.Start(app);
            // With a header given, the first screen with that header (one shown while the app
            // starts may come before it).
            var screen = await host.WaitFor(s => firstPage == null || s.Lines[0] == firstPage, "the first page", TimeSpan.FromSeconds(90));

            Assert.Matches(new Regex(@"^=== .+ \(\w+\) ===$"), screen.Lines[0]);
            Assert.Contains(screen.Lines, line => Regex.IsMatch(line, @"^\s+1 \[\w+\] "));
            if (firstPage != null)
                Assert.Contains("  5 [button] Register", screen.Lines);

            await host.Quit();
            Assert.Equal(0, host.ExitCode);
            Assert.True(File.Exists(Path.Combine(host.Data, "data", package, "files", "VersionedBlob.db3")), "the app's database is not in its files folder");
        }
    }
}
