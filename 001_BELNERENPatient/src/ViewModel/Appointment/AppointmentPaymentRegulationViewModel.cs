/*
 * Backs the payment regulations page; its single command only navigates back to the previous page.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.Views.Register;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentPaymentRegulationViewModel : BaseViewModel
    {
        public AppointmentPaymentRegulationViewModel(IDeviceService deviceService,
            INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs) { }

        #region Commands
        private RelayCommand acceptContractButton;

        /// <summary>
        /// Created on first read and reused afterwards. The register status screen marks the
        /// contract as accepted before it opens this page.
        /// </summary>
        [ExcludeFromCoverage]
        public RelayCommand AcceptContractButton =>
            acceptContractButton ?? (acceptContractButton = new RelayCommand(ExecuteAcceptContractButton));
        #endregion


        // Go back!
        void ExecuteAcceptContractButton()
        {
            NavigationService.GoBack();
        }
    }
}
