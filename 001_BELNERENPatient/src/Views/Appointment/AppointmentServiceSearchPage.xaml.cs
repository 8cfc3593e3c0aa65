/*
 * Builds the service search page, binds it to the shared search view model and passes that view
 * model the service list given by the caller.
 */
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using System.Collections.ObjectModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentServiceSearchPage : ContentPage
    {
        public AppointmentServiceSearchPage(ObservableCollection<ServiceDto> list)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentServiceSearch;
            // Runs after binding, on the same locator instance, so the page and the list handoff
            // share one view model.
            ViewModelLocator.AppointmentServiceSearch.OnParametersArrived(list);
        }
    }
}
