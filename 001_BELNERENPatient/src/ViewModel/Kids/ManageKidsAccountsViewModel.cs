/*
 * Shows the accounts returned by ILoginService.GetSubaccounts for SettingService.Pesel, with
 * commands to add an account and to go back. Nothing in this class starts loading:
 * OnPrepareViewAsync must be called to fill KidsCollection, and until then it is null. Selecting
 * an entry opens its details page, passing only that entry's pesel.
 */
using System;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.ObjectModel;
using BELNEREN.Patient.Models;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Kids
{
   public class ManageKidsAccountsViewModel:BaseViewModel
   {
        private ObservableCollection<UserResponse> _kidsCollection;
        [ExcludeFromCoverage]
        public ObservableCollection<UserResponse> KidsCollection { get => _kidsCollection; set { _kidsCollection = value; RaisePropertyChanged(); } }

        private UserResponse _kidsItemSelected;
        [ExcludeFromCoverage]
        public UserResponse KidsItemSelected
        {
            get => _kidsItemSelected;
            set
            {
                _kidsItemSelected = value;
                if (value != null)
                {
                    // Cleared before navigating. The nested set stores null, skips this branch and
                    // raises the change, so the selection is gone when the details page opens.
                    KidsItemSelected = null;
                    NavigationService.NavigateTo(AppPages.ManageKidsAccountsDetailsPage, value.pesel);
                }
                RaisePropertyChanged();
            }
        }
        private ILoginService LoginService;
        public ManageKidsAccountsViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, ISettingService settingService, ILoginService loginService)
                : base(deviceService, navigationService, userDialogs)
        {

            LoginService = loginService;
            GoBackCommand = new RelayCommand(GoBackClick);
            AddKidAccountCommand = new RelayCommand(AddKidAccountClick);
            SettingService = settingService;

        }
        private bool _noInternetTextVisibility;
        private ISettingService SettingService;
        [ExcludeFromCoverage]
        public bool NoInternetTextVisibility { get => _noInternetTextVisibility; set { _noInternetTextVisibility = value; RaisePropertyChanged(); } }
        public async void OnPrepareViewAsync()
        {
            // Reads the static CrossConnectivity instance rather than an injected service, so this
            // check can't be replaced through the constructor.
            if (CrossConnectivity.Current.IsConnected)
            {
                using (UserDialogs.Loading())
                {
                    var response = await LoginService.GetSubaccounts(SettingService.Pesel);
                    // response.Data is wrapped as returned; each call replaces the collection, so
                    // repeated calls reload the list.
                    KidsCollection = new ObservableCollection<UserResponse>(response.Data);
                }
                // Set after the using block, so the loading dialog is already closed when the flag
                // changes.
                NoInternetTextVisibility = false;
            }
            else
            {
                // Offline, an empty collection is bound instead of a stale or null one.
                NoInternetTextVisibility = true;
                KidsCollection = new ObservableCollection<UserResponse>();
            }
        }
        public RelayCommand AddKidAccountCommand
        {
            get;
            private set;
        }

        private void AddKidAccountClick()
        {
            NavigationService.NavigateTo(AppPages.ManageKidsAccountAddPage);
        }

        public RelayCommand GoBackCommand
        {
            get;
            private set;
        }

        private void GoBackClick()
        {
            NavigationService.GoBack();
        }
    }
}
