/*
 * Page that binds to the WebPDF view model from ViewModelLocator and passes its constructor's url
 * on to that view model.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views
{
    [Xamarin.Common.Testing.ExcludeFromCoverageAttribute]
    public partial class WebPDFPage : ContentPage
    {
        public WebPDFPage(string url)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.WebPDF;
            // Runs after InitializeComponent and the binding, so the XAML bindings exist when the
            // url arrives.
            ViewModelLocator.WebPDF.OnParametersArrived(url);
        }
    }
}
