/*
 * Drives the final status screen after an appointment registration. OnParameterArrivedAsync
 * receives a payment URL. A non-empty URL is stored and makes the payment section visible; an
 * empty or null one marks the contract as accepted instead. The payment command opens the stored
 * URL only once ContractAccepted is true, and opening the regulations page sets that flag. The
 * back and next commands leave the screen and hide the payment section again.
 */
using System;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentRegisterStatusViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// True either when no payment URL arrived or once the regulations page has been opened; it
        /// gates ExecutePaymentCommand.
        /// </summary>
        bool contractAccepted;
        bool paymentIsVisible;
        /// <summary>
        /// Stored only when non-empty, and read by ExecutePaymentCommand.
        /// </summary>
        string paymentURL;

        #endregion

        #region Properties

        [ExcludeFromCoverage]
        public bool ContractAccepted
        {
            get { return contractAccepted; }
            set
            {
                contractAccepted = value;
                RaisePropertyChanged(nameof(ContractAccepted));
            }
        }

        [ExcludeFromCoverage]
        public bool PaymentIsVisible
        {
            get { return paymentIsVisible; }
            set
            {
                paymentIsVisible = value;
                RaisePropertyChanged(nameof(PaymentIsVisible));
            }
        }
        #endregion

        #region Commands
        private RelayCommand goBackCommand;
        private RelayCommand nextButtonCommand;
        private RelayCommand paymentCommand;
        private RelayCommand paymentRegulation;

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        [ExcludeFromCoverage]
        public RelayCommand NextButtonCommand => nextButtonCommand ?? (nextButtonCommand = new RelayCommand(ExecuteNextButtonCommand));

        [ExcludeFromCoverage]
        public RelayCommand PaymentCommand => paymentCommand ?? (paymentCommand = new RelayCommand(ExecutePaymentCommand));

        [ExcludeFromCoverage]
        public RelayCommand PaymentRegulation => paymentRegulation ?? (paymentRegulation = new RelayCommand(ExecutePaymentRegulation));

        #endregion

        #region Constructor

        public AppointmentRegisterStatusViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs)
        {
            // The payment section starts hidden until a non-empty URL arrives.
            PaymentIsVisible = false;
        }

        #endregion

        #region Lifecycle

        public void OnParameterArrivedAsync(string paymentURL)
        {
            if (! string.IsNullOrEmpty(paymentURL)) 
            { 
                this.paymentURL = paymentURL;
                PaymentIsVisible = true;
            }
            else ContractAccepted = true;
        }

        #endregion

        #region CommandsImplementation

        private void ExecuteGoBackCommand()
        {
            // ViewModelLocator.ResetAppointment is called before going back, and PaymentIsVisible
            // is cleared after navigation has been requested.
            ViewModelLocator.ResetAppointment();
            NavigationService.GoBack();
            PaymentIsVisible = false;
        }

        private void ExecuteNextButtonCommand()
        {
            // NavigateAndClear targets the dashboard instead of returning through the booking
            // screens.
            NavigationService.NavigateAndClear(AppPages.DashboardPage);
            PaymentIsVisible = false;
        }

        private void ExecutePaymentCommand()
        {
            // Without acceptance the user gets an alert asking them to accept the payment terms,
            // and no URI is opened.
            if (ContractAccepted == true)
            {
                if (!string.IsNullOrEmpty(paymentURL))
                {
                    DeviceService.OpenUri(new Uri(paymentURL));
                }
            }
            else
            {
                UserDialogs.Alert("Musisz zaakceptować regulamin płatności");
            }
        }

        private void ExecutePaymentRegulation() 
        {
            // The flag is set before navigating, so having opened the regulations page is enough
            // for the payment command to proceed afterwards.
            ContractAccepted = true;
            NavigationService.NavigateTo(AppPages.AppointmentPaymentRegulationPage, null);
        }

        #endregion
    }
}
