/*
 * Backs the confirmation page pushed after a successful password reminder request; its only
 * command closes it by popping the modal page.
 */
using BELNEREN.Patient.Services;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;

namespace BELNEREN.Patient.ViewModel.Login
{
    public class ThanksForResetPassViewModel : BaseViewModel
    {
        public ThanksForResetPassViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs)
            : base(deviceService, navigationService, userDialogs)
        {
            GoBackCommand = new RelayCommand(GoBackClick);
        }

        public RelayCommand GoBackCommand { get; private set; }


        void GoBackClick()
        {
            NavigationService.PopModal();
        }
    }
}
