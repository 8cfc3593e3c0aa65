using Android.Graphics.Drawables;
using EntryExSample.Droid.Renderers;
using VersionAndBuildNumber.Droid.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace NorneTra.Tests
{
    public class DroidTests
    {
        [Fact]
        public void Border_is_stroked_only_when_a_focused_colour_is_given()
        {
            if (Forms.Context == null)
                Forms.Init(new Android.App.Activity(), null);
            using var renderer = new BorderCustomRenderer();

            var unfocused = (GradientDrawable)renderer.GetBorderBackground(Color.Default, Color.Red, Color.White, 2, 5);
            Assert.Equal(0, unfocused.StrokeWidth);
            Assert.Equal((int)Color.White.ToAndroid(), unfocused.FillColor);

            var focused = (GradientDrawable)renderer.GetBorderBackground(Color.Blue, Color.Red, Color.White, 2, 5);
            Assert.Equal((int)Forms.Context.ToPixels(2), focused.StrokeWidth);
            Assert.Equal(new int[] { Color.Blue.ToAndroid(), Color.Red.ToAndroid() }, focused.StrokeColor.Colors);
        }

        [Fact]
        public void A_store_version_above_the_manifests_is_invalid_an_equal_one_valid()
        {
            var app = new VersionAndBuild_Android();
            var installed = app.GetVersionNumber();
            var newer = "1.0." + (int.Parse(installed.Replace("1.0.", "")) + 1);

            Assert.True(app.isValidVersion(installed));
            Assert.False(app.isValidVersion(newer));
        }
    }
}
