/*
 * Lets the user rate an appointment or view an existing rating. OnParameterArrived takes the
 * appointment and fills Rating, Feedback, the comment label and the button visibility from it.
 * Rated appointments are shown read-only with their stored values; unrated ones start at 5 with
 * empty feedback. The Rating setter toggles ComplaintVisibility. The rate command checks that low
 * ratings carry feedback, sends the appointment to IAppointmentService and goes back on success.
 */
using System;
using BELNEREN.Patient.Helpers;
using Acr.UserDialogs;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.HistoryAppointment
{
    public class HistoryAppointmentRatingViewModel : BaseViewModel
    {
        #region Private fields
        private RelayCommand _goBackCommand;
        public AppointmentDto Appointment;
        IAppointmentService AppointmentService;
        private RelayCommand _rateCommand;

        #endregion

        public HistoryAppointmentRatingViewModel(IDeviceService deviceService,
                                                 INavigationService navigationService,
                                                 IUserDialogs userDialogs,
                                                 IAppointmentService appointmentService)
            : base(deviceService, navigationService, userDialogs)
        {
            AppointmentService = appointmentService;
        }

        #region Public properties
        [ExcludeFromCoverage]

        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));
        [ExcludeFromCoverage]

        public RelayCommand RateCommand => _rateCommand ?? (_rateCommand = new RelayCommand(ExecuteRateCommandAsync));
        #endregion


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Pending>")]
        public void OnParameterArrived(AppointmentDto appointment)
        {
            // Must be set before Rating, because the Rating setter checks Appointment.rated.
            Appointment = appointment;
            // Reset first, since the Rating assignment below may turn it back on.
            ComplaintVisibility = false;
            if (Appointment.rated.GetValueOrDefault())
            {
                // A rated appointment with no stored rating shows 1. Because rated is true, the
                // setter keeps the complaint field hidden even for ratings below 3.
                Rating = Appointment.rating ?? 1;
                IsStarred = true;
                Feedback = Appointment.feedback;
                ButtonRateVisible = false;
                // Comment holds label text that differs between the read-only and the editable
                // state.
                Comment = "Komentarz pacjenta: ";
            }
            else
            {
                // 5 is not below 3, so the setter hides the complaint field.
                Rating = 5;
                Feedback = string.Empty;
                ButtonRateVisible = true;
                Comment = "Dodaj komenarz";
            }
        }

        #region Private methods
        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        async private void ExecuteRateCommandAsync()
        {
            // Ratings of 1 or 2 need a non-blank reason; a rating of 2 with feedback "  " stops
            // here with an alert, and nothing is changed or sent.
            if (Rating < 3 && string.IsNullOrWhiteSpace(Feedback))
            {
                UserDialogs.Alert("Przy wysyłaniu reklamacji należy podac powód", null, null);
                return;
            }
            // The appointment is changed locally before the request; a failed request marks it
            // as not rated again.
            Appointment.rating = Rating;
            Appointment.feedback = Feedback;
            Appointment.rated = true;
            var result = await AppointmentService.RateAppointment(Appointment);
            if (result.IsCorrect)
            {
                // On success the local rated flag stays true, and the page closes after the toast.
                UserDialogs.Toast("Prawidłowo oceniono wizytę ");
                NavigationService.GoBack();
            }
            else
            {
                Appointment.rated = false;
                UserDialogs.Alert("Dla tej usługi wyłączono możliwość oceny");
            }

        }
        #endregion

        /// <summary>
        /// Hidden for already rated appointments, so their rating cannot be sent again from this
        /// page.
        /// </summary>
        [ExcludeFromCoverage]
        public bool ButtonRateVisible { get => _buttonRateVisible; set { _buttonRateVisible = value; RaisePropertyChanged(); } }

        string _comment;
        private bool _buttonRateVisible;

        [ExcludeFromCoverage]
        public string Comment { get => _comment; set { _comment = value; RaisePropertyChanged(); } }

        [ExcludeFromCoverage]
        public bool ComplaintVisibility { get => _complaintVisibility; set { _complaintVisibility = value; RaisePropertyChanged(); } }

        string _feedback;
        private bool _complaintVisibility;
        bool _isStarred = false;
        int _rating;

        [ExcludeFromCoverage]
        public string Feedback { get => _feedback; set { _feedback = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool IsStarred { get => _isStarred; set { _isStarred = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public int Rating
        {
            get => _rating;
            set
            {
                _rating = value;
                // The complaint field appears only for low ratings of appointments not yet rated
                // (a null rated counts as not rated), or before any appointment is set.
                if (value < 3)
                {
                    if (Appointment == null || Appointment.rated != true)
                    {
                        ComplaintVisibility = true;
                    }
                }
                else
                {
                    ComplaintVisibility = false;
                }
                RaisePropertyChanged();
            }
        }
    }
}
