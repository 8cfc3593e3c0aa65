using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>An entry with a rounded border and inner padding; the platform renderer draws them.</summary>
    public class EntryEx : Entry
    {
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(EntryEx), 0);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryEx), Color.Default);

        public static readonly BindableProperty BorderColorFocusedProperty =
            BindableProperty.Create(nameof(BorderColorFocused), typeof(Color), typeof(EntryEx), Color.Default);

        public static readonly BindableProperty LeftPaddingProperty =
            BindableProperty.Create(nameof(LeftPadding), typeof(int), typeof(EntryEx), 0);

        public static readonly BindableProperty RightPaddingProperty =
            BindableProperty.Create(nameof(RightPadding), typeof(int), typeof(EntryEx), 0);

        public int BorderRadius
        {
            get => (int)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color BorderColorFocused
        {
            get => (Color)GetValue(BorderColorFocusedProperty);
            set => SetValue(BorderColorFocusedProperty, value);
        }

        public int LeftPadding
        {
            get => (int)GetValue(LeftPaddingProperty);
            set => SetValue(LeftPaddingProperty, value);
        }

        public int RightPadding
        {
            get => (int)GetValue(RightPaddingProperty);
            set => SetValue(RightPaddingProperty, value);
        }
    }
}
