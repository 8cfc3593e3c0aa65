/*
 * Exposes one bindable command that returns to the previous page through the base class's
 * NavigationService; the constructor's services are only passed on to BaseViewModel.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Contact
{
    public class ContactSuccessViewModel : BaseViewModel
    {
        private RelayCommand goBackCommand;

        public ContactSuccessViewModel(IDeviceService deviceService,
                                          INavigationService navigationService,
                                          IUserDialogs userDialogs)
            : base(deviceService, navigationService, userDialogs)
        {
        }

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// </summary>
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }
    }
}
