using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>A button with rounded corners; the platform renderer draws the border.</summary>
    public class RoundedButton : Button
    {
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(RoundedButton), 0);

        /// <summary>Whether the renderer shows the text in capitals, as Android buttons do.</summary>
        public static readonly BindableProperty IsTextCapProperty =
            BindableProperty.Create(nameof(IsTextCap), typeof(bool), typeof(RoundedButton), true);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(RoundedButton), TextAlignment.Center);

        public int BorderRadius
        {
            get => (int)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        public bool IsTextCap
        {
            get => (bool)GetValue(IsTextCapProperty);
            set => SetValue(IsTextCapProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
    }
}
