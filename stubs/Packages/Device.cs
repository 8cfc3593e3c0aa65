// Stand-in: the device services that the real packages reach on a phone (dialogs, position,
// settings storage, fingerprint sensor, store, launcher). The host (stubs/Phone or a test)
// sets these hooks; by default they answer as a phone with nothing typed would.
using System;
using System.Collections.Generic;

namespace StandIn
{
    public static class Device
    {
        /// <summary>Prints a line of what the device shows.</summary>
        public static Action<string> Print = Console.WriteLine;
        /// <summary>Reads the user's answer to a dialog; null when nothing is typed.</summary>
        public static Func<string> ReadAnswer = () => null;
        /// <summary>The phone's one position (latitude, longitude), set with `gps`.</summary>
        public static double? Latitude, Longitude;
        /// <summary>Whether the phone is online.</summary>
        public static bool IsConnected = true;
        /// <summary>The settings storage of the device.</summary>
        public static readonly Dictionary<string, object> Settings = new Dictionary<string, object>();
        /// <summary>The installed app's version (its manifest's versionName); the host sets it.</summary>
        public static string InstalledVersion;
    }
}
