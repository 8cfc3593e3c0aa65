/*
 * Shows all doctors and filters them by name or specialisation as the user types. The constructor
 * starts OnPrepareViewAsync, which loads the whole list once into FullDoctorsList. SearchMethod
 * then rebuilds Doctors from that list on every change of SearchedText. Choosing a doctor
 * navigates to the doctor page with that doctor's Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentDoctorSearchViewModel : BaseViewModel
    {
        #region private properties

        private readonly IDoctorService doctorService;

        private RelayCommand goBackCommand;
        private RelayCommand loadMoreCommand;
        private RelayCommand searchCommand;
        private AppointmentRegistrationDto _appointmentRegistrationDto;
        private MakeAppointmentCarryModel _makeAppointmentCarryModel;
        private ObservableCollection<DoctorDto> doctors;
        private DoctorDto doctorsItemSelected;
        /// <summary>
        /// Unfiltered source for every search. It starts empty, so a search before loading finishes
        /// gives an empty Doctors list instead of failing.
        /// </summary>
        public List<DoctorDto> FullDoctorsList = new List<DoctorDto>();

        private string searchedText;

        #endregion

        #region Constructors
        public AppointmentDoctorSearchViewModel(IDeviceService deviceService,
                                                INavigationService navigationService,
                                                Acr.UserDialogs.IUserDialogs userDialogs,
                                                IDoctorService doctorService) : base(deviceService, navigationService, userDialogs)
        {
            this.doctorService = doctorService;
            // OnPrepareViewAsync is async void, so the constructor returns before the doctors
            // arrive, and load errors are only logged.
            OnPrepareViewAsync();
        }
        #endregion

        #region Commands

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(GoBackClick));

        [ExcludeFromCoverage]
        public RelayCommand LoadMoreCommand => loadMoreCommand ?? (loadMoreCommand = new RelayCommand(LoadMoreCommandMethod));

        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => searchCommand ?? (searchCommand = new RelayCommand(SearchMethod));

        #endregion

        #region Properties

        [ExcludeFromCoverage]
        public AppointmentRegistrationDto AppointmentRegistrationDto
        {
            get { return _appointmentRegistrationDto; }
            set { _appointmentRegistrationDto = value; RaisePropertyChanged(nameof(AppointmentRegistrationDto)); }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<DoctorDto> Doctors
        {
            get { return doctors; }
            set { doctors = value; RaisePropertyChanged(nameof(Doctors)); }
        }

        [ExcludeFromCoverage]
        public DoctorDto DoctorsItemSelected
        {
            get { return doctorsItemSelected; }
            set
            {
                // Setting the property to null re-enters this setter, which stores null and raises
                // the notification, so the list clears its selection before navigation. The outer
                // call then raises the notification again.
                doctorsItemSelected = value;
                if (value != null)
                {
                    DoctorsItemSelected = null;
                    NavigationService.NavigateTo(AppPages.AppointmentDoctorSelectPage, value.Id);
                }
                RaisePropertyChanged(nameof(DoctorsItemSelected));
            }
        }

        [ExcludeFromCoverage]
        public MakeAppointmentCarryModel MakeAppointmentCarryModel
        {
            get { return _makeAppointmentCarryModel; }
            set { _makeAppointmentCarryModel = value; RaisePropertyChanged(nameof(MakeAppointmentCarryModel)); }
        }

        [ExcludeFromCoverage]
        public string SearchedText
        {
            get { return searchedText; }
            set
            {
                searchedText = value;
                SearchMethod();
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        #endregion

        public async void OnPrepareViewAsync()
        {
            try
            {
                // Empty text shows the whole list, so no earlier filter stays on.
                SearchedText = "";
                using (this.UserDialogs.Loading(""))
                {
                    // A single request with the arguments 0 and 10000, whose Data.content replaces
                    // FullDoctorsList. If Data or content is null, the resulting exception is
                    // caught and logged, and Doctors keeps its previous contents.
                    var tmpSearch = await doctorService.GetAllDoctors(0, 10000);
                    FullDoctorsList = tmpSearch.Data.content;
                    // Both soonest-schedule flags are set to false on every doctor before the list
                    // is shown.
                    foreach (var item in FullDoctorsList)
                    {
                        item.SoonestScheduleVisibility = false;
                        item.NoSoonestScheduleText = false;
                    }
                    Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        private void GoBackClick()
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

        private async void LoadMoreCommandMethod()
        {

        }

        /// <summary>
        /// Matches a case-insensitive substring of either FullName or FullSpecializations, so "ann"
        /// matches a doctor named Anna even when no specialisation contains it. Any exception
        /// during filtering is logged, and Doctors keeps its previous contents.
        /// </summary>
        private void SearchMethod()
        {
            try
            {
                // Clearing the text restores the full list.
                if (!string.IsNullOrEmpty(SearchedText) && FullDoctorsList != null)
                {
                    Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList.Where(s => s.FullName.ToLower().Contains(SearchedText.ToLower()) || s.FullSpecializations.ToLower().Contains(SearchedText.ToLower())));
                }
                else if (FullDoctorsList != null)
                {
                    Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }
    }
}
