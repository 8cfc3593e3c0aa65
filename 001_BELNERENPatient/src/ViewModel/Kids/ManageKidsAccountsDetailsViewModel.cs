/*
 * Backs a page showing one child subaccount's details. A PESEL is passed to
 * OnParameterArrivedAsync, which loads the details from the login service and sets
 * SubaccountDetails. The property change then updates the bound view, and the only command goes
 * back.
 */
using System;
using Xamarin.Common.Testing;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Kids
{
    public class ManageKidsAccountsDetailsViewModel : BaseViewModel
    {

        private SubaccountDetails _subaccountDetails;

        [ExcludeFromCoverage]
        public SubaccountDetails SubaccountDetails {
            get => _subaccountDetails;
            set
            {
                _subaccountDetails = value;
                RaisePropertyChanged(nameof(SubaccountDetails));
            }
        }


        public RelayCommand GoBackCommand { get; private set; }

        private ILoginService LoginService;
        private ISettingService SettingService;


        public ManageKidsAccountsDetailsViewModel(
            IDeviceService deviceService, 
            INavigationService navigationService, 
            Acr.UserDialogs.IUserDialogs userDialogs, 
            ISettingService settingService,
            ILoginService loginService) : base(deviceService, navigationService, userDialogs)
        {
            GoBackCommand = new RelayCommand(GoBackClick);
            SettingService = settingService;
            LoginService = loginService;
        }

        /// <summary>
        /// Being async void, the caller cannot await it, so the view keeps its previous value until
        /// the request completes. The response's Data is assigned as is, even when it is null.
        /// </summary>
        public async void OnParameterArrivedAsync(String pesel)
        {
            SubaccountDetails = (await LoginService.GetSubaccountDetails(pesel)).Data;
        }

        void GoBackClick()
        {
            NavigationService.GoBack();
        }
    }
}
