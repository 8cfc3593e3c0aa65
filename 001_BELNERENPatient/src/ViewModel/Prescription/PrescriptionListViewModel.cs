/*
 * Shows the patient's prescription orders, newest first, and routes to the details page, the order
 * form, or back. Nothing loads until OnPrepareView is called. Online it fetches the list under a
 * loading dialog; offline it empties the list and turns the no-internet flag on. Selecting a
 * prescription clears the selection and opens its details.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELNEREN.Patient.ViewModel.Prescription
{
    public class PrescriptionListViewModel : BaseViewModel
    {
        private bool _noInternetTextVisibility;
        private ObservableCollection<PrescriptionDto> _prescriptions;
        private PrescriptionDto _prescriptionSelected;
        private IPrescriptionService PrescriptionService;

        public PrescriptionListViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, IPrescriptionService prescriptionService)
        : base(deviceService, navigationService, userDialogs)
        {
            PrescriptionService = prescriptionService;
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public bool NoInternetTextVisibility
        {
            get => _noInternetTextVisibility;

            set
            {
                _noInternetTextVisibility = value;
                RaisePropertyChanged(nameof(NoInternetTextVisibility));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<PrescriptionDto> Prescriptions
        {
            get => _prescriptions;

            set
            {
                _prescriptions = value;
                RaisePropertyChanged(nameof(Prescriptions));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public PrescriptionDto PrescriptionSelected
        {
            get => _prescriptionSelected;

            set
            {
                _prescriptionSelected = value;
                if (value != null)
                {
                    // Cleared before navigating, so the nested set raises null and the row does
                    // not stay highlighted. The same prescription can be tapped again.
                    PrescriptionSelected = null;

                    // The selected DTO itself is passed as the navigation parameter.
                    NavigationService.NavigateTo(AppPages.PrescriptionDetailsPage, value);
                }

                RaisePropertyChanged(nameof(PrescriptionSelected));
            }
        }

        #region AddNewPrescriptionCommand

        private RelayCommand _addNewPrescriptionCommand;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public RelayCommand AddNewPrescriptionCommand => _addNewPrescriptionCommand
            ?? (_addNewPrescriptionCommand = new RelayCommand(ExecuteAddNewPrescriptionCommand));

        #endregion AddNewPrescriptionCommand

        #region GoBackCommand

        private RelayCommand _goBackCommand;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand
            ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        #endregion GoBackCommand

        /// <summary>
        /// Called from outside the view model. The constructor loads nothing.
        /// </summary>
        public async void OnPrepareView()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                using (var loading = UserDialogs.Loading())
                {
                    var response = await PrescriptionService.GetPatientsPrescriptions();
                    // The ?. guards only the response. A non-null response must carry non-null
                    // Data here. When content is null, the list already shown stays as it is.
                    if (response?.Data.content != null)
                    {
                        // Sorted newest first, so an order from 7 May comes before one from 5 May.
                        // Orders with equal times keep the service's order, because
                        // OrderByDescending is stable.
                        Prescriptions = new ObservableCollection<PrescriptionDto>(response.Data.content.OrderByDescending(s => s.OrderDateTime));
                    }
                }
                // Cleared once the loading dialog is disposed, even when the list was left
                // unchanged.
                NoInternetTextVisibility = false;
            }
            else
            {
                NoInternetTextVisibility = true;
                Prescriptions = new ObservableCollection<PrescriptionDto>();
            }
        }

        /// <summary>
        /// Opens the order form with a null parameter, so no existing prescription is passed to it.
        /// </summary>
        private void ExecuteAddNewPrescriptionCommand() { NavigationService.NavigateTo(AppPages.PrescriptionFormPage, null); }

        private void ExecuteGoBackCommand() { NavigationService.GoBack(); }
    }
}
