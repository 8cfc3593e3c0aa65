using System;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Networking;
using BELNEREN.Patient.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using ClinicServer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorneTra.Tests
{
    /// <summary>
    /// The server stand-in started in-process on a free loopback port, with fresh seed data, and
    /// the app's settings pointed at it.
    /// </summary>
    public sealed class StandInServer : IAsyncDisposable
    {
        public const string Pesel = "85031201837", Password = "Haslo123!";
        /// <summary>A loopback address nothing answers on: the app's server, unreachable.</summary>
        public const string Unreachable = "http://127.0.0.1:1";

        private readonly WebApplication app;

        private StandInServer(WebApplication app)
        {
            this.app = app;
            Url = app.Urls.First();
            StandIn.Device.Settings.Clear();
            StandIn.Device.IsConnected = true;
            Settings.ServerUrl = Url;
            Settings.DirectionsUrl = Url;
            Settings.VersionUrl = Url;
        }

        public string Url { get; }
        /// <summary>The server's state.</summary>
        public Db Db => app.Services.GetRequiredService<Db>();
        public SettingService Settings { get; } = new SettingService();
        public NetworkClient Client => new NetworkClient(Plugin.Connectivity.CrossConnectivity.Current, Settings);

        public static StandInServer Start() => new StandInServer(ServerHost.Start("http://127.0.0.1:0"));

        /// <summary>Stores the session of a logged-in patient as the log-in does.</summary>
        public void LogIn(string pesel = Pesel, string password = Password)
        {
            Settings.Pesel = pesel;
            Settings.ParentPesel = pesel;
            Settings.Token = BELNEREN.Patient.Helpers.TokenHelper.GenerateToken(pesel, password);
        }

        /// <summary>Runs the app on the stand-in phone against this server (the app starts once a process).</summary>
        public void StartPhone()
        {
            Phone.Platform.Start(Url);
            Phone.Platform.WaitIdle();
            Phone.Platform.TakePrinted();
        }

        /// <summary>A new view model (on the UI thread) with the services the app registered, as SimpleIoc makes it.</summary>
        public static T Create<T>()
        {
            var constructor = typeof(T).GetConstructors().Single();
            return Phone.Platform.Run(() => (T)constructor.Invoke(constructor.GetParameters()
                .Select(p => GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetService(p.ParameterType)).ToArray()));
        }

        public async ValueTask DisposeAsync() => await app.StopAsync();
    }
}
