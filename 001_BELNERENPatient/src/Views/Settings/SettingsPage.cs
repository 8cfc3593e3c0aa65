/*
 * Binds a settings page to the shared Settings view model from ViewModelLocator and asks that
 * model to refresh its state every time the page appears.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Settings
{
    [ExcludeFromCoverage]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the bindings declared in the page's markup resolve
            // against this view model.
            BindingContext = ViewModelLocator.Settings;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModelLocator.Settings.OnRefreashState();
        }
    }
}
