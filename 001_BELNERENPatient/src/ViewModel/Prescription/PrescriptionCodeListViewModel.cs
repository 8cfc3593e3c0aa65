/*
 * Loads the prescription codes for the patient whose Pesel is held by the settings service and
 * exposes them as a bindable collection, or shows an offline text instead. OnPrepareView is the
 * entry point. It checks connectivity once and calls the prescription service while a loading
 * dialog is shown. It then publishes the result through PrescriptionCodes and
 * NoInternetTextVisibility, both of which raise change notifications. GoBackCommand is created on
 * first read and returns to the previous page.
 */
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Prescription
{
    public class PrescriptionCodeListViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Becomes true when OnPrepareView finds no connection; the next call that finds a
        /// connection sets it back to false.
        /// </summary>
        private bool _noInternetTextVisibility;
        private ObservableCollection<PrescriptionCodeDto> _prescriptionCodes;
        private IPrescriptionService PrescriptionService;
        private ISettingService SettingService;
        private RelayCommand _goBackCommand;

        #endregion

        #region Public

        public PrescriptionCodeListViewModel(IDeviceService deviceService,
                                             INavigationService navigationService,
                                             IUserDialogs userDialogs,
                                             IPrescriptionService prescriptionService,
                                             ISettingService settingService)
            : base(deviceService, navigationService, userDialogs)
        {
            PrescriptionService = prescriptionService;
            SettingService = settingService;
        }

        [ExcludeFromCoverage]
        public bool NoInternetTextVisibility
        {
            get
            {
                return _noInternetTextVisibility;
            }
            set
            {
                _noInternetTextVisibility = value;
                RaisePropertyChanged(() => NoInternetTextVisibility);
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<PrescriptionCodeDto> PrescriptionCodes
        {
            get
            {
                return _prescriptionCodes;
            }
            set
            {
                _prescriptionCodes = value;
                RaisePropertyChanged(() => PrescriptionCodes);
            }
        }
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand
        {
            get { return _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand)); }
        }

        /// <summary>
        /// async void, so the caller cannot await it and gets control back at the first await; the
        /// collection and the flag are set after the service answers.
        /// </summary>
        public async void OnPrepareView()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Disposing the loading dialog at the end of the using block hides it, also when
                // the service call throws.
                using (UserDialogs.Loading(""))
                {
                    Response<System.Collections.Generic.List<PrescriptionCodeDto>> response =
                        await PrescriptionService.GetPatientsPrescriptionCodes(SettingService.Pesel);

                    // A null response or null Data leaves PrescriptionCodes as it was, for example
                    // holding the codes from an earlier call, and the offline text is still hidden
                    // below.
                    if (response?.Data != null)
                    {
                        PrescriptionCodes = new ObservableCollection<PrescriptionCodeDto>(response.Data);
                    }
                }
                NoInternetTextVisibility = false;
            }
            else
            {
                NoInternetTextVisibility = true;
                // Offline, any codes from an earlier online load are replaced by an empty,
                // non-null collection.
                PrescriptionCodes = new ObservableCollection<PrescriptionCodeDto>();
            }

        }

        #endregion

        #region Private

        private void ExecuteAddNewPrescriptionCommand()
        {
            NavigationService.NavigateTo(Helpers.AppPages.PrescriptionFormPage);
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        #endregion
    }
}
