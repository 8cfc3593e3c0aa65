/*
 * Drives the dashboard: a greeting, a carousel of upcoming visits, an auto-rotating ads carousel,
 * and commands that navigate or open external URIs. RefreshDashboard re-reads the stored name and
 * calls PrepareView, which starts GetUpcomingAppointments and GetAds. Both are async void, so they
 * keep running after PrepareView returns, and exceptions raised inside them do not reach its try
 * block. Setting AdsCarouselTemplateViewModels to a non-null collection starts a five-second timer
 * that advances CarouselAdPosition. RedirectToUrlCommand opens the ad at that position.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Forms;
using Xamarin.Common.Concurrency;

namespace BELNEREN.Patient.ViewModel.Menu
{
    public class DashboardViewModel : BaseViewModel
    {
        private readonly IBranchService branchService;
        private readonly IAppointmentService _appointmentService;
        private readonly IServiceDataApiService _serviceDataApiService;
        private readonly ISettingService _settingService;
        private ObservableCollection<AdsCarouselTemplateViewModel> _adsCarouselTemplateViewModels;
        private ObservableCollection<IGestureRecognizer> _gestureRecognizers;
        /// <summary>
        /// Index into AdsCarouselTemplateViewModels of the ad on show. The timer callback and
        /// RedirectToUrlMethod both read it, and GetAds resets it to 0.
        /// </summary>
        private int _carouselAdPosition;
        private ObservableCollection<VisitsCarouselTemplateViewModel> _carouselItemSource;
        private string _name;

        public DashboardViewModel
        (
            IDeviceService deviceService,
            INavigationService navigation,
            Acr.UserDialogs.IUserDialogs userDialogs,
            ISettingService settingService,
            IAppointmentService appointmentService,
            IBranchService branchService,
            IServiceDataApiService serviceDataApiService,
            IVideoChatStatusRepository videoChatStatusRepository
        ) : base(deviceService, navigation, userDialogs)
        {
            // Both collections exist before any load. Assigning the ads collection here is the one
            // assignment in this class, so it starts the rotation timer exactly once, at
            // construction.
            CarouselItemSource = new ObservableCollection<VisitsCarouselTemplateViewModel>();
            AdsCarouselTemplateViewModels = new ObservableCollection<AdsCarouselTemplateViewModel>();

            _settingService = settingService;
            _serviceDataApiService = serviceDataApiService;
            VideoChatStatusRepository = videoChatStatusRepository;

            // The constructor loads no data. Visits and ads appear only after RefreshDashboard is
            // called.
            Name = _settingService.Name;

            AllAppointmentCommand = new RelayCommand(AllAppointmentMethod);
            OpenDialerCommand = new RelayCommand(OpenDialerMethod);
            OpenMenuCommand = new RelayCommand(OpenMenuMethod);
            RateSiteCommand = new RelayCommand(ExecuteRateSiteCommand);
            RedirectToUrlCommand = new RelayCommand(RedirectToUrlMethod);
            CallPrescriptionListCommand = new RelayCommand(CallPrescriptionListMethod);
            CallSchedulesListCommand = new RelayCommand(CallAppointmentListMethod);
            _appointmentService = appointmentService;
            this.branchService = branchService;
        }

        public RelayCommand CallSchedulesListCommand { get; }

        public RelayCommand CallPrescriptionListCommand { get; }

        public void RefreshDashboard()
        {
            try
            {
                LogHelper.AddInfo("RefreshDashboard method started");
                // Re-read on each refresh so that a name changed in settings shows without
                // rebuilding the view model.
                Name = _settingService.Name;
                PrepareView();
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void PrepareView()
        {
            try
            {
                GetUpcomingAppointments();
                GetAds();
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<AdsCarouselTemplateViewModel> AdsCarouselTemplateViewModels
        {
            get => _adsCarouselTemplateViewModels;

            set
            {
                // Each non-null assignment starts a further timer. GetAds refills the existing
                // collection instead of assigning a new one, which keeps the single timer started
                // in the constructor.
                _adsCarouselTemplateViewModels = value;
                if (value != null)
                {
                    StartTimer();
                }

                RaisePropertyChanged(nameof(AdsCarouselTemplateViewModels));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<IGestureRecognizer> GestureRecognizers
        {
            get => _gestureRecognizers;

            // Raises no change notification, unlike the other properties.
            set => _gestureRecognizers = value;
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public int CarouselAdPosition
        {
            get => _carouselAdPosition;

            set
            {
                _carouselAdPosition = value;
                RaisePropertyChanged(nameof(CarouselAdPosition));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<VisitsCarouselTemplateViewModel> CarouselItemSource

        {
            get => _carouselItemSource;

            set
            {
                _carouselItemSource = value;
                RaisePropertyChanged(() => CarouselItemSource);
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string Name { get => "Witaj, " + _name; set { _name = value; RaisePropertyChanged(nameof(Name)); } }

        public RelayCommand AllAppointmentCommand { get; }

        public RelayCommand OpenDialerCommand { get; }

        public RelayCommand OpenMenuCommand { get; }

        public RelayCommand RateSiteCommand { get; }

        public RelayCommand RedirectToUrlCommand { get; }

        public IVideoChatStatusRepository VideoChatStatusRepository { get; }

        private void AllAppointmentMethod()
        {
            try
            {
                // Offline, only an alert is shown and no navigation happens.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    ViewModelLocator.ResetHistoryAppointment();
                    NavigationService.NavigateTo(AppPages.HistoryAppointmentListPage);
                }
                else
                {
                    UserDialogs.Alert("Wymagane połączenie z internetem");
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void ExecuteRateSiteCommand()
        {
            try
            {
                // Opens a fixed external survey address. Any failure is logged rather than thrown.
                DeviceService.OpenUri(new Uri("https://www.interankiety.pl/i/O4AmoGN4"));
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        /// <summary>
        /// A null response or null Data returns early and keeps the ads already shown.
        /// </summary>
        private async void GetAds()
        {
            var ads = await _appointmentService.GetDashboardAds();
            if (ads == null || ads.Data == null)
            {
                return;
            }

            AdsCarouselTemplateViewModels.Clear();
            // Banners are grouped on the (imageFileName, id) pair, keeping the first of each group
            // in source order. Example: {a.png,1}, {a.png,1}, {a.png,2} give two carousel items.
            foreach (var banner in ads.Data
                .GroupBy(x => new { x.imageFileName, x.id })
                .Select(x => x.First()))
            {
                AdsCarouselTemplateViewModels.Add(new AdsCarouselTemplateViewModel(DeviceService, NavigationService, UserDialogs)
                {
                    ImageFileName = banner.imageFileName,
                    RedirectUrl = banner.redirectUrl,
                    Id = banner.id
                });
            }

            // Reset because the new list may be shorter than the old position, and
            // RedirectToUrlMethod indexes the list with it.
            CarouselAdPosition = 0;
        }

        private async void GetUpcomingAppointments()
        {
            // Started before the appointments are awaited, so both requests run at once. The same
            // unawaited task is handed to every visit's Initialize.
            var getNearestBranchTask = branchService.GetNearestBranch();

            var futureAppointmentsResponse = await _appointmentService.GetCurrentAppointments();
            var visits = futureAppointmentsResponse?.Data;
            // A failed request keeps the previous visits.
            if (visits == null)
            {
                return;
            }
            // Cleared only after a non-null response, so a failed request never empties the
            // carousel.
            CarouselItemSource.Clear();

            var allServicesResponse = await _serviceDataApiService.GetAllServices();
            {
                // Visits are shown by date, earliest first.
                foreach (var item in visits.OrderBy(x => x.date))
                {
                    // optionId must be unique among the services, because SingleOrDefault throws
                    // when more than one matches. With no match, teleService keeps the value from
                    // the DTO.
                    var appointmentService = allServicesResponse.Data?.SingleOrDefault(dto => dto.optionId == item.optionId);
                    if (appointmentService != null)
                    {
                        // True when the service is flagged as a teleconsultation, or when its
                        // lowercased name contains "tele". Example: a name "TELE visit" matches.
                        item.teleService = appointmentService.teleconsultation ||
                                           appointmentService.name.ToLower().Contains("tele");
                    }

                    var visit = new VisitsCarouselTemplateViewModel(DeviceService, NavigationService, UserDialogs, _appointmentService, _settingService, VideoChatStatusRepository);
                    visit.Initialize(item, getNearestBranchTask);
                    CarouselItemSource.Add(visit);
                }
            }

            RaisePropertyChanged(nameof(CarouselItemSource));
        }

        private void OpenDialerMethod()
        {
            try
            {
                // Opens the phone dialer through a fixed tel: URI.
                DeviceService.OpenUri(new Uri("tel:123456789"));
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void OpenMenuMethod()
        {
            try
            {
                // Navigation goes through Debouncer with 1000 and a key string specific to this
                // command, instead of calling NavigateTo directly.
                Debouncer.Execute(1000, () => NavigationService.NavigateTo(AppPages.MainMenuPage), "OpenMenuMethod");
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void CallPrescriptionListMethod()
        {
            try
            {
                Debouncer.Execute(1000, () => NavigationService.NavigateTo(AppPages.PrescriptionListPage), "CallPrescriptionListMethod");
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void CallAppointmentListMethod()
        {
            try
            {
                Debouncer.Execute(1000, () => NavigationService.NavigateTo(AppPages.AppointmentSelectPage), "CallAppointmentListMethod");
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void RedirectToUrlMethod()
        {
            try
            {
                // An empty ad list, or a position past its end, throws on indexing. A null or
                // malformed RedirectUrl makes the Uri constructor throw. Both cases are logged by
                // the catch.
                DeviceService.OpenUri(new Uri(AdsCarouselTemplateViewModels[CarouselAdPosition].RedirectUrl));
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void StartTimer()
        {
            try
            {
                if (AdsCarouselTemplateViewModels != null)
                {
                    // Each tick moves the position forward by one and wraps to 0 from the last ad.
                    // Example with 3 ads: 0→1→2→0. With 0 ads, or a position already past the end,
                    // neither branch matches and the position stays put. The callback returns true
                    // on every tick.
                    DeviceService.StartTimer(new TimeSpan(0, 0, 5), () =>
                    {
                        int count = AdsCarouselTemplateViewModels.Count;
                        if ((CarouselAdPosition + 1) < count)
                        {
                            CarouselAdPosition++;
                        }
                        else if ((CarouselAdPosition + 1) == count)
                        {
                            CarouselAdPosition = 0;
                        }

                        return true;
                    });
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }
    }
}
