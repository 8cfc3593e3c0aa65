/*
 * Builds the page from its XAML, then binds it to the view model that
 * ViewModelLocator.ThanksForResetPass supplies.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Login
{
    [ExcludeFromCoverage]
    public partial class ThanksForResetPassPage: ContentPage
    {
        public ThanksForResetPassPage() {
            InitializeComponent();
            BindingContext = ViewModelLocator.ThanksForResetPass;
        }
    }
}
