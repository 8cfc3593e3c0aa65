using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>A web view that shows the local file at Uri (a PDF); the platform renderer loads it.</summary>
    public class WebViewEx : WebView
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(WebViewEx), default(string));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
