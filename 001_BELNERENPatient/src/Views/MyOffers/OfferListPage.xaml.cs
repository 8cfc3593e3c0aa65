/*
 * Offer list page that binds to the locator's OfferList view model and has it prepare the view
 * each time the page appears.
 */
namespace BELNEREN.Patient.Views.MyOffers
{
    [global::Xamarin.Common.Testing.ExcludeFromCoverage]
    public partial class OfferListPage : global::Xamarin.Forms.ContentPage
    {
        
        public OfferListPage()
        {
            this.InitializeComponent();
            // Set once here; OnAppearing reads the locator again instead of using this
            // BindingContext.
            BindingContext = ViewModel.ViewModelLocator.OfferList;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.ViewModelLocator.OfferList.OnPrepareView();
        }
    }
}
