/*
 * Creates the page's XAML-defined layout and binds it to the payment-regulation view model
 * supplied by ViewModelLocator.
 */
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BELNEREN.Patient.ViewModel;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentPaymentRegulationPage : ContentPage
    {
        public AppointmentPaymentRegulationPage()
        {
            InitializeComponent();

            // XAML bindings resolve against this object once it is assigned.
            BindingContext = ViewModelLocator.AppointmentPaymentRegulation;
        }
    }
}
