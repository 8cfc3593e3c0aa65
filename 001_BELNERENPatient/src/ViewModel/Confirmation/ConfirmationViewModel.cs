/*
 * Lists the patient's current appointments at the branch nearest to the device and opens the
 * details page for a tapped one. ReloadView starts the async load without awaiting it. The result
 * of the nearest-branch lookup decides between filling UpcomingAppointments and showing one of two
 * alerts. Tapped appointments that are null or marked not available are ignored.
 */
using System;
using System.Collections.ObjectModel;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Confirmation {
    public class ConfirmationViewModel : BaseViewModel
    {
        private readonly IAppointmentService _appointmentService;
        private readonly IBranchService _branchService;
        private static readonly TimeSpan TimeBeforeVisit = TimeSpan.FromHours(1);
        private ObservableCollection<AppointmentDto> _upcomingAppointments;
        private RelayCommand<AppointmentDto> _appointmentClickCommand;
        private RelayCommand _goBackCommand;

        public ConfirmationViewModel(IDeviceService deviceService, INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs, IAppointmentService appointmentService, IBranchService branchSerivce) :
            base(deviceService, navigationService, userDialogs)
        {
            _appointmentService = appointmentService;
            _branchService = branchSerivce;
        }

        [ExcludeFromCoverage]
        public ObservableCollection<AppointmentDto> UpcomingAppointments {
            get => _upcomingAppointments;
            set {
                _upcomingAppointments = value;
                RaisePropertyChanged(nameof(UpcomingAppointments));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand<AppointmentDto> AppointmentClickCommand =>
            _appointmentClickCommand ??
            (_appointmentClickCommand = new RelayCommand<AppointmentDto>(AppointmentClickCommandExecute));

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(GoBackClick));

        /// <summary>
        /// Fire-and-forget: this returns before the appointments have arrived.
        /// </summary>
        public void ReloadView() {
            PrepareViewAsync();
        }

        private void AppointmentClickCommandExecute(AppointmentDto appointment) {
            if (appointment == null) return;
            if (appointment.IsNotAvailable) return;
            // The appointment itself is passed as the navigation parameter.
            NavigationService.NavigateTo(AppPages.ConfirmationDetailsPage, appointment);
        }

        private void GoBackClick() {
            try {
                NavigationService.GoBack();
            }
            catch (Exception ex) {
                LogHelper.AddError(ex);
            }
        }

        /// <summary>
        /// Three outcomes. A correct lookup with a branch loads that branch's appointments by
        /// branch name. A correct lookup without a branch means the device is outside every
        /// facility. An incorrect lookup is treated as location being switched off.
        /// </summary>
        private async void PrepareViewAsync() {
            using (UserDialogs.Loading("")) {
                BranchGeoResponse nearest = await _branchService.GetNearestBranch();
                if (nearest.Branch != null && nearest.IsCorrect) {
                    Response<System.Collections.Generic.IList<AppointmentDto>> response =
                        await _appointmentService.GetCurrentAppointments(nearest.Branch.name);
                    // A null Data gives an empty list rather than keeping the previous one.
                    UpcomingAppointments = new ObservableCollection<AppointmentDto>(response.Data ?? new AppointmentDto[0]);
                }
                else if (nearest.IsCorrect && nearest.Branch == null) {
                    UserDialogs.Alert("Musisz znajdować się w obrębie placówki BELNEREN");
                }
                else {
                    UserDialogs.Alert("Aby skorzystać z rejestracji wizyty włącz lokalizację.");
                }
            }
        }
    }
}
