/*
 * Shows a registration's insurance details through the view model from ViewModelLocator, handing
 * it the registration item when the page is built and clearing its payer when the page leaves the
 * screen.
 */
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentInsuranceInfoPage : ContentPage
    {
        public AppointmentInsuranceInfoPage(AppointmentRegistrationDto item)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentInsuranceInfo;
            // The returned task is not awaited, so the constructor finishes before the view model
            // has handled the item.
            ViewModelLocator.AppointmentInsuranceInfo.OnParameterArrivedAsync(item);
            
        }   

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sets Payer to an empty PayerContractDto so the view model keeps no selected payer
            // after this page closes.
            ViewModelLocator.AppointmentInsuranceInfo.Payer = new PayerContractDto();
        }
    }
}
