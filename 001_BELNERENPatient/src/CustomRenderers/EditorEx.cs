using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>An editor with a rounded border, inner padding and a placeholder colour; the platform renderer draws them.</summary>
    public class EditorEx : Editor
    {
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(EditorEx), 0);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EditorEx), Color.Default);

        public static readonly BindableProperty BorderColorFocusedProperty =
            BindableProperty.Create(nameof(BorderColorFocused), typeof(Color), typeof(EditorEx), Color.Default);

        public static readonly BindableProperty PlaceHolderColorProperty =
            BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(EditorEx), Color.Default);

        public static readonly BindableProperty LeftPaddingProperty =
            BindableProperty.Create(nameof(LeftPadding), typeof(int), typeof(EditorEx), 0);

        public static readonly BindableProperty RightPaddingProperty =
            BindableProperty.Create(nameof(RightPadding), typeof(int), typeof(EditorEx), 0);

        public static readonly BindableProperty TopPaddingProperty =
            BindableProperty.Create(nameof(TopPadding), typeof(int), typeof(EditorEx), 0);

        public static readonly BindableProperty BottomPaddingProperty =
            BindableProperty.Create(nameof(BottomPadding), typeof(int), typeof(EditorEx), 0);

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

        public Color PlaceHolderColor
        {
            get => (Color)GetValue(PlaceHolderColorProperty);
            set => SetValue(PlaceHolderColorProperty, value);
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

        public int TopPadding
        {
            get => (int)GetValue(TopPaddingProperty);
            set => SetValue(TopPaddingProperty, value);
        }

        public int BottomPadding
        {
            get => (int)GetValue(BottomPaddingProperty);
            set => SetValue(BottomPaddingProperty, value);
        }
    }
}
