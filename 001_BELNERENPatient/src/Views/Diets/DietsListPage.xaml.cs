/*
 * Builds the diets list page from its markup, then binds it to the locator's DietsList view model.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Diets
{
    [ExcludeFromCoverage]
    public partial class DietsListPage
    {
        public DietsListPage()
        {
            InitializeComponent();
            BindingContext = ViewModel.ViewModelLocator.DietsList;
        }
    }
}
