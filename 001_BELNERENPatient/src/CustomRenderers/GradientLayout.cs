using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>The direction in which a GradientLayout blends its colours.</summary>
    public enum GradientColorGridMode
    {
        ToBottomRight
    }

    /// <summary>
    /// A grid painted with a gradient of ColorsList (comma-separated hex colours) in the direction
    /// Mode gives; the platform renderer paints it.
    /// </summary>
    public class GradientLayout : Grid
    {
        public static readonly BindableProperty ColorsListProperty =
            BindableProperty.Create(nameof(ColorsList), typeof(string), typeof(GradientLayout), string.Empty);

        public static readonly BindableProperty ModeProperty =
            BindableProperty.Create(nameof(Mode), typeof(GradientColorGridMode), typeof(GradientLayout), GradientColorGridMode.ToBottomRight);

        public string ColorsList
        {
            get => (string)GetValue(ColorsListProperty);
            set => SetValue(ColorsListProperty, value);
        }

        public GradientColorGridMode Mode
        {
            get => (GradientColorGridMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }
    }
}
