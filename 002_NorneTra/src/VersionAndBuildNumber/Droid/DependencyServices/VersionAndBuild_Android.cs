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
            // Only the part after "1.0." is compared, so "1.0.27" becomes 27. A version with any
            // other prefix, such as "2.1.3", makes Int32.Parse throw.
            string NewversionStr = versionStr.Replace("1.0.", "");
            var actualVersion = Int32.Parse(NewversionStr);

            var actualBuild = GetBuildNumber();
            string NewactualBuild = actualBuild.Replace("1.0.", "");
            var actualBuildversion = Int32.Parse(NewactualBuild);

            string NewstoreVersion = storeVersion.Replace("1.0.", "");
            var newversion = Int32.Parse(NewstoreVersion);
            // The version is invalid only when the store's number is higher. An equal or lower
            // store number counts as valid.
            if (newversion > actualVersion)
                return false;
            else
                return true;
        }
    }
}
