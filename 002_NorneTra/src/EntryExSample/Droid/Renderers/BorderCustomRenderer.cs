/*
 * Builds an Android GradientDrawable to use as a bordered background, with a fill color, optional
 * rounded corners and a stroke whose color depends on focus. Each call to GetBorderBackground
 * disposes the drawable made by the previous call before creating a new one, so only the most
 * recently returned drawable stays usable. Dispose releases that last drawable.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using NorneTra.Droid;
using static Android.Graphics.Drawables.GradientDrawable;

namespace EntryExSample.Droid.Renderers
{
    public class BorderCustomRenderer : IDisposable
    {
        private GradientDrawable _background;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _background != null)
            {
                _background.Dispose();
                _background = null;
            }
        }

        public Drawable GetBorderBackground(Color borderColorFocused, Color borderColorActive, Color backgroundColor, float borderWidth, float borderRadius)
        {
            if (_background != null)
            {
                _background.Dispose();
                _background = null;
            }

            // Negative sizes clamp to 0, and a size of 0 skips the corner radius and the stroke
            // below.
            borderWidth = borderWidth > 0 ? borderWidth : 0;
            borderRadius = borderRadius > 0 ? borderRadius : 0;
            // Color.Default becomes Transparent, and a transparent focused color also turns off
            // the stroke.
            borderColorFocused = borderColorFocused != Color.Default ? borderColorFocused : Color.Transparent;
            backgroundColor = backgroundColor != Color.Default ? backgroundColor : Color.Transparent;

            float pixelBorderWidth = Forms.Context.ToPixels(borderWidth);
            float pixelCornerRadius = Forms.Context.ToPixels(borderRadius);

            _background = new GradientDrawable();
            _background.SetColor(backgroundColor.ToAndroid());
            if (pixelCornerRadius > 0)
            {
                _background.SetCornerRadius(pixelCornerRadius);
            }

            // A state list uses its first matching entry, so the focused entry must come first. A
            // focused view is also enabled and would otherwise get the active color.
            ColorStateList borderColors = new ColorStateList(new int[][]{
                new int[] {Android.Resource.Attribute.StateFocused}, // Focused
                new int[] {Android.Resource.Attribute.StateEnabled}, // enabled
            },
            new int[] {
                borderColorFocused.ToAndroid(),
                borderColorActive.ToAndroid()
            });
            if (borderColorFocused != Color.Transparent && pixelBorderWidth > 0)
            {
                try
                {
                    _background.SetStroke((int)pixelBorderWidth, borderColors);
                }
                catch (Exception)
                {
                    // If SetStroke throws, the fill becomes light gray and no border is drawn.
                    _background.SetColor(Color.LightGray.ToAndroid());
                }
            }

            return _background;
        }
    }
}
