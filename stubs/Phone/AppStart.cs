// Stand-in for the app's Android activity (MainActivity): it sets Forms.Context to itself, points
// the app at the server stand-in, tells the store plugin the installed version (the manifest's
// versionName) and loads App; FinishAffinity ends the app.
using System;
using Xamarin.Forms;

namespace Phone
{
    public static partial class Platform
    {
        /// <summary>The settings (Plugin.Settings keys) that hold the server's and the directions service's address.</summary>
        public const string ServerUrlKey = "server_url_key";
        public const string DirectionsUrlKey = "directions_url_key";

        /// <summary>The phone's activity (Forms.Context).</summary>
        public static Android.App.Activity Activity { get; private set; }

        /// <summary>
        /// Points the app at <paramref name="serverUrl"/> (server and directions), installs the platform
        /// and creates BELNEREN.Patient.App on the UI thread; returns once it is created. Later calls only
        /// point the running app at the address.
        /// </summary>
        public static Application Start(string serverUrl)
        {
            PointAt(serverUrl);
            lock (Gate)
            {
                AddAssemblies(typeof(BELNEREN.Patient.App).Assembly,
                    typeof(VersionAndBuildNumber.Droid.DependencyServices.VersionAndBuild_Android).Assembly);
                if (StandIn.Device.InstalledVersion == null)
                {
                    // The installed version, as the store plugin reads it: the manifest's versionName.
                    var context = Android.App.Application.Context;
                    try { StandIn.Device.InstalledVersion = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName; }
                    catch (System.IO.IOException) { }
                }
                // The platform services the app takes from SimpleIoc, as MainActivity registers them.
                if (!GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.IsRegistered<BELNEREN.Patient.Dependency.ICalendarAppointment>())
                    GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<BELNEREN.Patient.Dependency.ICalendarAppointment, DeviceCalendar>();
                if (Activity == null)
                {
                    Activity = new Android.App.Activity { OnFinishAffinity = CloseApp };
                    Xamarin.Forms.Forms.Context = Activity;
                }
            }
            return Start(() => new BELNEREN.Patient.App());
        }

        /// <summary>Sets the server's and the directions service's address in the device's settings.</summary>
        public static void PointAt(string serverUrl)
        {
            lock (StandIn.Device.Settings)
            {
                StandIn.Device.Settings[ServerUrlKey] = serverUrl;
                StandIn.Device.Settings[DirectionsUrlKey] = serverUrl;
            }
        }
    }
}
