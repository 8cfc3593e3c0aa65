/*
 * Xamarin.Forms page bound to the shared AppointmentRegisterStatus view model; the url constructor
 * also hands that url to the view model.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Forms;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Views.Appointment {
    [ExcludeFromCoverage]
	public partial class AppointmentRegisterStatusPage : ContentPage {
		public AppointmentRegisterStatusPage () {
			InitializeComponent ();
			BindingContext = ViewModelLocator.AppointmentRegisterStatus;
		}

		public AppointmentRegisterStatusPage (string url) {
			InitializeComponent ();
			BindingContext = ViewModelLocator.AppointmentRegisterStatus;
			// The constructor does not await this call, so it returns without waiting for it to
			// finish.
			ViewModelLocator.AppointmentRegisterStatus.OnParameterArrivedAsync(url);
		}
	}
}
