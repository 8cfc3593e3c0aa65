/*
 * Shows one appointment handed over by navigation and lets the patient confirm it through the
 * appointment service. IsConfirmed starts from the appointment's own flag and is set to true only
 * when the confirm call returns status 200.
 */
using System;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Confirmation {
    public class ConfirmationDetailsViewModel : BaseViewModel {
        private readonly IAppointmentService _appointmentService;
        private bool _isConfirmed;
        private AppointmentDto _selectedAppointment;
        private RelayCommand _confirmAppointmentCommand;
        private RelayCommand _goBackCommand;

        public ConfirmationDetailsViewModel(IDeviceService deviceService, INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs, IAppointmentService appointmentService) :
            base(deviceService, navigationService, userDialogs) {
            _appointmentService = appointmentService;
        }

        [ExcludeFromCoverage]
        public bool IsConfirmed {
            get => _isConfirmed;
            set {
                _isConfirmed = value;
                RaisePropertyChanged(nameof(IsConfirmed));
            }
        }

        [ExcludeFromCoverage]
        public AppointmentDto SelectedAppointment {
            get => _selectedAppointment;
            set {
                _selectedAppointment = value;
                RaisePropertyChanged(nameof(SelectedAppointment));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand ConfirmAppointmentCommand =>
            _confirmAppointmentCommand ??
            (_confirmAppointmentCommand = new RelayCommand(ConfirmAppointment));

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(GoBackClick));

        /// <summary>
        /// Takes the appointment from navigation. It is dereferenced at once, so a null argument
        /// throws here.
        /// </summary>
        public async void OnParameterArrivedAsync(AppointmentDto appointment) {
            SelectedAppointment = appointment;
            IsConfirmed = appointment.IsConfirmed;
        }

        /// <summary>
        /// Sends the appointment's icVisitId and hides the progress dialog before either result
        /// alert is shown. Any status other than 200 is treated as not confirmed and leaves
        /// IsConfirmed unchanged.
        /// </summary>
        private async void ConfirmAppointment() {
            using (var progress = Acr.UserDialogs.UserDialogs.Instance.Loading()) {
                var response = await _appointmentService.ConfirmAppointment(SelectedAppointment.icVisitId);
                progress.Hide();
                if (response.StatusNumber.Equals(200)) {
                    IsConfirmed = true;
                    UserDialogs.Alert("Sprawdź gabinet i numer wizyty.");
                }
                else {
                    UserDialogs.Alert("Wizyta nie została potwierdzona. Zapraszamy do recepcji.");
                }
            }
        }

        /// <summary>
        /// Navigation errors are logged and otherwise ignored.
        /// </summary>
        private void GoBackClick() {
            try {
                NavigationService.GoBack();
            }
            catch (Exception ex) {
                LogHelper.AddError(ex);
            }
        }
    }
}
