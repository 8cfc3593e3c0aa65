/*
 * Code-behind for the appointment doctor search page: it loads the XAML layout, binds it to a view
 * model from ViewModelLocator, and asks that view model to prepare whenever the page appears.
 */
using System.CodeDom.Compiler;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BELNEREN.Patient.Behaviours;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.ViewModel;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentDoctorSearchPage : ContentPage
    {
        public AppointmentDoctorSearchPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentDoctorSearch;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only at construction, so preparation repeats when
            // the user returns to this page.
            ViewModelLocator.AppointmentDoctorSearch.OnPrepareViewAsync();

        }

    }
}
