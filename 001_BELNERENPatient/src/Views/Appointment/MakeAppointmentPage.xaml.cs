/*
 * Code-behind for a compiled XAML page that takes its binding context from the locator's
 * appointment view model and asks that model to refresh whenever the page appears.
 */
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAppointmentPage : ContentPage
    {
        public MakeAppointmentPage()
        {
            InitializeComponent();
            BindingContext = ViewModel.ViewModelLocator.MakeAppointment;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only at construction, so returning to the page
            // refreshes it again.
            ViewModel.ViewModelLocator.MakeAppointment.OnRefreashView();
        }
    }
}
