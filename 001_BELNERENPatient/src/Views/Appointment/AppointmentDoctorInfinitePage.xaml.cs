/*
 * Page bound to ViewModelLocator.AppointmentDoctorsInfinite; the second constructor also hands a
 * MakeAppointmentCarryModel to that view model after binding.
 */
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.Models;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
	[ExcludeFromCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentDoctorInfinitePage : ContentPage
	{
		public AppointmentDoctorInfinitePage()
		{
			InitializeComponent();
			BindingContext = ViewModelLocator.AppointmentDoctorsInfinite;
		}

		/// <summary>
		/// Use this overload to open the page with appointment data; the parameterless one only
		/// binds.
		/// </summary>
		public AppointmentDoctorInfinitePage(MakeAppointmentCarryModel makeAppointmentCarryModel)
		{
			InitializeComponent();

			BindingContext = ViewModelLocator.AppointmentDoctorsInfinite;

			ViewModelLocator.AppointmentDoctorsInfinite.OnParameterArrivedAsync(makeAppointmentCarryModel);
		}
	}
}
