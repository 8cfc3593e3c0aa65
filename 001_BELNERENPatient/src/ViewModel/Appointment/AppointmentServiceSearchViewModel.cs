/*
 * Lets the user narrow a list of services handed in by the caller and pick one.
 * OnParametersArrived keeps the list twice. Services is what the view shows and is replaced on
 * every search. FullServiceList is a fixed copy that each filter starts from. Setting SearchedText
 * reruns the filter at once, and picking a service publishes it and leaves the page.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Common.Testing;
using Acr.UserDialogs;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentServiceSearchViewModel : BaseViewModel
    {
        private readonly ISettingService _settingsService;
        /// <summary>
        /// This is the unfiltered source for every search. It is null until OnParametersArrived
        /// runs, so no search text may be set before then.
        /// </summary>
        public List<ServiceDto> FullServiceList { get; set; }

        public AppointmentServiceSearchViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            IUserDialogs userDialogs,
            ISettingService settingService
        ) : base(deviceService, navigationService, userDialogs)
        {
            _settingsService = settingService;
        }
        public ISettingService SettingService =>
                _settingsService;



        #region Commands

        private RelayCommand goBackCommand;
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (
                    goBackCommand = new RelayCommand(ExecuteGoBackCommand, false)
        );
        private string searchedText;
        [ExcludeFromCoverage]
        public string SearchedText
        {
            get =>
                    searchedText;
            set
            {
                // The field is stored before filtering because ExecuteSearchCommand reads
                // SearchedText, not the incoming value.
                searchedText = value;
                ExecuteSearchCommand();
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        private ObservableCollection<ServiceDto> services;
        [ExcludeFromCoverage]
        public ObservableCollection<ServiceDto> Services
        {
            get { return services; }
            set
            {
                services = value;
                RaisePropertyChanged(nameof(Services));
            }
        }
        private ServiceDto serviceSelected;
        [ExcludeFromCoverage]
        public ServiceDto ServiceSelected
        {
            get
            {
                return serviceSelected;
            }
            set
            {
                if (value != null)
                {
                    // A picked service is not kept, and the getter goes on returning null. The
                    // service goes to subscribers of "ServiceSelected" registered with the
                    // BaseViewModel and ServiceDto types, and then the page is left.
                    serviceSelected = null;
                    MessagingCenter.Send<BaseViewModel, ServiceDto>(this, "ServiceSelected", value);
                    NavigationService.GoBack();
                }
                else
                {
                    serviceSelected = value;
                }
                RaisePropertyChanged(nameof(ServiceSelected));
            }
        }
        private RelayCommand searchCommand;
        [ExcludeFromCoverage]
        public RelayCommand SearchCommand => searchCommand ?? (searchCommand = new RelayCommand(ExecuteSearchCommand));
        #endregion
        public void OnParametersArrived(ObservableCollection<ServiceDto> list)
        {
            using (UserDialogs.Loading())
            {
                this.Services = list;
                // ToList makes a separate list, so later searches still start from every service
                // after Services has been swapped for filtered results.
                FullServiceList = list.ToList();
            }
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Case-insensitive substring match on the service name; an empty or null search text
        /// matches every service.
        /// </summary>
        private void ExecuteSearchCommand()
        {
            // Each run filters the full list again, so a search can both narrow and widen. With
            // "Kardiolog" and "Okulista", the text "KAR" keeps only "Kardiolog", and "KA" after
            // "KAR" still keeps only that one.
            Services = new ObservableCollection<ServiceDto>(FullServiceList.Where(s => s.name.ToLower().Contains((SearchedText ?? "").ToLower())));

        }
    }
}
