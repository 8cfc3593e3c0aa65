/*
 * Xamarin.Forms page that binds to the confirmation view model from ViewModelLocator and asks it
 * to reload whenever the page appears.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Confirmation
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        public ConfirmationPage()
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.ConfirmationViewModel;
        }

        protected override void OnAppearing()
        {
            // Reloading here refreshes the view each time the page is shown again, not only when
            // it is first constructed.
            ViewModelLocator.ConfirmationViewModel.ReloadView();
        }
    }
}
