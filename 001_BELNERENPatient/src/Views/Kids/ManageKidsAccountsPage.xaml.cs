/*
 * Xamarin.Forms page code-behind that binds to a view model taken from the locator and asks it to
 * prepare its view each time the page appears.
 */
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.CustomRenderers;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Kids
{
    [ExcludeFromCoverage]
    public partial class ManageKidsAccountsPage : ContentPage
    {
        public ManageKidsAccountsPage()
        {
            InitializeComponent();
            // The same locator property is read again in OnAppearing, so that preparation acts on
            // the bound view model if the locator returns the same instance.
            BindingContext = ViewModelLocator.ManageKidsAccounts;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModelLocator.ManageKidsAccounts.OnPrepareViewAsync();
        }

    }
}
