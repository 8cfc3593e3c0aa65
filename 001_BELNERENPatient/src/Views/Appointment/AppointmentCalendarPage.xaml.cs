/*
 * Code-behind for an appointment calendar page that binds to ViewModelLocator.AppointmentCalendar
 * and, when built with a registration item, hands that item to the view model.
 */
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Resources;
using BELNEREN.Patient.ViewModel;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace BELNEREN.Patient.Views.Appointment
{
    [ExcludeFromCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentCalendarPage : ContentPage
    {
        /// <summary>
        /// Set only by the item constructor; stays null with the parameterless one.
        /// </summary>
        AppointmentRegistrationDto Item { get; set; }
        List<ViewCellBase> viewCells = new List<ViewCellBase>();

        public AppointmentCalendarPage(AppointmentRegistrationDto item)
        {
            InitializeComponent();
            Item = item;
            BindingContext = ViewModelLocator.AppointmentCalendar;
            // Runs after BindingContext is set; the returned call is not awaited, so the
            // constructor finishes without waiting.
            ViewModelLocator.AppointmentCalendar.OnParameterArrivedAsync(item);
        }

        /// <summary>
        /// Binds the same view model but passes no registration item to it.
        /// </summary>
        public AppointmentCalendarPage()
        {
            InitializeComponent();
            BindingContext = ViewModelLocator.AppointmentCalendar;
        }

        private void AppointmentsCalendar_DateClicked(object sender, DateTimeEventArgs e)
        {

        }
    }
}
