using System;
using Xamarin.Forms;
using Android.Content.PM;

using BELNEREN.Patient.Helpers;
[assembly: Xamarin.Forms.Dependency(typeof(VersionAndBuildNumber.Droid.DependencyServices.VersionAndBuild_Android))]

namespace VersionAndBuildNumber.Droid.DependencyServices
{
    public class VersionAndBuild_Android : IAppVersionAndBuild
    {
        PackageInfo _appInfo;

        public VersionAndBuild_Android()
        {
            Android.Content.Context context = Android.App.Application.Context;
            _appInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
        }

        public string GetVersionNumber()
        {
            return _appInfo.VersionName;
        }

        public string GetBuildNumber()
        {
            return _appInfo.VersionCode.ToString();
        }

        public void exitApp()
        {
            // FinishAffinity closes this activity and every activity below it in the same task.
            var activity = (Android.App.Activity)Forms.Context;
            activity.FinishAffinity();
        }

        public bool isValidVersion(string storeVersion)
        {
            var versionStr = GetVersionNumber();
            // Versions are compared part by part, so "1.0.27" is older than "1.0.28" and
            // "1.0.27" is older than "1.1.0".
            var actualVersion = Version.Parse(versionStr);

            var actualBuild = GetBuildNumber();
            string NewactualBuild = actualBuild.Replace("1.0.", "");
            var actualBuildversion = Int32.Parse(NewactualBuild);

            var newversion = Version.Parse(storeVersion);
            // The version is invalid only when the store's version is higher. An equal or lower
            // store version counts as valid.
            if (newversion > actualVersion)
                return false;
            else
                return true;
        }
    }
}
