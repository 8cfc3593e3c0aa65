/*
 * Backs a page with a single accept command, which closes the current modal page through the
 * navigation service. The acceptance flag is set by the registration view model before this page
 * is pushed, so nothing is recorded here.
 */
using Acr.UserDialogs;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;

namespace BELNEREN.Patient.ViewModel.Register
{
    public class RegisterContractViewModel : BaseViewModel
    {
        #region Public

        public RegisterContractViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs)
            : base(deviceService, navigationService, userDialogs)
        {
            AcceptContractButton = new RelayCommand(AcceptContractButtonClick);
        }

        public RelayCommand AcceptContractButton { get; private set; }

        #endregion

        #region Private

        private void AcceptContractButtonClick()
        {
            NavigationService.PopModal();
        }

        #endregion
    }
}
