/*
 * Page that binds to the locator's kids-account details view model and passes it the pesel it was
 * opened with.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Kids
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageKidsAccountsDetailsPage : ContentPage
    {
        public ManageKidsAccountsDetailsPage(string pesel)
        {
            InitializeComponent();
            
            BindingContext = ViewModelLocator.ManageKidsAccountsDetails;
            // The pesel is handed over only after the binding context is set.
            ViewModelLocator.ManageKidsAccountsDetails.OnParameterArrivedAsync(pesel);
        }
    }
}
