/*
 * Shows one appointment passed in through OnParametersArrived and works out which actions the page
 * offers from its date, identifiers and rating flags. Cancel is offered for upcoming visits that
 * have a visit id. Rating is offered for past, unrated visits where rating is allowed. Directions
 * are offered for upcoming visits with a branch address, and payment details when a pay method is
 * set. It also fetches recommendation texts for the appointment's service. Cancel asks for
 * confirmation and goes back after the request, rate opens the rating page, and directions open
 * the platform's map app.
 */
using System;
using System.Net;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.HistoryAppointment
{
    public class HistoryAppointmentDetailViewModel : BaseViewModel
    {
        #region Private fields
        private RelayCommand _goBackCommand;
        private AppointmentDto _appointment;
        IAppointmentService AppointmentService;
        private bool _cancelAppointmentVisibility;
        private bool _driverTipsVisibility;
        private bool _paymentVisibility;
        private bool _rateAppointmentVisibility;
        private string _rateButtonText;
        private string _recommendations;
        #endregion
        public HistoryAppointmentDetailViewModel(IDeviceService deviceService,
                                                 INavigationService navigationService,
                                                 IUserDialogs userDialogs,
                                                 IAppointmentService appointmentService)
            : base(deviceService, navigationService, userDialogs)
        {
            RateAppointmentsCommand = new RelayCommand(ExecuteRateAppointmentsCommand);
            DriveTipsCommand = new RelayCommand(ExecuteDriveTipsCommand);
            CancelAppointmentsCommand = new RelayCommand(ExecuteCancelAppointmentsCommandAsync);
            // Defaults that hold only until an appointment arrives; OnParametersArrived overwrites
            // both.
            CancelAppointmentVisibility = true;
            RateAppointmentVisibility = false;
            AppointmentService = appointmentService;

        }

        public RelayCommand CancelAppointmentsCommand { get; set; }
        public RelayCommand DriveTipsCommand { get; set; }

        #region Public properties
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        public RelayCommand RateAppointmentsCommand { get; set; }

        [ExcludeFromCoverage]
        public AppointmentDto Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool CancelAppointmentVisibility { get => _cancelAppointmentVisibility; set { _cancelAppointmentVisibility = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool DriverTipsVisibility { get => _driverTipsVisibility; set { _driverTipsVisibility = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool PaymentVisibility { get => _paymentVisibility; set { _paymentVisibility = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool RateAppointmentVisibility { get => _rateAppointmentVisibility; set { _rateAppointmentVisibility = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public string RateButtonText { get => _rateButtonText; set { _rateButtonText = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public string Recommendations { get => _recommendations; set { _recommendations = value; RaisePropertyChanged(); } }
        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Pending>")]
        async public void OnParametersArrived(AppointmentDto item)
        {
            // Assigned first because every later check reads Appointment, and the view receives
            // the new item before the flags change.
            Appointment = item;

            // Compared with the device's current time, so a visit that started a minute ago counts
            // as past: it can no longer be cancelled but may be rated.
            if (Appointment.date < DateTime.Now)
            {
                CancelAppointmentVisibility = false;
                // A null ratingDisabled or rated counts as false.
                RateAppointmentVisibility = !item.ratingDisabled.GetValueOrDefault() && !item.rated.GetValueOrDefault();
            }
            else
            {
                // Without an icVisitId the cancel command does nothing, so its button is hidden.
                if (!Appointment.icVisitId.HasValue)
                {
                    CancelAppointmentVisibility = false;
                }
                else
                {
                    CancelAppointmentVisibility = true;
                }
                RateAppointmentVisibility = false;
            }

            // Uses the complement of the past test above, so directions appear only for visits
            // that are not yet past and whose branch has a non-blank address.
            DriverTipsVisibility = Appointment.branch != null && !string.IsNullOrWhiteSpace(Appointment.branch.FullAddress) && Appointment.date >= DateTime.Now;
            if (Appointment.rated.GetValueOrDefault())
            {
                RateButtonText = "Zobacz ocenę";
            }
            else
            {
                RateButtonText = "Oceń wizytę";
            }
            if (Appointment.payMethod == null)
            {
                PaymentVisibility = false;
            }
            else
            {
                PaymentVisibility = true;
            }
            // A missing icServiceId is sent as 0. The flags above are already set while this
            // request is awaited.
            var response = await AppointmentService.GetRecommendations(new int[] { Appointment.icServiceId.GetValueOrDefault() });
            // Reset before the loop so text from a previous appointment is not carried over; an
            // empty or missing response leaves it empty.
            Recommendations = string.Empty;
            if (response != null && response.Data != null && response.Data.Count > 0)
            {
                foreach (var data in response.Data)
                {
                    if (data != null)
                    {
                        // Each non-null entry's content is followed by a space, so entries "A" and
                        // "B" give "A B ".
                        Recommendations = Recommendations + data.content + " ";
                    }
                }
            }
        }


        #region Private methods
        private void ExecuteCancelAppointmentsCommandAsync()
        {
            // Same icVisitId rule as the cancel button's visibility; without an id the command
            // does nothing.
            if (Appointment.icVisitId.HasValue)
            {
                ConfirmConfig config = new ConfirmConfig();
                config.Title = "Czy na pewno chcesz?";
                config.Message = "Czy na pewno chcesz anulować wizytę?";
                config.CancelText = " NIE ";
                config.OkText = " TAK ";
                // Runs when the dialog closes. Going back waits for the cancel request's task, and
                // nothing happens when the user declines.
                config.OnAction = async (bool confirmed) =>
                  {
                      if (confirmed)
                      {
                          await AppointmentService.CancelAppointment(Appointment);
                          NavigationService.GoBack();
                      }
                  };
                UserDialogs.Confirm(config);
            }
        }

        private void ExecuteDriveTipsCommand()
        {
            try
            {
                if (Appointment.branch != null && !string.IsNullOrWhiteSpace(Appointment.branch.FullAddress))
                {
                    if (DeviceService.RuntimePlatform.Equals("Android"))
                    {
                        // UrlEncode turns spaces into "+", so an address "A B" becomes q=A+B. The
                        // geo scheme with 0,0 and a q query asks Android's map app to search for
                        // the address.
                        DeviceService.OpenUri(new Uri(string.Format("geo:0,0?q={0}", WebUtility.UrlEncode(Appointment.branch.FullAddress))));
                    }
                    else if (DeviceService.RuntimePlatform.Equals("iOS"))
                    {
                        DeviceService.OpenUri(new Uri(string.Format("http://maps.apple.com/?q={0}", WebUtility.UrlEncode(Appointment.branch.FullAddress))));
                    }
                }
                else
                {
                    UserDialogs.Alert("Nie można wyznaczyć trasy");
                }
            }
            catch
            {
                // Any exception from building or opening the URI ends in this alert.
                UserDialogs.Alert("Brak odpowiedniej aplikacji");
            }
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        private void ExecuteRateAppointmentsCommand()
        {
            // Passes the displayed appointment as the rating page's parameter.
            NavigationService.NavigateTo(AppPages.HistoryAppointmentRatingPage, Appointment);
        }
        #endregion
    }
}
