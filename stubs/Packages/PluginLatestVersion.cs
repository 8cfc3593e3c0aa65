// Stand-in for Plugin.LatestVersion. The store's version of the app is the first line of the
// file "store-version.txt" beside the running program (AppContext.BaseDirectory); without that
// file the store is not reached and the answer is "". The installed version is the device's
// StandIn.Device.InstalledVersion, which the host sets from the app's manifest (versionName).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
        Task<string> GetLatestVersionNumber();
    }
}

namespace Plugin.LatestVersion
{
    using Abstractions;

    public static class CrossLatestVersion
    {
        private class StoreVersion : ILatestVersion
        {
            private static readonly string StoreVersionFile = Path.Combine(AppContext.BaseDirectory, "store-version.txt");

            public string InstalledVersionNumber => StandIn.Device.InstalledVersion;

            public Task<string> GetLatestVersionNumber()
                => Task.FromResult(File.Exists(StoreVersionFile) ? (File.ReadLines(StoreVersionFile).FirstOrDefault() ?? "").Trim() : "");
        }

        public static ILatestVersion Current { get; } = new StoreVersion();
    }
}
