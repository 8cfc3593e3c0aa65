/*
 * Xamarin.Forms page for appointment history that binds to a view model from ViewModelLocator and
 * asks it to prepare its data whenever the page appears.
 */
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.Views.HistoryAppointment
{
    [ExcludeFromCoverage]
    public partial class HistoryAppointmentListPage : ContentPage
    {
        public HistoryAppointmentListPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.HistoryAppointmentList;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing fires on each return to the page, not only the first, so preparation
            // reruns every time.
            ViewModelLocator.HistoryAppointmentList.OnPrepareViewAsync();
        }
    }
}
