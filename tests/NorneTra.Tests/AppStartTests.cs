/*
 * Checks the app's start-up and its store-version check by driving it through Platform and
 * StandInServer. Each test starts a server with await using, so it is disposed when the test ends,
 * and then starts the phone. The version checks rewrite store-version.txt beside the test binaries
 * and replace the activity's OnFinishAffinity hook with a counter, so an exit of the app is
 * counted rather than carried out. A finally block puts back the file's text and the hook, so
 * later tests see both unchanged.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BELNEREN.Patient.ViewModel.Login;
using BELNEREN.Patient.Views.Login;
using NorneTra.Droid;
using Phone;
using Xunit;

namespace NorneTra.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task The_app_starts_through_its_launcher_activity_with_the_login_page_on_top()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            // Launch runs again after StartPhone, so the checks below see the activity and top
            // page that a relaunch leaves.
            Platform.Launch(); // as when the app's icon is tapped again, after other tests moved on

            Assert.IsType<MainActivity>(Platform.Activity);
            // Assert.Same requires Forms.Context to be the very same activity object, not just one
            // of the same type.
            Assert.Same(Platform.Activity, Xamarin.Forms.Forms.Context);
            Assert.IsType<LoginPage>(Platform.TopPage);
            var screen = Platform.Show();
            Assert.Contains(screen, l => l.Contains("[entry] PESEL"));
            Assert.Contains(screen, l => l.Contains("[button] Zaloguj się"));
        }

        /// <summary>
        /// Runs the log-in page's version check with <paramref name="store"/> as the store's version
        /// ("" when the store gives none) and counts how often it ends the app.
        /// </summary>
        private static int VersionCheckExits(string store)
        {
            var storeFile = Path.Combine(AppContext.BaseDirectory, "store-version.txt");
            var storeText = File.ReadAllText(storeFile);
            var exits = 0;
            // The original hook is kept so the finally block can restore it whether the check
            // returns or throws.
            var finish = Platform.Activity.OnFinishAffinity;
            Platform.Activity.OnFinishAffinity = () => exits++;
            try
            {
                File.WriteAllText(storeFile, store);
                // Draining earlier output here means a caller's next TakePrinted holds only what
                // this check printed.
                Platform.TakePrinted();
                StandInServer.Create<LoginViewModel>();
                // WaitIdle lets the view model's asynchronous check finish before exits is read;
                // without it an exit could land after the return.
                Platform.WaitIdle();
                return exits;
            }
            finally
            {
                Platform.Activity.OnFinishAffinity = finish;
                File.WriteAllText(storeFile, storeText);
            }
        }

        private static string Newer(string version)
        {
            // Version.Parse throws on an empty or malformed string, so Newer only takes a real
            // version.
            var v = Version.Parse(version);
            // The third part goes up by one: "1.2.3" becomes "1.2.4", while a two-part "1.2" has
            // Build -1 and becomes "1.2.0".
            return new Version(v.Major, v.Minor, v.Build + 1).ToString();
        }

        [Fact]
        public async Task A_store_version_above_the_installed_one_closes_the_app_and_an_equal_one_does_not()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();

            Assert.Equal(0, VersionCheckExits(StandIn.Device.InstalledVersion));
            // A store version one build above the installed one ends the app once and prints the
            // outdated-version message.
            Assert.Equal(1, VersionCheckExits(Newer(StandIn.Device.InstalledVersion)));
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("Przestarzała wersja aplikacji"));
            // The test expects "2.0.0" to be above the installed version.
            Assert.Equal(1, VersionCheckExits("2.0.0"));
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("Przestarzała wersja aplikacji"));
        }

        [Fact]
        public async Task Without_a_store_version_the_servers_current_version_decides()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();

            // With the store file empty, the server's CurrentAndroidVersion is what the check
            // compares against.
            server.Db.CurrentAndroidVersion = StandIn.Device.InstalledVersion;
            Assert.Equal(0, VersionCheckExits(""));
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.Contains("[unhandled]") || l.Contains("Przestarzała"));

            server.Db.CurrentAndroidVersion = Newer(StandIn.Device.InstalledVersion);
            Assert.Equal(1, VersionCheckExits(""));
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("Przestarzała wersja aplikacji"));

            // Offline the server's version cannot be had: the log-in page stays open.
            StandIn.Device.IsConnected = false;
            // The test expects no exit and no unhandled exception when that lookup cannot reach
            // the server.
            Assert.Equal(0, VersionCheckExits(""));
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.Contains("[unhandled]"));
        }
    }
}
