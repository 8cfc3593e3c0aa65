// Stand-in for Xamarin.Essentials (served, but its netstandard build throws for every device
// call): permissions are granted, the position is the device's, and opened addresses are printed.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission { }
        public class LocationWhenInUse : BasePermission { }
        public class StorageWrite : BasePermission { }

        /// <summary>
        /// Every permission counts as granted here and nothing is asked; on a device the status
        /// comes from the platform.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => Task.FromResult(PermissionStatus.Granted);
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
            => Task.FromResult(StandIn.Device.Latitude.HasValue && StandIn.Device.Longitude.HasValue
                ? new Location(StandIn.Device.Latitude.Value, StandIn.Device.Longitude.Value) : null);
    }

    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            StandIn.Device.Print($"[open] {uri}");
            return Task.FromResult(true);
        }
    }
}
