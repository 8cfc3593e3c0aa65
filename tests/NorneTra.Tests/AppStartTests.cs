using System;
using System.IO;
using System.Threading.Tasks;
using BELNEREN.Patient.ViewModel.Login;
using BELNEREN.Patient.Views.Login;
using Phone;
using Xunit;

namespace NorneTra.Tests
{
    public class AppStartTests
    {
        [Fact]
        public async Task The_app_starts_with_the_login_page_on_top()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();

            Assert.IsType<LoginPage>(Platform.TopPage);
            var screen = Platform.Show();
            Assert.Contains(screen, l => l.Contains("[entry] PESEL"));
            Assert.Contains(screen, l => l.Contains("[button] Zaloguj się"));
        }

        [Fact]
        public async Task A_store_version_above_the_installed_one_closes_the_app_and_an_equal_one_does_not()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            var storeFile = Path.Combine(AppContext.BaseDirectory, "store-version.txt");
            var storeText = File.ReadAllText(storeFile);
            var installed = Version.Parse(StandIn.Device.InstalledVersion);
            var exits = 0;
            var finish = Platform.Activity.OnFinishAffinity;
            Platform.Activity.OnFinishAffinity = () => exits++;
            try
            {
                File.WriteAllText(storeFile, installed.ToString());
                StandInServer.Create<LoginViewModel>();
                Platform.WaitIdle();
                Assert.Equal(0, exits);

                File.WriteAllText(storeFile, new Version(installed.Major, installed.Minor, installed.Build + 1).ToString());
                StandInServer.Create<LoginViewModel>();
                Platform.WaitIdle();
                Assert.Equal(1, exits);
                Assert.Contains(Platform.TakePrinted(), l => l.Contains("Przestarzała wersja aplikacji"));
            }
            finally
            {
                Platform.Activity.OnFinishAffinity = finish;
                File.WriteAllText(storeFile, storeText);
            }
        }
    }
}
