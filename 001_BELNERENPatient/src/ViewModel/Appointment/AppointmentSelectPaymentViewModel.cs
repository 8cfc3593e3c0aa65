/*
 * Offers the payment methods available for the chosen speciality and forwards the appointment
 * registration object to the step that fits the method picked. OnParameterArrivedAsync loads the
 * methods for the speciality and the user's Pesel. PrepareView then turns them into four
 * visibility flags, plus one flag for when none is shown. The insurance, NFZ and online commands
 * look up their method in the loaded list by upper-cased name, record it on the registration
 * object and navigate, so they depend on the load having finished. Cash, online and NFZ go to the
 * calendar page; insurance first fetches payers and then goes to the payer search page.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Common.Concurrency;
using Xamarin.Common.Testing;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentSelectPaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared registration object received from the previous screen; each pay command writes
        /// into it before passing it on.
        /// </summary>
        private AppointmentRegistrationDto _appointmentTransportObject;
        private bool _cashVisibility;
        private bool _insuranceVisibility;
        private bool _nfzVisibility;
        private bool _onlineVisibility;
        private bool _noOptionVisible;
        /// <summary>
        /// Filled by OnParameterArrivedAsync, then matched by name in PrepareView and in the
        /// insurance, NFZ and online commands.
        /// </summary>
        private List<PaymentMethodAPI> _paymentMethods;

        private IAppointmentService AppointmentService;
        private ISettingsDataService SettingsDataService;
        private ISettingService SettingService;
        private RelayCommand cashPayCommand;
        private RelayCommand goBackCommand;
        private RelayCommand insurancePayCommand;
        private RelayCommand nFZPayCommand;
        private RelayCommand onlinePayCommand;

        public AppointmentSelectPaymentViewModel(IDeviceService deviceService, INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs, ISettingService settingService, IAppointmentService appointmentService, ISettingsDataService settingDataService) : base(deviceService, navigationService, userDialogs)
        {
            AppointmentService = appointmentService;
            SettingService = settingService;
            SettingsDataService = settingDataService;
        }


        #region Properties

        [ExcludeFromCoverage]
        public bool NoOptionVisibility
        {
            get { return _noOptionVisible; }
            set
            {
                _noOptionVisible = value;
                RaisePropertyChanged(nameof(NoOptionVisibility));
            }
        }

        [ExcludeFromCoverage]
        public bool CashVisibility
        {
            get { return _cashVisibility; }
            set
            {
                _cashVisibility = value;
                RaisePropertyChanged(nameof(CashVisibility));
            }
        }

        [ExcludeFromCoverage]
        public bool InsuranceVisibility
        {
            get { return _insuranceVisibility; }
            set
            {
                _insuranceVisibility = value;
                RaisePropertyChanged(nameof(InsuranceVisibility));
            }
        }

        [ExcludeFromCoverage]
        public bool NfzVisibility
        {
            get { return _nfzVisibility; }
            set
            {
                _nfzVisibility = value;
                RaisePropertyChanged(nameof(NfzVisibility));
                // NoNfzVisibility has no setter of its own, so its change is raised here whenever
                // NfzVisibility changes.
                RaisePropertyChanged(nameof(NoNfzVisibility));
            }
        }

        [ExcludeFromCoverage]
        public bool NoNfzVisibility => !_nfzVisibility;

        [ExcludeFromCoverage]
        public bool OnlineVisibility
        {
            get { return _onlineVisibility; }
            set
            {
                _onlineVisibility = value;
                RaisePropertyChanged(nameof(OnlineVisibility));
            }
        }

        #endregion

        #region Commands

        [ExcludeFromCoverage]
        public RelayCommand CashPayCommand => cashPayCommand ?? (cashPayCommand = new RelayCommand(ExecuteCashPayCommand));

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand InsurancePayCommand =>
            insurancePayCommand ?? (insurancePayCommand = new RelayCommand(ExecuteInsurancePayCommand));

        [ExcludeFromCoverage]
        public RelayCommand NFZPayCommand => nFZPayCommand ?? (nFZPayCommand = new RelayCommand(ExecuteNFZPayCommand));

        [ExcludeFromCoverage]
        public RelayCommand OnlinePayCommand =>
            onlinePayCommand ?? (onlinePayCommand = new RelayCommand(ExecuteOnlinePayCommand));

        #endregion

        /// <summary>
        /// Declared async void, so callers cannot await it; an exception from the request is caught
        /// and logged below. The loading indicator covers the whole wait, because the using block
        /// ends only after PrepareView has run.
        /// </summary>
        public async void OnParameterArrivedAsync(AppointmentRegistrationDto item) 
        {
            try
            {
                using (UserDialogs.Loading())
                { 
                  _appointmentTransportObject = item;
                  // A failed request leaves no method, so the no-option message shows.
                  _paymentMethods = (await AppointmentService.GetPaymentMethodsPerService(item.speciality, SettingService.Pesel)).Data ?? new List<PaymentMethodAPI>();
                  PrepareView();
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        #region CommandsImplementation

        private void ExecuteCashPayCommand()
        {
            Debouncer.Execute(1000, () =>
            {
                // Unlike the other commands, cash builds its method locally instead of looking it
                // up in _paymentMethods, so it does not depend on the names the service returned.
                _appointmentTransportObject.PaymentMethod = new PaymentMethodAPI() { name = "Płacę sam", comment = ""};
                if (_appointmentTransportObject.PaymentMethod != null)
                {
                    NavigationService.NavigateTo(AppPages.AppointmentCalendarPage, _appointmentTransportObject);
                    _appointmentTransportObject.paymentMethodId = _appointmentTransportObject.PaymentMethod.id;
                }
            });
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        private async void ExecuteInsurancePayCommand()
        {
            Debouncer.Execute(1000, async () =>
            {
                // Only the method's name is upper-cased before being compared with the literal
                // label. If nothing matches, PaymentMethod becomes null and no navigation happens.
                _appointmentTransportObject.PaymentMethod = _paymentMethods.FirstOrDefault(s =>
                    s.name.ToUpper() == "ABONAMENT / INNE UBEZPIECZENIE");

                if (_appointmentTransportObject.PaymentMethod != null)
                {
                    // Pesel here is read from the default SimpleIoc container rather than from the
                    // injected SettingService field. The payers are stored on the registration
                    // object, and the payer search screen copies them into its full list.
                    var responde = await SettingsDataService.GetPayers(SimpleIoc.Default.GetInstance<ISettingService>().Pesel);
                    _appointmentTransportObject.InsurancePayers = responde.Data;
                    NavigationService.NavigateTo(AppPages.AppointmentInsuranceSearchPage, _appointmentTransportObject);
                }
            });
        }

        private void ExecuteNFZPayCommand()
        {
            Debouncer.Execute(1000, () =>
            {
                _appointmentTransportObject.PaymentMethod =
                    _paymentMethods.FirstOrDefault(s => s.name.ToUpper() == "NFZ");

                if (_appointmentTransportObject.PaymentMethod != null)
                {
                    // On this path payerId is set to the literal "-1", whereas the insurance path
                    // sets it later from the chosen payer's id.
                    _appointmentTransportObject.paymentMethodId = _appointmentTransportObject.PaymentMethod.id;
                    _appointmentTransportObject.payerId = "-1";
                    NavigationService.NavigateTo(AppPages.AppointmentCalendarPage, _appointmentTransportObject);
                }
            });
        }

        private void ExecuteOnlinePayCommand()
        {
            Debouncer.Execute(1000, () =>
            {
                // Same lookup as the NFZ command but with the online label; payerId is left as it
                // was.
                _appointmentTransportObject.PaymentMethod =
                    _paymentMethods.FirstOrDefault(s => s.name.ToUpper() == "PŁATNOŚĆ ONLINE");

                if (_appointmentTransportObject.PaymentMethod != null)
                {
                    NavigationService.NavigateTo(AppPages.AppointmentCalendarPage, _appointmentTransportObject);
                    _appointmentTransportObject.paymentMethodId = _appointmentTransportObject.PaymentMethod.id;
                }
            });
        }

        public ICommand ClickCommand
        {
            get
            {
                // Each read of this property builds a new Command. The URL string becomes a Uri,
                // and Launcher.TryOpenAsync is started without awaiting its result.
                return new Command<string>(url => { Launcher.TryOpenAsync(new Uri(url)); });
            }
        }

        #endregion

        private void PrepareView()
        {
            try
            {
                foreach (var method in _paymentMethods)
                {
                    var disabled = method.disabled;
                    // Names are upper-cased before matching, so "Gotówka" and "GOTÓWKA" both set
                    // the cash flag, and names outside the four labels are ignored. Example:
                    // GOTÓWKA disabled and NFZ enabled give CashVisibility false and NfzVisibility
                    // true. When a label appears twice, the later entry wins.
                    switch (method.name.ToUpper())
                    {
                        case "GOTÓWKA":
                            CashVisibility = !disabled;
                            break;
                        case "PŁATNOŚĆ ONLINE":
                            OnlineVisibility = !disabled;
                            break;
                        case "ABONAMENT / INNE UBEZPIECZENIE":
                            InsuranceVisibility = !disabled;
                            break;
                        case "NFZ":
                            NfzVisibility = !disabled;
                            break;
                    }
                }
                // Flags are assigned only for labels present in the list, so a missing label keeps
                // its earlier value, which is false on a fresh instance. The no-option view shows
                // only when all four flags are false; in the example above, NFZ alone keeps it
                // hidden.
                NoOptionVisibility = !_cashVisibility && !_insuranceVisibility && !_onlineVisibility && !_nfzVisibility;
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }
    }
}
