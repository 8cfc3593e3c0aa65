/*
 * Backs the screen where the user chooses how to book an appointment. Its option command takes a
 * page name and turns it into an AppPages value. When the device reports an internet connection it
 * navigates to that page; otherwise it shows an alert. The other commands go back or open the
 * phone dialer.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Plugin.Connectivity.Abstractions;
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Common.Concurrency;


namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentSelectViewModel : BaseViewModel
    { 
        /// <summary>
        /// Assigned from the same navigationService that is passed to the base constructor.
        /// </summary>
        private INavigationService NavigationService;
        private IConnectivity ConnectivityService; 

        public RelayCommand GoBackCommand { get; private set; }
        public RelayCommand OpenDialerCommand { get; private set; }
        public RelayCommand<string> SelectOptionCommand { get; private set; }

        public AppointmentSelectViewModel(
            IDeviceService deviceService,            
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IConnectivity connectivity)
            : base(deviceService, navigationService, userDialogs)
        {            
            this.OpenDialerCommand = new RelayCommand(this.OpenDialerMethod);
            this.GoBackCommand = new RelayCommand(this.GoBackClick);
            this.SelectOptionCommand = new RelayCommand<string>(this.SelectOptionClick);
            NavigationService = navigationService;
            ConnectivityService = connectivity;
        }

        private void GoBackClick()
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

        private void OpenDialerMethod()
        {
            // Opens a tel: URI with a fixed number, which hands the call to the device dialer.
            DeviceService.OpenUri(new Uri("tel:123456789"));
        }

        private async void SelectOptionClick(string option)
        {
            try
            {
                // If option names no AppPages member, TryParse leaves page at the enum's default
                // value.
                Enum.TryParse(option, out AppPages page);

                // The 300 ms wait happens before the loading indicator appears, and the
                // connectivity check is made after it.
                await Task.Delay(300);
                using (UserDialogs.Loading())
                {
                    if (ConnectivityService.IsConnected == true)
                    {
                        // Navigation goes through Debouncer.Execute with 1000 and passes null as
                        // the navigation parameter.
                        Debouncer.Execute(1000, () =>
                        {
                            NavigationService.NavigateTo(page, null);
                        });
                    }
                    else
                    {
                        UserDialogs.Alert("Wymagane połączenie z internetem");
                    }
                }              
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }
    }
}
