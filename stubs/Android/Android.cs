// Stand-in for Mono.Android (the Android API): Context, Application.Context, Activity (OnCreate,
// FinishAffinity, ActivityAttribute), Bundle, Intent and CalendarContract, PackageManager reading the
// app's AndroidManifest.xml, GradientDrawable, ColorStateList, Android.Graphics.Color,
// Android.Resource.Attribute, ResourceIdManager and Java.Util.Locale, as the Droid files call them.
// The device's calendar app is here too: an insert Intent for the calendar's events prints the event
// as the calendar receives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Provider;

namespace Android.Content
{
    /// <summary>The app's context; its package is the one in the app's manifest.</summary>
    public class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => PackageManager.ReadManifest().Attribute("package").Value;

        /// <summary>
        /// Starts the activity that handles the intent. The device has one such app, its calendar,
        /// which receives new events (ACTION_INSERT on the calendar's events) and prints them.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Action != Intent.ActionInsert || intent.Data?.ToString() != CalendarContract.Events.ContentUri.ToString())
                throw new ActivityNotFoundException("No Activity found to handle " + intent.Action + " " + intent.Data);
            DateTime Time(string name) => DateTimeOffset.FromUnixTimeMilliseconds(intent.GetLongExtra(name, 0)).LocalDateTime;
            StandIn.Device.Print($"[calendar] {intent.GetStringExtra(CalendarContract.EventsColumns.Title)}: "
                + $"{Time(CalendarContract.ExtraEventBeginTime):yyyy-MM-dd HH:mm}-{Time(CalendarContract.ExtraEventEndTime):HH:mm}, "
                + intent.GetStringExtra(CalendarContract.EventsColumns.EventLocation));
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>An action to be done by another activity, with its data and extras.</summary>
    public class Intent
    {
        public const string ActionInsert = "android.intent.action.INSERT";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action) { Action = action; }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, long value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }

        public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
    }
}

namespace Android.Net
{
    public sealed class Uri
    {
        private readonly string text;

        private Uri(string text) { this.text = text; }

        public static Uri Parse(string text) => new Uri(text);

        public override string ToString() => text;
    }
}

namespace Android.Provider
{
    public sealed class CalendarContract
    {
        public const string ExtraEventBeginTime = "beginTime";
        public const string ExtraEventEndTime = "endTime";

        public sealed class Events
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events");
        }

        public static class EventsColumns
        {
            public const string Title = "title";
            public const string EventLocation = "eventLocation";
        }
    }
}

namespace Android.OS
{
    /// <summary>The saved state an activity is created with (none on a fresh start).</summary>
    public sealed class Bundle { }
}

namespace Android.Content.PM
{
    /// <summary>Reads the installed app's AndroidManifest.xml, as a phone reads it from the package.</summary>
    public class PackageManager
    {
        /// <summary>Where the manifest is read from; by default beside the program (the Droid project copies it there).</summary>
        public static string ManifestPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");

        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal XElement ReadManifest() => XDocument.Load(ManifestPath).Root;

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = ReadManifest();
            if (packageName != manifest.Attribute("package").Value)
                throw new ArgumentException("Package not installed: " + packageName, nameof(packageName));
            return new PackageInfo
            {
                VersionName = manifest.Attribute(AndroidNs + "versionName").Value,
                VersionCode = int.Parse(manifest.Attribute(AndroidNs + "versionCode").Value),
            };
        }
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }
}

namespace Android.App
{
    public static class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>What FinishAffinity does: the host sets it; by default the program ends.</summary>
        public Action OnFinishAffinity { get; set; } = () => Environment.Exit(0);

        public void FinishAffinity() => OnFinishAffinity();

        /// <summary>What the system calls to create the activity (Android's performCreate): runs OnCreate.</summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
    }

    /// <summary>Declares an activity; MainLauncher marks the one the launcher starts.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}

namespace Android.Graphics
{
    /// <summary>An ARGB colour, used as an int.</summary>
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public static implicit operator int(Color color) => color.argb;
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : IDisposable
    {
        // Nothing is held outside managed memory here.
        public void Dispose() { }
    }

    /// <summary>Records what is set on it, so it can be inspected.</summary>
    public class GradientDrawable : Drawable
    {
        public int FillColor { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Android.Content.Res.ColorStateList StrokeColor { get; private set; }

        public void SetColor(int argb) => FillColor = argb;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Android.Content.Res.ColorStateList colors)
        {
            StrokeWidth = width;
            StrokeColor = colors;
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>Colours by view state: the first state set that matches gives the colour.</summary>
    public class ColorStateList
    {
        public int[][] States { get; }
        public int[] Colors { get; }

        public ColorStateList(int[][] states, int[] colors)
        {
            States = states;
            Colors = colors;
        }
    }
}

namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            // android.R.attr ids
            public const int StateFocused = 0x0101009c;
            public const int StateEnabled = 0x0101009e;
        }
    }
}

namespace Java.Util
{
    /// <summary>The device's locale: this stand-in device is a Polish phone (pl_PL).</summary>
    public sealed class Locale
    {
        private readonly string tag;

        private Locale(string tag) { this.tag = tag; }

        public static Locale Default { get; } = new Locale("pl-PL");

        public string ToLanguageTag() => tag;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The resource ids are compiled in as constants; there are no library ids to update here.
        public static void UpdateIdValues() { }
    }
}
