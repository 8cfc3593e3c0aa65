/*
 * Shows an appointment summary page whose bindings and map pins come from the shared view model in
 * ViewModelLocator.AppointmentSummary. The constructor that takes a registration item passes it to
 * that view model and gives it this page's Map, and OnAppearing copies the view model's branches
 * onto the map as pins.
 */
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.ViewModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage()]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentSummaryPage : ContentPage
    {
        /// <summary>
        /// Last width and height seen by OnSizeAllocated.
        /// </summary>
        private double height;
        private double width;
        public AppointmentSummaryPage(AppointmentRegistrationDto item)
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentSummary;
            // The call is not awaited, so any part of it that runs synchronously happens before
            // CustomMap points at this page's Map.
            ViewModelLocator.AppointmentSummary.OnParameterArrivedAsync(item);
            ViewModelLocator.AppointmentSummary.CustomMap = Map;
        }

        /// <summary>
        /// Sends no parameter and no map, so the shared view model keeps its current values.
        /// </summary>
        public AppointmentSummaryPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentSummary;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance and adds only the branches the map does not hold yet, so
            // returning to this page adds no pin twice.
            foreach(var branch in ViewModelLocator.AppointmentSummary.Branches)
            {
                if (!Map.CustomPins.Contains(branch))
                    Map.CustomPins.Add(branch);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            try
            {
                // Stores the size only when it differs from the stored one.
                if (width != this.width || height != this.height)
                {
                    this.width = width;
                    this.height = height;
                }
            }
            catch (System.Exception ex)
            {
                Helpers.LogHelper.AddError(ex);
            }
        }
    }
}
