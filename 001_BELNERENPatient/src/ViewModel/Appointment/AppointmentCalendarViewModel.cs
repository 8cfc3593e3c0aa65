/*
 * Drives the appointment calendar: it loads a doctor's free slots month by month, marks the
 * bookable days, lists the hours of a tapped day and passes the chosen slot to the summary or
 * teleconsultation page. OnParameterArrivedAsync must run first, since it sets
 * AppointmentTransport, the branch mode and the booking horizon that later steps read.
 * DoSpecialDatesAsync fetches one month into GlobalSchedules, and the arrow and month-view
 * commands run it again. Tapping a day filters those cached slots, or asks the service when the
 * cache is empty. Selecting an hour writes it into AppointmentTransport, the object handed to the
 * next page.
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
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.ComponentModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using XamForms.Controls;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentCalendarViewModel : BaseViewModel
    {
        #region private properties

        private readonly IDoctorService _doctorService;
        private readonly IScheduleService _scheduleService;
        private string _fullSelectedDate = "";

        private ObservableCollection<ScheduleAPI> _appointmentHours;
        private ScheduleAPI _appointmentHourSelected;

        private DoctorDto _doctor;

        /// <summary>
        /// True when the booking is not tied to a branch. Schedule requests then carry no location
        /// or facility, and the facility is taken from the chosen slot instead.
        /// </summary>
        private bool _isAnyBranch = false;

        private ObservableCollection<SpecialDate> _specialDate;

        /// <summary>
        /// Booking horizon in days, taken from the speciality. Null means the default of three
        /// months ahead.
        /// </summary>
        private int? marginalDate = null;

        private AppointmentRegistrationDto _appointmentTransport;

        #endregion

        #region commands

        private RelayCommand<DateTime> _calendarArrow = null;
        private RelayCommand<DateTime> _dateClickedCommand = null;

        private RelayCommand _goBackCommand;
        private RelayCommand _registerAppointmentCommand;

        #endregion

        #region Constructors

        public AppointmentCalendarViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, IDoctorService doctorService, IScheduleService scheduleService) : base(deviceService, navigationService, userDialogs)
        {
            _doctorService = doctorService;
            _scheduleService = scheduleService;
            // Both arrows start enabled. The ObservableProperty wrappers are created once here,
            // and later code changes only their Value.
            IsRightArrowEnabled = new ObservableProperty<bool>(null, null, true);
            IsLeftArrowEnabled = new ObservableProperty<bool>(null, null, true);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Compares against the current time of day, not midnight. Example: with marginalDate 14
        /// and the time now 10:00, a slot 14 days ahead at 09:00 is inside and one at 11:00 is
        /// outside. The comparison is strict, so a slot exactly at the limit is outside.
        /// </summary>
        private bool IsDateWithinTimeMargin(DateTime date)
        {
            var now = DateTime.Now;
            var defMarginal = now.AddMonths(3);
            if (marginalDate.HasValue)
                defMarginal = now.AddDays(marginalDate.Value);
            if (DateTime.Compare(date, defMarginal) < 0)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Loads one calendar month of schedules, marks bookable days, then hides the progress
        /// dialog handed in by the caller. Exceptions are logged, and the dialog is hidden then too.
        /// </summary>
        private async Task DoSpecialDatesAsync(DateTime date, Acr.UserDialogs.IProgressDialog progress)
        {
            try
            {

                // Days are collected here first and published as one new collection at the end, so
                // the calendar binds to the finished set instead of to each added day.
                var tempDat = new List<SpecialDate>();
                SpecialDate = null;
                SpecialDate = new ObservableCollection<SpecialDate>();
                // Month bounds for the request: any day in a 30-day month gives the 1st to the
                // 30th, and a leap-year February gives the 1st to the 29th.
                DateTime firstDayOfMonth = new DateTime(date.Year, date.Month, 1);
                DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);

                ScheduleRequest request = new ScheduleRequest
                {
                    employeeId = (int)AppointmentTransport.Doctor.icId,
                    dateFrom = firstDayOfMonth.ToString("yyyy-MM-dd"),
                    dateTo = lastDayOfMonth.ToString("yyyy-MM-dd")
                };
                // With a specific branch, branchId must have a value and Branch must be set.
                // Otherwise the cast or member access throws, and the catch below only logs it.
                if (!_isAnyBranch)
                {
                    request.locationId = (int)AppointmentTransport.branchId.Value;
                    request.facilityId = AppointmentTransport.Branch.facilityId;
                }
                else
                {
                    request.facilityId = null;
                    request.locationId = null;
                }
                // The whole day is requested. Days beyond the booking horizon are dropped
                // afterwards in this method, not by the service.
                request.hourFrom = "00:00";
                request.hourTo = "23:59";
                // True only when a payment method is set and its name is NFZ in any letter case.
                // With no payment method, the comparison is with null and yields false.
                request.nfz = (AppointmentTransport.PaymentMethod?.name.ToUpper() == "NFZ");
                request.personId = null;
                request.serviceOptionId = AppointmentTransport.speciality.optionId;
                LogHelper.AddInfo("Getting schedules");
                var res = await _scheduleService.GetSchedules(request);
                GlobalSchedules = res.Data;
                var showWarning = false;
                if (GlobalSchedules != null)
                {
                    // Distinct works on the full start time, so a day with several slots yields
                    // several SpecialDate entries for that day. Slots beyond the horizon are not
                    // added and only set showWarning.
                    foreach (DateTime? item in GlobalSchedules.Select(s => s.startTime).Distinct().ToList())
                    {
                        var tmp = item.Value;
                        if (IsDateWithinTimeMargin(tmp))
                        {
                            var dat = new SpecialDate(tmp)
                            {
                                BackgroundColor = Xamarin.Forms.Color.FromHex("#89181b"),
                                Selectable = true
                            };
                            tempDat.Add(dat);
                        }
                        else
                            showWarning = true;
                    }
                }
                SpecialDate = new ObservableCollection<SpecialDate>(tempDat);
                RaisePropertyChanged(nameof(SpecialDate));
                // The dialog created by the caller is hidden here, before any alert is shown.
                progress.Hide();
                this.UpdateArrowsNavigationPossibility();
                // A null result from the service counts as a month without free dates.
                if ((SpecialDate.Count == 0 && showWarning) || GlobalSchedules == null || GlobalSchedules.Count == 0)
                {
                    this.UserDialogs.Alert("Brak wolnych terminów w wybranym miesiącu. Prosimy sprawdzić inne terminy lub skontaktować się z naszym Centrum rezerwacji wizyt.");
                    // UpdateArrowsNavigationPossibility has just enabled both arrows, so this line
                    // decides their state. A month later than now blocks moving right, and any
                    // other month blocks moving left. On first load the date passed is an earlier
                    // DateTime.Now, so the left arrow is the one disabled.
                    if (date > DateTime.Now)
                        IsRightArrowEnabled.Value = false;
                    else
                        IsLeftArrowEnabled.Value = false;
                }
                else if (SpecialDate.Count == 0 && !showWarning)
                {
                    this.UserDialogs.Alert("W chwili obecnej lekarz nie ma wolnych terminów w wybranym zakresie dat. Prosimy sprawdzić inne terminy lub skontaktować się z naszym Centrum rezerwacji wizyt.");
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
                progress.Hide();
            }


        }

        #endregion

        #region public methods

        /// <summary>
        /// Entry point for the page. It is async void, so exceptions are caught here and only
        /// logged. It fetches the doctor profile before storing the transport object. It then
        /// awaits the load of the current month before resetting the selection.
        /// </summary>
        public async void OnParameterArrivedAsync(AppointmentRegistrationDto item)
        {
            Acr.UserDialogs.IProgressDialog progress = this.UserDialogs.Loading("");
            try
            {
                progress.Show();
                _isAnyBranch = item.IsAnyBranch;
                marginalDate = item.speciality.MarginalDate;
                var doctorProfile = await _doctorService.GetDoctorProfile(item.doctorId);
                this.Doctor = doctorProfile.Data;
                AppointmentTransport = item;
                var date = DateTime.Now;
                SpecialDate = new ObservableCollection<SpecialDate>();
                AppointmentHours = new ObservableCollection<ScheduleAPI>();
                // Passes this method's own progress dialog, which DoSpecialDatesAsync hides once
                // the month is loaded.
                await DoSpecialDatesAsync(date, progress);

                FullSelectedDate = "";
                AppointmentHourSelected = null;
                ShowServiceMessageIfExist(AppointmentTransport.speciality.message);
                // Runs after the first month load, so any arrow that the empty-month branch
                // disabled on entry is enabled again.
                this.UpdateArrowsNavigationPossibility();
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
                progress.Hide();
            }

        }

        #endregion

        #region Properties

        [ExcludeFromCoverage]
        public ObservableCollection<ScheduleAPI> AppointmentHours
        {
            get { return _appointmentHours; }
            set { _appointmentHours = value; RaisePropertyChanged(nameof(AppointmentHours)); }
        }

        [ExcludeFromCoverage]
        public ScheduleAPI AppointmentHourSelected
        {
            get { return _appointmentHourSelected; }
            // The selection side effects run before the change notification, so
            // AppointmentTransport and FullSelectedDate are already updated when bindings react.
            set { _appointmentHourSelected = value; OnAppointmentHourSelected(value); RaisePropertyChanged(nameof(AppointmentHourSelected)); }
        }

        public AppointmentRegistrationDto AppointmentTransport
        {
            get { return _appointmentTransport; }
            set { _appointmentTransport = value; RaisePropertyChanged(nameof(AppointmentTransport)); }
        }

        [ExcludeFromCoverage]
        public DoctorDto Doctor
        {
            get { return _doctor; }
            set { _doctor = value; RaisePropertyChanged(nameof(Doctor)); }
        }

        [ExcludeFromCoverage]
        public string FullSelectedDate
        {
            // The getter always adds the booking prefix. After FullSelectedDate is set to an empty
            // string, the bound text is the prefix alone.
            get { return "Rezerwuj " + _fullSelectedDate; }
            set { _fullSelectedDate = value; RaisePropertyChanged(nameof(FullSelectedDate)); }
        }

        /// <summary>
        /// Slots of the month loaded last. Every month change replaces them, and the day-tap
        /// handler reads them as a cache.
        /// </summary>
        public List<ScheduleAPI> GlobalSchedules { get; set; }

        public ObservableProperty<bool> IsLeftArrowEnabled { get; set; }

        public ObservableProperty<bool> IsRightArrowEnabled { get; set; }

        [ExcludeFromCoverage]
        public ObservableCollection<SpecialDate> SpecialDate
        {
            get { return _specialDate; }
            set { _specialDate = value; RaisePropertyChanged(nameof(SpecialDate)); }
        }
        #endregion

        #region commands

        [ExcludeFromCoverage]
        public RelayCommand<DateTime> CalendarArrow
        {
            get => _calendarArrow ?? (_calendarArrow = new RelayCommand<DateTime>(ExecuteCalendarArrow));
        }

        /// <summary>
        /// A month picked from the calendar's month/year view loads like a month reached by the
        /// arrows.
        /// </summary>
        [ExcludeFromCoverage]
        public RelayCommand<DateTime> MonthButtonCommand => CalendarArrow;

        [ExcludeFromCoverage]
        public RelayCommand<DateTime> DateClickedCommand
        {
            get => _dateClickedCommand ?? (_dateClickedCommand = new RelayCommand<DateTime>(ExecuteDateClickedCommandAsync));
        }

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand RegisterAppointmentCommand => _registerAppointmentCommand ?? (_registerAppointmentCommand = new RelayCommand(ExecuteRegisterAppointmentCommand));

        /// <summary>
        /// Clears the previous day's hours and selection, then starts the month load without
        /// awaiting it. DoSpecialDatesAsync catches its own exceptions and hides the dialog shown
        /// here.
        /// </summary>
        private void ExecuteCalendarArrow(DateTime item)
        {
            AppointmentHourSelected = null;
            AppointmentHours = new ObservableCollection<ScheduleAPI>();
            var progress = this.UserDialogs.Loading("");
            progress.Show();
            _ = DoSpecialDatesAsync(item, progress);
        }

        /// <summary>
        /// A non-empty month cache is filtered by calendar date, so every slot starting on the
        /// tapped day is listed. Otherwise the service is asked for that single day.
        /// AppointmentHours is set to null first, and the list is then rebuilt from a new
        /// collection.
        /// </summary>
        private async void ExecuteDateClickedCommandAsync(DateTime item)
        {
            Acr.UserDialogs.IProgressDialog progress = this.UserDialogs.Loading("");
            try
            {
                if (GlobalSchedules != null && GlobalSchedules.Count > 0)
                {
                    progress.Show();
                    AppointmentHours = null;
                    AppointmentHours = new ObservableCollection<ScheduleAPI>(GlobalSchedules.Where(s => s.startTime.Value.Date == item.Date));
                    progress.Hide();
                }
                else
                {
                    progress.Show();
                    AppointmentHours = null;
                    var allScheduleResult = await _scheduleService.GetSchedulesByDoctor(AppointmentTransport, item, item);
                    AppointmentHours = new ObservableCollection<ScheduleAPI>(allScheduleResult.Data);
                    progress.Hide();
                }
                FullSelectedDate = "";

            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
                progress.Hide();
            }
        }

        private void ExecuteGoBackCommand()
        {
            try
            {
                NavigationService.GoBack();
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        /// <summary>
        /// Continues only once an hour is chosen, and passes AppointmentTransport, which already
        /// holds that slot, as the navigation parameter. Teleconsultation specialities go to their
        /// own page and all others go to the summary.
        /// </summary>
        private void ExecuteRegisterAppointmentCommand()
        {
            try
            {
                if (AppointmentHourSelected != null)
                {
                    if (_appointmentTransport.speciality.teleconsultation)
                    {
                        using (this.UserDialogs.Loading(""))
                        {
                            NavigationService.NavigateTo(AppPages.TeleconsultacyUpdateView, AppointmentTransport);
                        }
                    }
                    else
                    {
                        using (this.UserDialogs.Loading(""))
                        {
                            NavigationService.NavigateTo(AppPages.AppointmentSummaryPage, AppointmentTransport);
                        }
                    }
                }
                else
                    this.UserDialogs.Alert("Nie zaznaczono wszystkich opcji");
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Writes the slot into the shared transport object. In any-branch mode the facility comes
        /// from the slot, so its facilityId must then have a value. Then builds the date text and
        /// restyles the list so that only the chosen hour is white and bold.
        /// </summary>
        private void OnAppointmentHourSelected(ScheduleAPI value)
        {
            if (value != null)
            {
                AppointmentTransport.schedule = value;
                if (_isAnyBranch)
                {
                    AppointmentTransport.facilityId = value.facilityId.Value;
                }
                FullSelectedDate = AppointmentTransport.schedule.startTime.Value.ToString("d MMMM yyyy") + " " + value.TimeIntervalText;
                foreach (var item in this.AppointmentHours)
                {
                    if (item == value)
                    {
                        item.TextColor = "#ffffff";
                        item.Attributes = FontAttributes.Bold;
                    }
                    else
                    {
                        item.TextColor = "#000000";
                        item.Attributes = FontAttributes.None;
                    }
                }
            }
            else
            {
                this.FullSelectedDate = string.Empty;
            }
        }

        private void ShowServiceMessageIfExist(string serviceMessage)
        {
            if (!string.IsNullOrEmpty(serviceMessage))
                this.UserDialogs.Alert(serviceMessage, "Wiadomość");
        }

        /// <summary>
        /// Sets both arrows to enabled. The empty-month branch in DoSpecialDatesAsync may disable
        /// one again afterwards.
        /// </summary>
        private void UpdateArrowsNavigationPossibility()
        {
            IsLeftArrowEnabled.Value = true;
            IsRightArrowEnabled.Value = true;
        }
    }
}
