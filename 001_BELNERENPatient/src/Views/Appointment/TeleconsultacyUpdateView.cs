/*
 * Binds the page to the locator's settings view model, hands it the appointment the page was
 * opened with, refreshes its state each time the page appears, and copies two switch toggles into
 * its confirmation flags.
 */
using Xamarin.Common.Testing;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Settings;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class TeleconsultacyUpdateView : ContentPage
    {
        public TeleconsultacyUpdateView(AppointmentRegistrationDto item)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.Settings;
            ((SettingsViewModel)BindingContext).AppointmentTransport = item;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only at construction, so the state is refreshed again
            // when the user returns to this page.
            ViewModelLocator.Settings.OnRefreashState();
        }

        /// <summary>
        /// e.Value is the switch's new position, so the flag is cleared as well as set.
        /// </summary>
        private void Switch_ToggledRegulations(object sender, ToggledEventArgs e)
        {
            ((SettingsViewModel)BindingContext).RegulationsConfirmed = e.Value;
        }

        private void Switch_ToggledCompletness(object sender, ToggledEventArgs e)
        {
            ((SettingsViewModel)BindingContext).DataCompleteConfirmation = e.Value;
        }
    }
}
