using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views
{
    /// <summary>
    /// A page's top bar: a back arrow bound to the page's GoBackCommand, the Title and the logo.
    /// </summary>
    [ExcludeFromCoverage]
    public partial class ToolbarNormal : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ToolbarNormal), string.Empty);

        public ToolbarNormal()
        {
            InitializeComponent();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
