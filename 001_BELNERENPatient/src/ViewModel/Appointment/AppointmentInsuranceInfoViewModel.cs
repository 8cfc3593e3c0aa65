/*
 * Shows the details of one insurance payer chosen on the payer search screen and lets the user
 * continue or go back. OnParameterArrivedAsync receives the shared appointment registration
 * object, copies its selected payer into Payer and that payer's disabled flag into a field, then
 * sets the button label. The next command branches on the same flag. For a disabled payer it
 * returns to the payer list; otherwise it writes the payer's id into payerId and moves to the
 * calendar page with the same object.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentInsuranceInfoViewModel : BaseViewModel
    {
        private readonly ISettingsDataService _settingDataService;
        /// <summary>
        /// Registration object passed between the appointment screens; it is set by
        /// OnParameterArrivedAsync and updated here before being forwarded to the calendar page.
        /// </summary>
        private AppointmentRegistrationDto _appointmentTransportObject;
        /// <summary>
        /// Copied from the selected payer when the parameters arrive; it decides whether the next
        /// button goes back or forward.
        /// </summary>
        private bool _isInsurancePayerDisabled;
        private string _nextButtonText;
        private PayerContractDto payer;

        public AppointmentInsuranceInfoViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs,
            ISettingsDataService settingDataService) : base(deviceService, navigationService, userDialogs)
        {
            _settingDataService = settingDataService;
        }

        [ExcludeFromCoverage]
        public string NextButtonText
        {
            get { return _nextButtonText; }
            set
            {
                _nextButtonText = value;
                RaisePropertyChanged(nameof(NextButtonText));
            }
        }

        [ExcludeFromCoverage]
        public PayerContractDto Payer
        {
            get { return payer; }
            set
            {
                payer = value;
                RaisePropertyChanged(nameof(Payer));
            }
        }

        #region Commands
        private RelayCommand _goBack;
        private RelayCommand _nextButtonCommand;

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBack ?? (_goBack = new RelayCommand(ExecuteGoBack));

        [ExcludeFromCoverage]
        public RelayCommand NextButtonCommand => _nextButtonCommand ?? (_nextButtonCommand = new RelayCommand(ExecuteNextButtonCommand));
        #endregion

        #region CommandsImplementation
        [ExcludeFromCoverage]
        private void ExecuteNextButtonCommand()
        {
            try
            {
                // For a disabled payer the same button returns to the payer list instead of
                // continuing, which matches the label chosen in PrepareView.
                if (_isInsurancePayerDisabled)
                {
                    NavigationService.GoBack();
                }
                else
                {
                    // The id is stored as text in payerId, just as the search screen does for
                    // payers without a message.
                    _appointmentTransportObject.payerId = Payer.id.ToString();
                    NavigationService.NavigateTo(AppPages.AppointmentCalendarPage, _appointmentTransportObject);
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        /// <summary>
        /// Must run before either command, since both commands read the fields set here. It runs
        /// synchronously.
        /// </summary>
        public void OnParameterArrivedAsync(AppointmentRegistrationDto parameter)
        {
            _appointmentTransportObject = parameter;
            _isInsurancePayerDisabled = parameter.InsurancePayerSelected.disabled;
            Payer = parameter.InsurancePayerSelected;
            PrepareView();
        }

        private void ExecuteGoBack()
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
        #endregion

        private void PrepareView()
        {
            // Reads the same disabled flag that was cached above, so the label and the button's
            // behaviour always agree: an enabled payer shows "Akceptuj", and a disabled one shows
            // the label for returning to the payer list.
            NextButtonText = !_appointmentTransportObject.InsurancePayerSelected.disabled ? "Akceptuj" : "Powrót do listy płatników";
        }

    }
}
