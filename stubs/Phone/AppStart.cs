// Stand-in for Android starting the app: it points the app at the server stand-in, tells the store
// plugin the installed version (the manifest's versionName), creates the app's launcher activity (the
// class marked MainLauncher = true, which Xamarin's build writes into the manifest) and runs its
// OnCreate; the App that the activity loads is shown. FinishAffinity ends the app.
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    public static partial class Platform
    {
        /// <summary>The settings (Plugin.Settings keys) that hold the server's, the directions service's and the current-version file's address.</summary>
        public const string ServerUrlKey = "server_url_key";
        public const string DirectionsUrlKey = "directions_url_key";
        public const string VersionUrlKey = "version_url_key";

        /// <summary>The app's assembly of Android parts, which holds its activities.</summary>
        private static readonly Assembly DroidAssembly = Assembly.Load("NorneTra.Droid");

        /// <summary>The app's launcher activity last created (Forms.Context).</summary>
        public static Android.App.Activity Activity { get; private set; }

        /// <summary>
        /// Points the app at <paramref name="serverUrl"/> (server, directions and current version), installs the platform
        /// and starts the app through its launcher activity on the UI thread; returns once it is created.
        /// Later calls only point the running app at the address.
        /// </summary>
        public static Application Start(string serverUrl)
        {
            PointAt(serverUrl);
            lock (Gate)
            {
                AddAssemblies(typeof(BELNEREN.Patient.App).Assembly, DroidAssembly);
                if (StandIn.Device.InstalledVersion == null)
                {
                    // The installed version, as the store plugin reads it: the manifest's versionName.
                    var context = Android.App.Application.Context;
                    try { StandIn.Device.InstalledVersion = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName; }
                    catch (System.IO.IOException) { }
                }
            }
            return Run(() => started ?? Launch());
        }

        /// <summary>
        /// As the launcher does when the app's icon is tapped: creates the launcher activity, runs its
        /// OnCreate and returns the application it loaded.
        /// </summary>
        public static Application Launch() => Run(() =>
        {
            var type = DroidAssembly.GetTypes().Single(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(type);
            activity.OnFinishAffinity = CloseApp;
            activity.OnLoadApplication = Load;
            Activity = activity;
            activity.PerformCreate(null);
            return started;
        });

        /// <summary>Sets the server's, the directions service's and the current-version file's address in the device's settings.</summary>
        public static void PointAt(string serverUrl)
        {
            lock (StandIn.Device.Settings)
            {
                StandIn.Device.Settings[ServerUrlKey] = serverUrl;
                StandIn.Device.Settings[DirectionsUrlKey] = serverUrl;
                StandIn.Device.Settings[VersionUrlKey] = serverUrl;
            }
        }
    }
}
