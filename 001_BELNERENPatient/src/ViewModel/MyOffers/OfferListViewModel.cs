/*
 * Lists the dashboard banners on their own page without grouping them, and opens a banner's
 * redirect address when one is picked. OnPrepareView must be called for anything to load. Offline,
 * it shows an empty list and turns the no-internet flag on. Selecting an item opens its address
 * and then clears the selection.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELNEREN.Patient.ViewModel.MyOffers
{
    public class OfferListViewModel : BaseViewModel
    {
        #region GoBackCommand

        private RelayCommand goBackCommand;
        private ObservableCollection<BannerDto> _ads;
        private BannerDto _adsItemSelected;
        /// <summary>
        /// Only OnPrepareView uses it, to fetch the banners.
        /// </summary>
        private IAppointmentService AppointmentService;
        private bool _noInternetTextVisibility;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand
            ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand));

        public OfferListViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, IAppointmentService appointmentService)
        : base(deviceService, navigationService, userDialogs)
        {
            AppointmentService = appointmentService;
        }

        /// <summary>
        /// Unlike the dashboard, banners are not de-duplicated here; null Data shows no banners.
        /// </summary>
        public async void OnPrepareView()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // The loading dialog is disposed when this block ends, which happens after the
                // request has returned.
                using (var loading = UserDialogs.Loading())
                {
                    var response = await AppointmentService.GetDashboardAds();
                    // Null Data gives an empty list. The response itself is dereferenced without a
                    // check.
                    Ads = new ObservableCollection<BannerDto>(response.Data ?? new List<BannerDto>());
                }
                NoInternetTextVisibility = false;
            }
            else
            {
                NoInternetTextVisibility = true;
                Ads = new ObservableCollection<BannerDto>();
            }
        }

        #endregion GoBackCommand

        private void ExecuteGoBackCommand() { NavigationService.GoBack(); }

        private void OnBannerClick()
        {
            if (AdsItemSelected != null)
            {
                // A null or malformed redirectUrl makes the Uri constructor throw, and the
                // exception leaves through the AdsItemSelected setter.
                DeviceService.OpenUri(new Uri(AdsItemSelected.redirectUrl));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<BannerDto> Ads
        {
            get => _ads;

            set
            {
                _ads = value;
                RaisePropertyChanged(nameof(Ads));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public BannerDto AdsItemSelected
        {
            get => _adsItemSelected;

            set
            {
                _adsItemSelected = value;
                if (value != null)
                {
                    OnBannerClick();
                    // The nested set stores null and raises a change, and the outer raise then
                    // reports null again. The list never stays selected, so tapping the same
                    // banner twice opens it twice.
                    AdsItemSelected = null;
                }

                RaisePropertyChanged(nameof(AdsItemSelected));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public bool NoInternetTextVisibility
        {
            get => _noInternetTextVisibility;

            set
            {
                _noInternetTextVisibility = value;
                RaisePropertyChanged(nameof(NoInternetTextVisibility));
            }
        }
    }
}
