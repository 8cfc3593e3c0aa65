/*
 * Loads appointments from IAppointmentService when built, provided the device reports a
 * connection. FullAppointmentsList is kept as the unfiltered source and Appointments as the bound
 * collection. Setting SearchedText filters by doctor name, doctor specializations or service name.
 * Offline, both lists are empty and a header message and the no-internet flag are shown instead.
 * Selecting an item opens the detail page with that appointment and clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using Plugin.Connectivity.Abstractions;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.HistoryAppointment
{
    public class HistoryAppointmentListViewModel : BaseViewModel
    {
        IConnectivity ConnectivityService;
        IAppointmentService AppointmentService;
        #region Private flields
        private ObservableCollection<AppointmentDto> _appointments;
        private AppointmentDto _appointmentsItemSelected;
        public List<AppointmentDto> FullAppointmentsList;
        private string _headerText;
        private bool _noInternetTextVisibility;
        private string _searchedText;
        private RelayCommand _goBackCommand;
        private RelayCommand _searchCommand;
        #endregion

        public HistoryAppointmentListViewModel(IDeviceService deviceService,
                                               INavigationService navigationService,
                                               Acr.UserDialogs.IUserDialogs userDialogs,
                                               IAppointmentService appointmentService,
                                               IConnectivity connectivity)
            : base(deviceService, navigationService, userDialogs)
        {
            AppointmentService = appointmentService;
            ConnectivityService = connectivity;
            // Started without waiting, so the constructor returns before loading completes; being
            // public, the method can also be called again to reload.
            OnPrepareViewAsync();
        }

        async public void OnPrepareViewAsync()
        {
            if (ConnectivityService.IsConnected)
            {
                using (UserDialogs.Loading())
                {
                    // Called with the arguments null, 0 and 1000; the result replaces both lists
                    // wholesale.
                    var allAppointments = await AppointmentService.GetPatientsAppointments(null, 0, 1000);
                    if (allAppointments == null || allAppointments.Data == null || allAppointments.Data.content == null)
                    {
                        // On an incomplete response this returns with the lists, header and
                        // no-internet flag left as they were; leaving the using block still closes
                        // the loading dialog.
                        return;
                    }
                    FullAppointmentsList = allAppointments.Data.content;
                    Appointments = new ObservableCollection<AppointmentDto>(FullAppointmentsList);
                    NoInternetTextVisibility = false;
                    HeaderText = "";
                }
            }
            else
            {
                NoInternetTextVisibility = true;
                // Empty rather than null, so searching offline yields an empty list instead of
                // doing nothing.
                FullAppointmentsList = new List<AppointmentDto>();
                Appointments = new ObservableCollection<AppointmentDto>(FullAppointmentsList);
                HeaderText = "Brak połączenia z internetem";
            }
        }


        #region Public properties
        [ExcludeFromCoverage]
        public ObservableCollection<AppointmentDto> Appointments
        {
            get => _appointments;
            set
            {
                _appointments = value;
                RaisePropertyChanged();
            }
        }
        [ExcludeFromCoverage]
        public AppointmentDto AppointmentsItemSelected
        {
            get => _appointmentsItemSelected;
            set
            {
                // Stored before navigating, then cleared by the nested set below. That call stores
                // null, skips navigation and raises the change, so the view's selection resets and
                // the same row can be tapped again.
                _appointmentsItemSelected = value;
                if (value != null)
                {
                    NavigationService.NavigateTo(AppPages.HistoryAppointmentDetailsPage, value);
                    AppointmentsItemSelected = null;
                }
                RaisePropertyChanged();
            }
        }
        [ExcludeFromCoverage]
        public string HeaderText { get => _headerText; set { _headerText = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public bool NoInternetTextVisibility { get => _noInternetTextVisibility; set { _noInternetTextVisibility = value; RaisePropertyChanged(); } }
        [ExcludeFromCoverage]
        public string SearchedText { get => _searchedText; set { _searchedText = value; SearchMethod(); RaisePropertyChanged(); } }

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));
        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand(SearchMethod));
        #endregion


        #region Private Methods
        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }
    
        private void SearchMethod()
        {
            try
            {
                if (FullAppointmentsList != null)
                {
                    // Each field is matched as a case-insensitive substring, so "kardio" keeps a
                    // visit whose specializations contain "Kardiologia". An empty string matches
                    // every appointment because Contains("") is true, so clearing the box, like a
                    // null text, restores the full list.
                    if (SearchedText != null)
                    {
                        Appointments = new ObservableCollection<AppointmentDto>(FullAppointmentsList.Where(s =>  s.doctor.FullName.ToLower().Contains(SearchedText.ToLower())
                        || s.doctor.FullSpecializations.ToLower().Contains(SearchedText.ToLower())||  s.serviceName.ToLower().Contains(_searchedText.ToLower())));
                    }
                    else
                    {
                        Appointments = new ObservableCollection<AppointmentDto>(FullAppointmentsList);
                    }
                }
            }
            catch (Exception ex)
            {
                // A null doctor, name, specialization string or service name throws inside the
                // filter; the error is logged and Appointments keeps its previous contents.
                LogHelper.AddError(ex);
            }
        }
        #endregion
    }
}
