// Stand-in for Mono.Android (the Android API): Context, Application.Context, Activity.FinishAffinity,
// PackageManager reading the app's AndroidManifest.xml, GradientDrawable, ColorStateList,
// Android.Graphics.Color, Android.Resource.Attribute and ResourceIdManager, as the Droid files call them.
using System;
using System.IO;
using System.Xml.Linq;
using Android.Content.PM;

namespace Android.Content
{
    /// <summary>The app's context; its package is the one in the app's manifest.</summary>
    public class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => PackageManager.ReadManifest().Attribute("package").Value;
    }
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

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The resource ids are compiled in as constants; there are no library ids to update here.
        public static void UpdateIdValues() { }
    }
}
