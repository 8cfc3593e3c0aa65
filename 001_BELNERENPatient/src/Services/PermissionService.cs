/*
 * Checks and, when needed, requests runtime permissions through Xamarin.Essentials, for location
 * while the app is in use and for writing to storage.
 */
using System.Threading.Tasks;
using BELNEREN.Patient.Services.Interfaces;
using Xamarin.Common.Testing;
using Xamarin.Essentials;

namespace BELNEREN.Patient.Services
{
    [ExcludeFromCoverage]
    public class PermissionService : IPermissionService
    {
        /// <summary>
        /// The user is asked only when the status is not already Granted; the result is true only
        /// if the status is Granted afterwards, so a denial or any other status yields false.
        /// </summary>
        public async Task<bool> VerifyLocationPermission()
        {
            var permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (permissionStatus != PermissionStatus.Granted)
            {
                permissionStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            }

            return permissionStatus == PermissionStatus.Granted;
        }

        public async Task<bool> VerifyStoragePermission()
        {
            var permissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (permissionStatus != PermissionStatus.Granted)
            {
                permissionStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            return permissionStatus == PermissionStatus.Granted;
        }
    }
}
