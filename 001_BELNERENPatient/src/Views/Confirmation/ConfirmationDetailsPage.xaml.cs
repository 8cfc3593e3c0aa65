/*
 * Shows appointment confirmation details by binding this XAML page to the confirmation details
 * view model from the locator, optionally handing that view model an appointment.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELNEREN.Patient.Models;

namespace BELNEREN.Patient.Views.Confirmation
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationDetailsPage : ContentPage
    {
        public ConfirmationDetailsPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.ConfirmationDetailsViewModel;
        }

        public ConfirmationDetailsPage(AppointmentDto appointment)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.ConfirmationDetailsViewModel;
            // The appointment is passed after BindingContext is set, so the page is already bound
            // to the view model receiving it.
            ViewModelLocator.ConfirmationDetailsViewModel.OnParameterArrivedAsync(appointment);
        }
    }
}
