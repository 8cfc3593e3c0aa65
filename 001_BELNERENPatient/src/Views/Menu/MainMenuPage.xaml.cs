/*
 * Code-behind for the main menu page: binds it to the locator's main-menu view model, then
 * refreshes that model's subaccount on every appearance.
 */
using Xamarin.Common.Testing;
using BELNEREN.Patient.ViewModel;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Menu
{
    [ExcludeFromCoverage]
    public partial class MainMenuPage : ContentPage
    {
        public MainMenuPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.MainMenu;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called on each appearance rather than in the constructor, so returning to the menu
            // refreshes again.
            ViewModelLocator.MainMenu.RefreshSubbaccount();
        }
    }
}
