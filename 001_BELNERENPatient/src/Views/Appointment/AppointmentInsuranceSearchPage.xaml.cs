/*
 * Builds the insurance search page for an appointment, binds it to the view model from the
 * ViewModelLocator, and passes that view model the appointment registration the page was opened
 * with.
 */
using BELNEREN.Patient.ViewModel;

namespace BELNEREN.Patient.Views.Appointment
{
    [Xamarin.Common.Testing.ExcludeFromCoverage]
    public partial class AppointmentInsuranceSearchPage
    {
        public AppointmentInsuranceSearchPage(Models.APIModels.AppointmentRegistrationDto item)
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.InsuranceSearchViewModel;

            ViewModelLocator.InsuranceSearchViewModel.OnParametersArrived(item);
        }
    }
}
