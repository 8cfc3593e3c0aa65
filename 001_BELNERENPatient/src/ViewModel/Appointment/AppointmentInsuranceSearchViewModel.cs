/*
 * Lets the user filter the insurance payers carried in the appointment registration object and
 * pick one. OnParametersArrived stores the source list in FullPayerList and shows a copy in
 * InsurancePayers. Every change to SearchedText, and every run of SearchCommand, rebuilds
 * InsurancePayers from FullPayerList. Picking a payer stores it on the registration object and
 * forwards that object in one of two ways. A payer that carries a message goes to the payer info
 * page; any other payer goes straight to the calendar page with payerId filled in.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Common.Concurrency;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentInsuranceSearchViewModel : BaseViewModel
    {
        private AppointmentRegistrationDto _appointmentTransportObject;
        private ObservableCollection<PayerContractDto> _insurancePayers;
        private PayerContractDto _insurancePayerSelected;
        private string _searchedText;
        private RelayCommand _goBackCommand;
        private RelayCommand _searchCommand;
        public AppointmentInsuranceSearchViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs)
        { }

        /// <summary>
        /// Keeps the full payer list in FullPayerList and shows a copy in InsurancePayers, so
        /// filtering never loses entries from the source list.
        /// </summary>
        public void OnParametersArrived(AppointmentRegistrationDto parameter)
        {
            // The loading indicator lasts only as long as the using block and is dismissed when
            // the block ends.
            using (UserDialogs.Loading())
            {
                _appointmentTransportObject = parameter;

                // InsurancePayers is replaced only when the incoming list is non-null; otherwise
                // it keeps whatever it held before.
                if (_appointmentTransportObject.InsurancePayers != null)
                {
                    InsurancePayers = new ObservableCollection<PayerContractDto>(_appointmentTransportObject.InsurancePayers);
                }
                // FullPayerList is set even when InsurancePayers is null, to an empty list, so a
                // later search finds nothing instead of throwing.
                FullPayerList = _appointmentTransportObject.InsurancePayers ?? new List<PayerContractDto>();
            }
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// The filter ignores case, so "abc" matches "ABC Med". Every search rebuilds the list from
        /// the full list rather than narrowing the current one; no text matches every payer.
        /// </summary>
        private void ExecuteSearchCommand()
        {
            // Each search assigns a new collection rather than clearing and refilling the old one,
            // so observers get a single change notification for the whole list.
            InsurancePayers = new ObservableCollection<PayerContractDto>(FullPayerList.Where(s => s.name.ToLower().Contains((SearchedText ?? "").ToLower())));
        }

        /// <summary>
        /// Public and settable; it is assigned in OnParametersArrived and read by
        /// ExecuteSearchCommand.
        /// </summary>
        public List<PayerContractDto> FullPayerList { get; set; }

        #region Properties
        [ExcludeFromCoverage]
        public ObservableCollection<PayerContractDto> InsurancePayers
        {
            get { return _insurancePayers; }
            set
            {
                _insurancePayers = value;
                RaisePropertyChanged(nameof(InsurancePayers));
            }
        }

        [ExcludeFromCoverage]
        public PayerContractDto InsurancePayerSelected
        {
            get { return _insurancePayerSelected; }
            set
            {
                // Selection handling runs in a callback passed to Debouncer.Execute with 1000. The
                // property change below is raised from the setter itself, outside that callback.
                Debouncer.Execute(1000, () =>
                {
                    // A null value leads to no storing and no navigation inside the callback.
                    if (value != null)
                    {
                        _insurancePayerSelected = value;
                        // The choice is written onto the shared registration object, which is
                        // where the info page reads InsurancePayerSelected from.
                        _appointmentTransportObject.InsurancePayerSelected = _insurancePayerSelected;

                        // A non-empty message sends the user through the info page, which sets
                        // payerId itself only for a payer that is not disabled. Without a message,
                        // payerId is set here and the info page is skipped.
                        if (!string.IsNullOrEmpty(InsurancePayerSelected.message))
                        {
                            NavigationService.NavigateTo(AppPages.AppointmentInsuranceInfoPage, _appointmentTransportObject);
                        }
                        else
                        {
                            _appointmentTransportObject.payerId = InsurancePayerSelected.id.ToString();
                            NavigationService.NavigateTo(AppPages.AppointmentCalendarPage, _appointmentTransportObject);
                        }

                        // Clearing the field makes the getter return null once navigation has been
                        // requested, while the chosen payer stays on the registration object.
                        _insurancePayerSelected = null;
                    }
                });
                RaisePropertyChanged(nameof(InsurancePayerSelected));
            }
        }

        [ExcludeFromCoverage]
        public string SearchedText
        {
            get => _searchedText;
            set
            {
                _searchedText = value;
                // Searching from the setter filters on each text change, and does so before
                // observers are told that SearchedText changed.
                ExecuteSearchCommand();
                RaisePropertyChanged(nameof(SearchedText));
            }
        }
        #endregion

        #region Commands

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand(ExecuteSearchCommand));

        #endregion
    }
}
