/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and binds it to the locator's
 * appointment-select view model.
 */
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    public partial class AppointmentSelectPage : ContentPage
    {
        public AppointmentSelectPage()
        {
            InitializeComponent();

            // Assigned after InitializeComponent so that bindings declared in the XAML resolve
            // against this view model.
            BindingContext = ViewModelLocator.AppointmentSelect;
        }
    }
}
