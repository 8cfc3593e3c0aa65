// Stand-in for Xamarin.Forms.Platform.Android (the Android side of Xamarin.Forms): Forms.Init and
// Forms.Context, FormsAppCompatActivity.LoadApplication, ContextExtensions.ToPixels and
// ColorExtensions.ToAndroid, as the Droid files call them. The platform's services and renderers
// are the host's (the phone's), which shows the application that the activity loads.
using System;
using AContext = Android.Content.Context;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The activity the app runs in, as Init was given it.</summary>
        public static AContext Context { get; private set; }

        public static void Init(AContext activity, global::Android.OS.Bundle bundle) => Context = activity;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>What LoadApplication does: the host (the phone) sets it to show the application.</summary>
        public Action<Application> OnLoadApplication { get; set; }

        protected void LoadApplication(Application application) => OnLoadApplication(application);
    }

    public static class ContextExtensions
    {
        // This stand-in device's screen has density 1, so a device-independent unit is one pixel.
        public static float ToPixels(this AContext context, float dp)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            return dp;
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color color)
        {
            int Byte(double v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            return new AColor(Byte(color.A) << 24 | Byte(color.R) << 16 | Byte(color.G) << 8 | Byte(color.B));
        }
    }
}
