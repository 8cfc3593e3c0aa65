/*
 * Builds the XAML view, binds it to the payment-selection view model taken from the locator, and
 * passes that view model the appointment registration the page was opened with.
 */
#pragma warning disable CS0108 // This member hides inherited member
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentSelectPaymentPage : ContentPage
    {
        public AppointmentSelectPaymentPage(AppointmentRegistrationDto item)
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.AppointmentSelectPayment;

            // Runs after BindingContext is set, so the page's bindings already target this view
            // model when it gets the item.
            ViewModelLocator.AppointmentSelectPayment.OnParameterArrivedAsync(item);
        }
    }
}
