/*
 * Page that shows the doctors the caller hands in and lets the user pick one, through the view
 * model supplied by ViewModelLocator.
 */
using System.Collections.ObjectModel;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.Appointment
{
    /// <summary>Picks one doctor from the list the caller hands in.</summary>
    [ExcludeFromCoverage]
    public partial class AppSearchSelDoctorPage : ContentPage
    {
        public AppSearchSelDoctorPage(ObservableCollection<DoctorDto> doctors)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppSearchSelDoctor;
            // The view model comes from ViewModelLocator rather than being built here, so each new
            // page hands it the doctors again.
            ViewModelLocator.AppSearchSelDoctor.OnParametersArrived(doctors);
        }
    }
}
