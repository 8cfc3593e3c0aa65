/*
 * Lets the user filter a doctor list by name and pick one entry. The chosen doctor is broadcast
 * through MessagingCenter under "DoctorSelected", after which the page navigates back.
 * OnParametersArrived must run first, because it fills FullDoctorsList, the unfiltered source that
 * every search re-filters. Doctors holds only the displayed subset and is replaced wholesale on
 * each change of SearchedText.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppSearchSelDoctorViewModel : BaseViewModel
    {
        #region Prop

        private ObservableCollection<DoctorDto> doctors;
        [ExcludeFromCoverage]
        public ObservableCollection<DoctorDto> Doctors
        {
            get => doctors;
            set
            {
                doctors = value;
                RaisePropertyChanged(nameof(Doctors));
            }
        }

        private DoctorDto doctorselected;
        [ExcludeFromCoverage]
        public DoctorDto DoctorSelected
        {
            get => doctorselected;
            set
            {
                // A non-null pick is not stored: the field is reset to null, so the list shows no
                // selection afterwards and the same doctor can be tapped again.
                if (value != null)
                {
                    doctorselected = null;
                    // The message is sent before navigating back, with this view model as sender
                    // and the doctor as payload.
                    Xamarin.Forms.MessagingCenter.Send<BaseViewModel, DoctorDto>(this, "DoctorSelected", value);
                    NavigationService.GoBack();
                }
                else
                {
                        doctorselected = value;
                }
                RaisePropertyChanged(nameof(DoctorSelected));
            }
        }

        /// <summary>
        /// The unfiltered copy taken in OnParametersArrived. Doctors is always rebuilt from it,
        /// never from itself.
        /// </summary>
        public List<DoctorDto> FullDoctorsList { get; set; }
        #endregion
        #region cmd
        private RelayCommand goBackCommand;
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        private RelayCommand searchCommand;
        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => searchCommand ?? (searchCommand = new RelayCommand(ExecuteSearchCommand));
        #endregion

        private string searchedText;
        #region methods
        [ExcludeFromCoverage]
        public string SearchedText
        {
            get => searchedText;
            set
            {
                searchedText = value;
                // Each assignment filters immediately. If FullDoctorsList is still null because
                // OnParametersArrived has not run, Where throws here.
                ExecuteSearchCommand();
                RaisePropertyChanged(nameof(SearchedText));
            }
        }
        public AppSearchSelDoctorViewModel(IDeviceService deviceService,
                                           INavigationService navigationService,
                                            Acr.UserDialogs.IUserDialogs userDialogs
                                            ) : base(deviceService, navigationService, userDialogs)
        {

        }

        public void OnParametersArrived(ObservableCollection<DoctorDto> list)
        {
            using (UserDialogs.Loading())
            {

                Doctors = list;
                // ToList takes a separate copy, so later replacements of Doctors leave the search
                // source intact.
                FullDoctorsList = list.ToList();
            }
         
        }
        private void ExecuteGoBackCommand()
        {
                NavigationService.GoBack();
        }

        private void ExecuteSearchCommand()
        {
            // Case-insensitive substring match on FullName, e.g. "now" matches "Anna Nowak". A
            // null SearchedText matches every doctor, and a null FullName throws here.
            Doctors = new ObservableCollection<DoctorDto>(FullDoctorsList.Where(s => s.FullName.ToLower().Contains((SearchedText ?? "").ToLower())));
        }

        #endregion

    }
}
