// Stand-ins for Plugin.Connectivity, Plugin.Settings, Plugin.FirebasePushNotification,
// Plugin.Geolocator, ModernHttpClient and GeoCoordinatePortable: called members only.
// Connectivity, settings storage and the position come from the device (StandIn.Device).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        private class DeviceConnectivity : Abstractions.IConnectivity
        {
            public bool IsConnected => StandIn.Device.IsConnected;
        }

        public static Abstractions.IConnectivity Current { get; } = new DeviceConnectivity();
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private class DeviceSettings : Abstractions.ISettings
        {
            public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
            {
                lock (StandIn.Device.Settings)
                    return StandIn.Device.Settings.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
            }

            public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
            {
                lock (StandIn.Device.Settings)
                    StandIn.Device.Settings[key] = value;
                return true;
            }
        }

        public static Abstractions.ISettings Current { get; } = new DeviceSettings();
    }
}

namespace Plugin.FirebasePushNotification.Abstractions
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public string Identifier { get; set; }
        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }

    public interface IFirebasePushNotification
    {
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
        void Subscribe(string topic);
        void UnsubscribeAll();
    }
}

namespace Plugin.FirebasePushNotification
{
    using Abstractions;

    public static class CrossFirebasePushNotification
    {
        /// <summary>No push service is reached here: topics are only kept.</summary>
        private class Topics : IFirebasePushNotification
        {
            private readonly HashSet<string> topics = new HashSet<string>();
            public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
            public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
            /// <summary>
            /// None of the four events is ever raised in this stub, so handlers attached to them
            /// are never called.
            /// </summary>
            public void Subscribe(string topic) { lock (topics) topics.Add(topic); }
            public void UnsubscribeAll() { lock (topics) topics.Clear(); }
        }

        public static IFirebasePushNotification Current { get; } = new Topics();
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position() { }
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Abstractions;

    public static class CrossGeolocator
    {
        private class DeviceGeolocator : IGeolocator
        {
            /// <summary>
            /// Always true here, and geolocation counts as enabled once the device's latitude is
            /// set; the real plugin asks the platform's location services.
            /// </summary>
            public bool IsGeolocationAvailable => true;
            public bool IsGeolocationEnabled => StandIn.Device.Latitude.HasValue;

            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                // This stub throws before any task is made when no position is set, and it ignores
                // timeout, token and includeHeading.
                if (!StandIn.Device.Latitude.HasValue || !StandIn.Device.Longitude.HasValue)
                    throw new InvalidOperationException("No position is known.");
                return Task.FromResult(new Position(StandIn.Device.Latitude.Value, StandIn.Device.Longitude.Value));
            }
        }

        public static IGeolocator Current { get; } = new DeviceGeolocator();
    }
}

namespace ModernHttpClient
{
    /// <summary>The platform's native HTTP stack; here the managed one.</summary>
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}

namespace GeoCoordinatePortable
{
    public class GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>Great-circle distance in metres.</summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            const double earthRadius = 6376500.0;
            double lat1 = Latitude * Math.PI / 180, lat2 = other.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (other.Longitude - Longitude) * Math.PI / 180;
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return earthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
