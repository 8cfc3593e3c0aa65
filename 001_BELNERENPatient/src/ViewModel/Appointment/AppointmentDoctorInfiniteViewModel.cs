/*
 * Loads the doctors for a chosen specialty and branch page by page, shows each doctor's soonest
 * free slot, and turns a tapped doctor into the booking data for the payment page.
 * OnParameterArrivedAsync resets paging and fetches the first page, merging free slots from a
 * second request into the doctors. LoadMoreCommandMethod appends later pages to FullDoctorsList
 * and rebuilds Doctors from it. The page counter, noMoreDoctors and loadingMore are shared by both
 * loaders, so the first load must run before LoadMore can do anything. DoctorsItemSelected reads
 * the carried doctor list that the first load stored, and SortCommand reorders whatever Doctors
 * currently holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.DataServices;
using BELNEREN.Patient.Services.Interfaces;
using NorneTra.Models.APIModels;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment {
    public class AppointmentDoctorInfiniteViewModel : BaseViewModel {
        private readonly IScheduleService scheduleService;
        private AppointmentRegistrationDto _appointmentRegistrationDto;
        private MakeAppointmentCarryModel _makeAppointmentCarryModel;
        private ObservableCollection<DoctorDto> doctors;
        private DoctorDto doctorsItemSelected;
        /// <summary>
        /// Every loaded doctor in page order. After a non-empty first load, the carry model holds
        /// this same list instance, so doctors appended here by LoadMore are also found by the
        /// selection lookup.
        /// </summary>
        public List<DoctorDto> FullDoctorsList = new List<DoctorDto>();
        /// <summary>
        /// Set once a LoadMore page comes back empty. This stops further LoadMore requests until
        /// the next first load clears it.
        /// </summary>
        private bool noMoreDoctors;
        /// <summary>
        /// Set while a LoadMore request is running, so a second scroll does not ask for the same
        /// page again.
        /// </summary>
        private bool loadingMore;
        /// <summary>
        /// Index of the next page to request. It starts at 0 for the first load and is raised by
        /// one after each load, so the first LoadMore asks for page 1.
        /// </summary>
        private int page;
        private RelayCommand goBackCommand;
        private RelayCommand loadMoreCommand;
        private RelayCommand sortCommand;
        /// <summary>
        /// Direction of the next sort. It is flipped after each sort, so the first sort is
        /// ascending.
        /// </summary>
        private bool sortAsc = true;

        /// <summary>
        /// Page size sent with every request. LoadMore only starts once at least this many doctors
        /// are loaded, since its check is Count &gt; 9.
        /// </summary>
        private const int PageSize = 10;

        public AppointmentDoctorInfiniteViewModel(IDeviceService deviceService,
            INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs,
            IScheduleService scheduleService) : base(deviceService, navigationService, userDialogs) {
            this.scheduleService = scheduleService;
        }

        [ExcludeFromCoverage]
        public AppointmentRegistrationDto AppointmentRegistrationDto {
            get => _appointmentRegistrationDto;
            set {
                _appointmentRegistrationDto = value;
                RaisePropertyChanged(nameof(AppointmentRegistrationDto));
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<DoctorDto> Doctors {
            get => doctors;
            set {
                doctors = value;
                RaisePropertyChanged(nameof(Doctors));
            }
        }

        [ExcludeFromCoverage]
        public DoctorDto DoctorsItemSelected {
            get => doctorsItemSelected;
            set {
                doctorsItemSelected = value;
                // The loading dialog wraps the whole selection step, including the navigation.
                using(UserDialogs.Loading("")) {
                    if (value != null) {
                        // Clears the selection by re-entering this setter with null. That call
                        // skips this block and only raises the change, so the same doctor can be
                        // tapped again.
                        DoctorsItemSelected = null;
                        // The doctor is looked up by Id in the carried list and converted to the
                        // API doctor that is stored on the registration.
                        var carriedDoctor = MakeAppointmentCarryModel.DoctorsInBranchAndSpec.FirstOrDefault(p => p.Id == value.Id);
                        var doctor = carriedDoctor.ToDoctorAPI();
                        AppointmentRegistrationDto.doctorId = doctor.id;
                        AppointmentRegistrationDto.Doctor = doctor;
                        AppointmentRegistrationDto.IsAnyBranch = MakeAppointmentCarryModel.IsAnyBranch;
                        // When any branch is allowed, the branch is taken from the facility of the
                        // doctor's earliest slot; a doctor with no slot leaves it unset.
                        if (AppointmentRegistrationDto.IsAnyBranch && carriedDoctor.LastSchedule != null) {
                            AppointmentRegistrationDto.speciality.branchId = carriedDoctor.LastSchedule.facilityId;
                        }
                        // The same registration object, now holding the doctor, is passed on to
                        // the payment page.
                        NavigationService.NavigateTo(AppPages.AppointmentSelectPaymentPage, AppointmentRegistrationDto);
                    }
                }

                RaisePropertyChanged(nameof(DoctorsItemSelected));
            }
        }

        [ExcludeFromCoverage]
        public MakeAppointmentCarryModel MakeAppointmentCarryModel {
            get => _makeAppointmentCarryModel;
            set {
                _makeAppointmentCarryModel = value;
                RaisePropertyChanged(nameof(MakeAppointmentCarryModel));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(GoBackClick));

        [ExcludeFromCoverage]
        public RelayCommand LoadMoreCommand => loadMoreCommand ?? (loadMoreCommand = new RelayCommand(LoadMoreCommandMethod));

        [ExcludeFromCoverage]
        public RelayCommand SortCommand => sortCommand ?? (sortCommand = new RelayCommand(ExecuteSortCommand));

        /// <summary>
        /// Called with the booking data when the page opens. It resets paging state and the shown
        /// list before fetching page 0.
        /// </summary>
        public async void OnParameterArrivedAsync(MakeAppointmentCarryModel makeAppointmentCarryModel) {
            // Read by the 10-second timer callback: if the search has not ended when the callback
            // runs, a slow-connection toast is shown.
            bool isEnded =false;
            try {
                noMoreDoctors = false;
                isEnded = false;
                page = 0;
                List<DoctorDto> doctorsByBranchAndSpec = new List<DoctorDto>();
                Doctors = new ObservableCollection<DoctorDto>();
                using (UserDialogs.Loading("Wyszukujemy lekarzy")) {
                    DeviceService.StartTimer(TimeSpan.FromSeconds(10), () => {
                        if (!isEnded) {
                            UserDialogs.Toast(
                                "Sprawdź swoje połączenie internetowe. Wyszukiwanie trwa dłużej niż zwykle");
                        }

                        return false;
                    });


                    // With no registration data nothing is requested, the list stays empty and the
                    // no-slots alert below is shown.
                    if (makeAppointmentCarryModel.AppointmentRegistrationDto != null) {
                        var branchApi = makeAppointmentCarryModel.AppointmentRegistrationDto.Branch;
                        // A missing branch is sent as facility 0. The first request gives the
                        // doctors for the specialty. The second gives free slots from now; these
                        // are matched to doctors by IcId and, where a match is found, replace that
                        // doctor's schedules.
                        Response<List<DoctorDto>> schedulesRequest = await scheduleService.GetSchedulesOrdered(
                            makeAppointmentCarryModel.AppointmentRegistrationDto.speciality.optionId,
                            branchApi?.facilityId ?? 0, 7, page, PageSize);
                        Response<DoctorShortContainer> shorterDoctorsWithSchedules = await scheduleService
                            .GetAvailableSchedulesOrdered(
                                makeAppointmentCarryModel.AppointmentRegistrationDto.speciality.optionId,
                                branchApi?.facilityId ?? 0,
                                DateTime.Now, 8, page, PageSize);
                        doctorsByBranchAndSpec = schedulesRequest.Data;
                        for (int i = 0; i < doctorsByBranchAndSpec.Count; i++) {
                            var updatedDoctor = doctorsByBranchAndSpec[i];
                            var doctorWithSchedules = shorterDoctorsWithSchedules.Data.Content.Find(p => p.DoctorId == updatedDoctor.IcId);
                            if (doctorWithSchedules != null) {
                                updatedDoctor.schedules = doctorWithSchedules.Schedules;
                            }

                            // The first schedule is taken as the soonest slot shown. A doctor with
                            // none keeps LastSchedule as received and shows the no-slot text
                            // instead.
                            if (updatedDoctor.schedules.Count > 0) {
                                updatedDoctor.LastSchedule = updatedDoctor.schedules[0];
                                updatedDoctor.SoonestScheduleVisibility = true;
                                updatedDoctor.NoSoonestScheduleText = false;
                            }
                            else {
                                updatedDoctor.SoonestScheduleVisibility = false;
                                updatedDoctor.NoSoonestScheduleText = true;
                            }
                        }


                        // Only a non-empty result replaces FullDoctorsList and the carried data.
                        // For an empty result, the shown list stays the empty collection created
                        // above.
                        if (doctorsByBranchAndSpec != null && doctorsByBranchAndSpec.Count > 0) {
                            this.FullDoctorsList = doctorsByBranchAndSpec;
                            Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList);
                            MakeAppointmentCarryModel = makeAppointmentCarryModel;
                            MakeAppointmentCarryModel.DoctorsInBranchAndSpec = this.FullDoctorsList;
                            AppointmentRegistrationDto = makeAppointmentCarryModel.AppointmentRegistrationDto;
                        }

                        // Raised even when the page was empty, so a later LoadMore asks for page
                        // 1.
                        page += 1;
                    }

                    isEnded = true;
                    if (doctorsByBranchAndSpec == null || doctorsByBranchAndSpec.Count == 0) {
                        UserDialogs.Alert(
                            "W chwili obecnej lekarz nie ma wolnych terminów w wybranym zakresie dat. Prosimy sprawdzić inne terminy lub skontaktować się z naszym Centrum rezerwacji wizyt.",
                            "Brak terminów", "OK");
                    }
                }
            }
            catch (Exception ex) {
                // Marks the search as ended, so the timer does not show its toast after the error
                // alert.
                isEnded = true;
                LogHelper.AddError(ex);
                UserDialogs.Alert("Błąd połączenia.");
            }
        }

        /// <summary>
        /// Rebuilds Doctors ordered by the end time of each doctor's LastSchedule. The default
        /// comparer puts a null key before all dates when ascending and after them when descending.
        /// Only the shown collection is reordered; FullDoctorsList keeps page order.
        /// </summary>
        private void ExecuteSortCommand() {
            if (sortAsc){
            Doctors = new ObservableCollection<DoctorDto>(
                Doctors.OrderBy(d => d.LastSchedule?.endTime));
            }
            else {
                Doctors = new ObservableCollection<DoctorDto>(
                    Doctors.OrderByDescending(d => d.LastSchedule?.endTime));
            }

            sortAsc = !sortAsc;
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

        /// <summary>
        /// Appends the next page. It runs only when the first load has filled at least 10 doctors,
        /// the last page was not empty, and no other LoadMore is in flight.
        /// </summary>
        private async void LoadMoreCommandMethod() {
            bool isEnded =false;
            if (FullDoctorsList.Count > 9 && !noMoreDoctors && !loadingMore) {
                loadingMore = true;
                try {
                    using (UserDialogs.Loading("Wyszukujemy lekarzy")) {
                        DeviceService.StartTimer(TimeSpan.FromSeconds(10), () => {
                            if (!isEnded) {
                                UserDialogs.Toast(
                                    "Sprawdź swoje połączenie internetowe. Wyszukiwanie trwa dłużej niż zwykle");
                            }

                            return false;
                        });
                        var branchApi = _makeAppointmentCarryModel.AppointmentRegistrationDto.Branch;
                        // Unlike the first load, only the ordered-schedules request is made here,
                        // so slots come from the doctors' own schedules.
                        List<DoctorDto> temp = (await scheduleService.GetSchedulesOrdered(
                            _makeAppointmentCarryModel.AppointmentRegistrationDto.speciality.optionId,
                            branchApi?.facilityId ?? 0, 7, page, PageSize)).Data;
                        foreach (DoctorDto doctorTemp in temp) {
                            if (doctorTemp.schedules.Count > 0) {
                                doctorTemp.LastSchedule = doctorTemp.schedules[0];
                                doctorTemp.SoonestScheduleVisibility = true;
                                doctorTemp.NoSoonestScheduleText = false;
                            }
                            else {
                                doctorTemp.SoonestScheduleVisibility = false;
                                doctorTemp.NoSoonestScheduleText = true;
                                // A placeholder slot at DateTime.MaxValue stands in for a doctor
                                // without slots, so such doctors sort after every real slot in
                                // ascending order.
                                doctorTemp.LastSchedule = new ScheduleAPI(DeviceService, NavigationService, UserDialogs)
                                    {date = DateTime.MaxValue, endTime = DateTime.MaxValue};
                            }
                        }

                        // An empty page marks the end of the list.
                        if (temp.Count().Equals(0)) {
                            noMoreDoctors = true;
                        }

                        FullDoctorsList.AddRange(temp);
                        // Rebuilt from the full list, so any order applied by SortCommand is
                        // replaced by page order.
                        Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList);
                        page += 1;
                        isEnded = true;
                    }
                }
                catch (Exception ex) {
                    isEnded = true;
                    LogHelper.AddError(ex);
                    UserDialogs.Alert("Błąd połączenia.");
                }
                finally {
                    // Cleared on both success and failure, so the next scroll can load again.
                    loadingMore = false;
                }
            }
        }

        /// <summary>
        /// Fetches schedules one doctor at a time, for the next 7 days over full-day hours at the
        /// given facility and option, and stores the first returned slot as LastSchedule. A doctor
        /// whose request returns null or no slots gets the MaxValue placeholder. The input list is
        /// changed in place and returned.
        /// </summary>
        private async Task<List<DoctorDto>> UpdateDoctorsToSchedule(List<DoctorDto> list, int optionId,
            int? facilityId) {
            foreach (var item in list) {
                Response<List<ScheduleAPI>> scheduleRequest = await scheduleService.GetSchedules(
                    new ScheduleRequest {
                        dateFrom = DateTime.Now.ToString("yyyy-MM-dd"),
                        dateTo = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd"), employeeId = (int) item.IcId.GetValueOrDefault(),
                        facilityId = facilityId, hourFrom = "00:00", hourTo = "23:59", locationId = null, nfz = null,
                        personId = null, serviceOptionId = optionId
                    });
                if (scheduleRequest != null && scheduleRequest.Data != null && scheduleRequest.Data.Count > 0) {
                    item.LastSchedule = scheduleRequest.Data.FirstOrDefault();
                    item.SoonestScheduleVisibility = true;
                    item.NoSoonestScheduleText = false;
                }
                else {
                    item.LastSchedule = new ScheduleAPI(DeviceService, NavigationService, UserDialogs)
                        {date = DateTime.MaxValue, endTime = DateTime.MaxValue};
                    item.SoonestScheduleVisibility = false;
                    item.NoSoonestScheduleText = true;
                }
            }

            return list;
        }
    }
}
