/*
 * Backs a map screen where the user picks a branch, then a service offered there, then a doctor
 * for that service, and then moves on to a payment page with an appointment registration. Branches
 * load into FullBranchList and into map pins. Each selection setter resets the choices below it to
 * placeholders with id -500 and starts the next fetch: a branch loads Services, and a service
 * loads DoctorsInCurrentBranch. Picking from a list page goes through MessagingCenter: a command
 * subscribes and navigates, and the matching handler stores the choice and unsubscribes. Route
 * drawing and map centering go through CustomMap, which the view must assign before those methods
 * or the iOS pin load run.
 */
namespace BELNEREN.Patient.ViewModel.Appointment
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using BELNEREN.Patient.CustomRenderers;
    using BELNEREN.Patient.Helpers;
    using BELNEREN.Patient.Models;
    using BELNEREN.Patient.Models.APIModels;
    using BELNEREN.Patient.Services.Interfaces;
    using NorneTra.Helpers;
    using NorneTra.Models;
    using GalaSoft.MvvmLight.Command;
    using Plugin.Connectivity;
    using Xamarin.Common.Concurrency;
    using Xamarin.Common.Testing;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Maps;

    public class AppointmentInstitutionMapViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Directions client that updateRoute uses to fetch a route between the selected branch and
        /// the device.
        /// </summary>
        readonly GoogleMapsApiService googleMapApiService = new NorneTra.Helpers.GoogleMapsApiService();
        /// <summary>
        /// Holds every branch returned by the branch service, including those without coordinates;
        /// branchs only gets pins for branches with both latitude and longitude.
        /// </summary>
        private ObservableCollection<BranchAPI> fullBranchList = new ObservableCollection<BranchAPI>();
        private BranchAPI brancheItemSelected;
        private List<string> branchesNamesList;
        private ObservableCollection<CustomPin> branchs;
        private IBranchService BranchService;
        private MapSpan currentMapRegion;

        private Plugin.Geolocator.Abstractions.Position currentPosition;
        private string doctorButtonText;
        private DoctorDto doctorInBranchSelected;
        private IDoctorService DoctorService;
        private List<string> doctorsInBranchStringList;

        private ObservableCollection<DoctorDto> doctorsInCurrentBranch;

        private bool nextButtonVisibility;

        private Pin selectedPin;

        private IServiceDataApiService ServiceDataService;
        private ObservableCollection<ServiceDto> services;
        private bool roadButtonVisibility;

        private ServiceDto serviceSelected;

        private RelayCommand branchCommand;
        private RelayCommand calculateRoadCommand;
        private RelayCommand doctorCommand;
        private RelayCommand mapClickedCommand;
        private RelayCommand<Pin> pinClickedCommand;
        private RelayCommand serviceCommand;
        #endregion

        #region [Prop] -> Public

        /// <summary>
        /// A branch that passes IsCorrect selects its pin by matching AutomationId to the branch
        /// id, shows the road button and starts loading that branch's services. Anything else, null
        /// included, is replaced with the placeholder branch with id -500 and hides the road
        /// button. Either way ServiceSelected is set to null, and that setter resets the doctor
        /// too, so changing branch always clears the service and doctor choices.
        /// </summary>
        [ExcludeFromCoverage]
        public BranchAPI BrancheItemSelected
        {
            get
            {
                return brancheItemSelected;
            }
            set
            {
                brancheItemSelected = value;
                if (value != null && value.IsCorrect)
                {
                    // Before branches have loaded, Branches returns a fresh empty collection, so
                    // SelectedPin becomes null here.
                    SelectedPin = Branches.FirstOrDefault(s => s.AutomationId == value.id.ToString());
                    RoadButtonVisibility = true;
                    onBranchSelectedAsync();
                }
                else
                {
                    RoadButtonVisibility = false;
                    brancheItemSelected = new BranchAPI() { id = -500, address = "Oddziały" };
                }
                ServiceSelected = null;
                RaisePropertyChanged(nameof(BrancheItemSelected));
            }
        }

        public Location Location { get; set; }
        public Polyline Route { get; set; }

        /// <summary>
        /// The getter never returns null. While branchs is unset it hands out a new empty
        /// collection on each call, so items added to that result are not kept.
        /// </summary>
        [ExcludeFromCoverage]
        public ObservableCollection<CustomPin> Branches
        {
            get
            {
                return branchs ?? new ObservableCollection<CustomPin>();
            }
            set
            {
                branchs = value;
                RaisePropertyChanged(nameof(Branches));
            }
        }

        public CustomMap CustomMap { get; set; }

        [ExcludeFromCoverage]
        public List<string> BranchesNamesList
        {
            get
            {
                return branchesNamesList;
            }
            set
            {
                branchesNamesList = value;
                RaisePropertyChanged(() => BranchesNamesList);
                // Appends to DoctorsInBranchStringList on every set, so that list must already be
                // non-null. The constructor assigns it one line before BranchesNamesList, and
                // swapping the two would throw a NullReferenceException.
                DoctorsInBranchStringList.Add("Lekarz");
            }
        }

        [ExcludeFromCoverage]
        public MapSpan CurrentMapRegion
        {
            get
            {
                return currentMapRegion;
            }
            set
            {
                currentMapRegion = value;
                RaisePropertyChanged(nameof(CurrentMapRegion));
            }
        }

        [ExcludeFromCoverage]
        public string DoctorButtonText
        {
            get
            {
                return doctorButtonText;
            }
            set
            {
                doctorButtonText = value;
                RaisePropertyChanged(nameof(DoctorButtonText));
            }
        }

        /// <summary>
        /// A doctor that passes IsCorrect shows their full name on the doctor button. Null, or
        /// anything failing IsCorrect, is replaced with the placeholder with id -500, which resets
        /// the button text and hides the next button.
        /// </summary>
        [ExcludeFromCoverage]
        public DoctorDto DoctorInBranchSelected
        {
            get
            {
                return doctorInBranchSelected;
            }
            set
            {
                doctorInBranchSelected = value;
                if (value != null && value.IsCorrect)
                {
                    DoctorButtonText = value.FullName;
                    // Inside this branch value is never null, so the button is always shown here.
                    // Selecting the placeholder hides it again.
                    NextButtonVisibility = value != null;
                }
                else
                {
                    doctorInBranchSelected = new DoctorDto() { Id = -500, FirstName = "Lekarze" };
                    DoctorButtonText = "Lekarze";
                    NextButtonVisibility = false;
                }
                RaisePropertyChanged(() => DoctorInBranchSelected);
            }
        }

        [ExcludeFromCoverage]
        public List<string> DoctorsInBranchStringList
        {
            get
            {
                return doctorsInBranchStringList;
            }
            set
            {
                doctorsInBranchStringList = value;
                RaisePropertyChanged(() => DoctorsInBranchStringList);
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<DoctorDto> DoctorsInCurrentBranch
        {
            get
            {
                return doctorsInCurrentBranch;
            }
            set
            {
                doctorsInCurrentBranch = value;
                RaisePropertyChanged(nameof(DoctorsInCurrentBranch));
                RaisePropertyChanged(() => DoctorsInCurrentBranch);
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> FullBranchList
        {
            get
            {
                return fullBranchList;
            }
            set
            {
                fullBranchList = value;
                RaisePropertyChanged(nameof(FullBranchList));
            }
        }

        [ExcludeFromCoverage]
        public bool NextButtonVisibility
        {
            get
            {
                return nextButtonVisibility;
            }
            set
            {
                nextButtonVisibility = value;
                RaisePropertyChanged(nameof(NextButtonVisibility));
            }
        }

        [ExcludeFromCoverage]
        public bool RoadButtonVisibility
        {
            get
            {
                return roadButtonVisibility;
            }
            set
            {
                roadButtonVisibility = value;
                RaisePropertyChanged(nameof(RoadButtonVisibility));
            }
        }

        [ExcludeFromCoverage]
        public Pin SelectedPin
        {
            get
            {
                return selectedPin;
            }
            set
            {
                selectedPin = value;
                RaisePropertyChanged(nameof(SelectedPin));
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<ServiceDto> Services
        {
            get
            {
                return services;
            }
            set
            {
                services = value;
                RaisePropertyChanged(nameof(Services));
            }
        }

        /// <summary>
        /// A service that passes IsCorrect, with a branch set, starts OnServiceSelected to load the
        /// matching doctors. Otherwise the doctor list is emptied and the placeholder service with
        /// id -500 is stored, so the getter never returns null after a set. Because
        /// OnServiceSelected is async void, the doctor reset below runs before its fetch finishes.
        /// </summary>
        [ExcludeFromCoverage]
        public ServiceDto ServiceSelected
        {
            get
            {
                return serviceSelected;
            }
            set
            {
                serviceSelected = value;
                if (value != null && value.IsCorrect && BrancheItemSelected != null)
                {
                    OnServiceSelected();
                }
                else
                {
                    DoctorsInCurrentBranch = new ObservableCollection<DoctorDto>();
                    serviceSelected = new ServiceDto() { id = -500, name = "Usługi" };
                }
                DoctorInBranchSelected = null;
                RaisePropertyChanged(nameof(ServiceSelected));
            }
        }

        #endregion


        #region [RelayCommand] -> Public

        /// <summary>
        /// The commands below are created on first get and then reused.
        /// </summary>
        [ExcludeFromCoverage]
        public RelayCommand BranchCommand
        {
            get
            {
                return branchCommand ?? (branchCommand = new RelayCommand(ExecuteBranchCommand));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand CalculateRoadCommand
        {
            get
            {
                return calculateRoadCommand ?? (calculateRoadCommand = new RelayCommand(ExecuteCalculateRoadCommand));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand DoctorCommand
        {
            get
            {
                return doctorCommand ?? (doctorCommand = new RelayCommand(ExecuteDoctorCommand));
            }
        }
        /// <summary>
        /// GoBackCommand and NextButtonCommand are not lazy; the constructor assigns them.
        /// </summary>
        public RelayCommand GoBackCommand { get; private set; }

        [ExcludeFromCoverage]
        public RelayCommand MapClickedCommand
        {
            get
            {
                return mapClickedCommand ?? (mapClickedCommand = new RelayCommand(ExecutemapClickedCommand));
            }
        }
        public RelayCommand NextButtonCommand { get; private set; }

        [ExcludeFromCoverage]
        public RelayCommand<Pin> PinClickedCommand
        {
            get
            {
                return pinClickedCommand ?? (pinClickedCommand = new RelayCommand<Pin>(PinSelectedClick));
            }
        }

        [ExcludeFromCoverage]
        public RelayCommand ServiceCommand
        {
            get
            {
                return serviceCommand ?? (serviceCommand = new RelayCommand(ExecuteServiceCommand));
            }
        }
        #endregion

        #region [Ctor]
        public AppointmentInstitutionMapViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs, IBranchService branchService, IDoctorService doctorService, IServiceDataApiService serviceDataService)
            : base(deviceService, navigationService, userDialogs)
        {
            // The branch setter runs here before BranchService, DoctorService and
            // ServiceDataService are assigned. Its null assignment to ServiceSelected also puts
            // the service and doctor placeholders in place.
            BrancheItemSelected = new BranchAPI() { id = -500, address = "Oddziały" };
            BranchService = branchService;
            DoctorService = doctorService;
            ServiceDataService = serviceDataService;
            FullBranchList = new ObservableCollection<BranchAPI>();
            DoctorsInBranchStringList = new List<string>();
            BranchesNamesList = new List<string>();
            // Branches load on the UI thread without being awaited, so FullBranchList and
            // Branches can be empty for a while after construction. Failures are only logged.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await updateBranchesAsync();
                }
                catch (Exception exc)
                {
                    LogHelper.AddError(exc);
                }
            });

            NextButtonCommand = new RelayCommand(NextButtonClick);
            GoBackCommand = new RelayCommand(GoBackClick);
            NextButtonVisibility = false;
        }
        #endregion

        #region [Event] -> Public
        /// <summary>
        /// Drops any of the three picker subscriptions that is still open. Each handler
        /// unsubscribes only when a choice arrives, so a picker closed without a choice leaves its
        /// subscription in place. The branch reload then starts without being awaited.
        /// </summary>
        public void OnRefreashView()
        {
            MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
            MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
            MessagingCenter.Unsubscribe<BaseViewModel, DoctorDto>(this, "DoctorSelected");

            PrepareViewAsync();
        }
        #endregion

        #region [Methods] -> Private

        /// <summary>
        /// Runs through Debouncer.Execute with 1000 and the method name as key. It opens the branch
        /// search page only when at least one branch has loaded, and subscribes first so that the
        /// chosen branch reaches OnBranchArrived. An empty list does nothing and shows no alert.
        /// </summary>
        private void ExecuteBranchCommand()
        {
            Debouncer.Execute(1000, () =>
            {
                if (FullBranchList != null && FullBranchList.Count > 0)
                {
                    MessagingCenter.Subscribe<BaseViewModel, BranchAPI>(this, "BranchSelected", OnBranchArrived);
                    NavigationService.NavigateTo(AppPages.AppointmentBranchSearchPage, FullBranchList);
                }
            }, nameof(ExecuteBranchCommand));
        }


        /// <summary>
        /// Opens the selected branch's full address in an external map. Android gets a geo: URI
        /// with the address as query, iOS gets a Google Maps link with the address as destination
        /// (daddr), and other platforms get nothing. The placeholder branch with id -500 fails the
        /// id &gt;= 0 check, so nothing opens until a real branch is chosen. Without a connection
        /// an alert is shown. The address is URL-encoded so that spaces and commas survive in the
        /// URI.
        /// </summary>
        private void ExecuteCalculateRoadCommand()
        {
            if (BrancheItemSelected != null && BrancheItemSelected.id >= 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (BrancheItemSelected != null && BrancheItemSelected.id >= 0)
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            if (DeviceService.RuntimePlatform.Equals("Android"))
                            {

                                DeviceService.OpenUri(new Uri($"geo:0,0?q={WebUtility.UrlEncode(BrancheItemSelected.FullAddress)}"));
                            }
                            else if (DeviceService.RuntimePlatform.Equals("iOS"))
                            {
                                DeviceService.OpenUri(new Uri($"http://maps.google.com/maps?daddr={WebUtility.UrlEncode(BrancheItemSelected.FullAddress)}"));
                            }
                        }
                        else
                        {
                            this.UserDialogs.Alert("Wymagane połączenie z internetem");
                        }
                    }
                }
                else
                {
                    this.UserDialogs.Alert("Wymagane połączenie z internetem");
                }
            }
        }

        /// <summary>
        /// Creates an empty list if none exists, then opens the doctor search page only when it
        /// holds doctors, subscribing to DoctorSelected first. An empty list shows an alert
        /// instead. OnServiceSelected fills the list, so it stays empty until a service is chosen.
        /// </summary>
        private async void ExecuteDoctorCommand()
        {
            if (DoctorsInCurrentBranch == null)
            {
                DoctorsInCurrentBranch = new ObservableCollection<DoctorDto>();
            }

            if (DoctorsInCurrentBranch != null && DoctorsInCurrentBranch.Count > 0)
            {
                MessagingCenter.Subscribe<BaseViewModel, DoctorDto>(this, "DoctorSelected", OnDoctorArrived);
                NavigationService.NavigateTo(AppPages.AppSearchSelDoctorPage, DoctorsInCurrentBranch ?? new ObservableCollection<DoctorDto>());
            }
            else
            {
                this.UserDialogs.Alert("Brak lekarzy w wybranym oddziale");
            }
        }

        private async void ExecutemapClickedCommand()
        {
        }

        /// <summary>
        /// Same flow as the branch command, but for services. The list comes from
        /// onBranchSelectedAsync, so before a branch is picked, or after a failed fetch, the
        /// empty-list alert is shown.
        /// </summary>
        private void ExecuteServiceCommand()
        {
            Debouncer.Execute(1000, () =>
            {
                if (Services != null && Services.Count > 0)
                {
                    MessagingCenter.Subscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected", OnServiceArrived);
                    NavigationService.NavigateTo(AppPages.AppointmentServiceSearchPage, Services ?? new ObservableCollection<ServiceDto>());
                }
                else
                {
                    this.UserDialogs.Alert("Brak usług w wybranym oddziale");
                }
            }, nameof(ExecuteServiceCommand));
        }

        private void GoBackClick()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Moves on only when branch, service and doctor are all set and pass IsCorrect, so any
        /// remaining placeholder blocks it with an alert. The registration carries both the ids and
        /// the full branch, service and doctor objects. branchId comes from the nullable branch id,
        /// and a null there throws and is only logged.
        /// </summary>
        private void NextButtonClick()
        {
            try
            {
                if (BrancheItemSelected != null && DoctorInBranchSelected != null && ServiceSelected != null &&
                    BrancheItemSelected.IsCorrect && DoctorInBranchSelected.IsCorrect && ServiceSelected.IsCorrect)
                {
                    AppointmentRegistrationDto appointmentRegistrationDto = new AppointmentRegistrationDto
                    {
                        branchId = (int)BrancheItemSelected.id.Value,
                        doctorId = DoctorInBranchSelected.ToDoctorAPI().id,
                        speciality = ServiceSelected,
                        Branch = BrancheItemSelected,
                        Doctor = DoctorInBranchSelected.ToDoctorAPI(),
                    };

                    // The service gets the chosen branch's id before navigation, so the next page
                    // receives it together with the service.
                    appointmentRegistrationDto.speciality.branchId = appointmentRegistrationDto.branchId;
                    NavigationService.NavigateTo(AppPages.AppointmentSelectPaymentPage, appointmentRegistrationDto);
                }
                else
                {
                    this.UserDialogs.Alert("Proszę wybrać wszystkie możliwe opcje.");
                }
            }
            catch (Exception exc)
            {
                LogHelper.AddError(exc);
            }
        }

        /// <summary>
        /// Handler for the branch search page. It sets the branch, which resets the service and
        /// doctor and starts the service fetch, then draws the route. It then unsubscribes, so a
        /// later pick needs a fresh subscription from BranchCommand.
        /// </summary>
        private void OnBranchArrived(BaseViewModel sender, BranchAPI branch)
        {
            BrancheItemSelected = branch;
             updateRoute();
            MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
        }

        /// <summary>
        /// Runs on the UI thread without being awaited. It requests directions between the selected
        /// branch and the device's last known location, decodes the first route's overview polyline
        /// into positions, and swaps the previous Route on CustomMap for a new red one. A failure
        /// lands in the catch, which centers the map on the branch with a 2 km radius. Examples are
        /// no known location (Location is null) and no routes (First throws).
        /// </summary>
        public void updateRoute()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Location = await Geolocation.GetLastKnownLocationAsync();

                    // Coordinates are formatted with the invariant culture so the decimal
                    // separator is always a dot: 52.23 stays "52.23" even on a device culture that
                    // would write "52,23". Branch coordinates are passed first and device
                    // coordinates second.
                    List<Position> route = PolylineHelper.Decode((await googleMapApiService.GetDirections(
                        BrancheItemSelected.latitude?.ToString(CultureInfo.InvariantCulture) ?? "",
                        BrancheItemSelected.longitude?.ToString(CultureInfo.InvariantCulture) ?? "",
                        Location.Latitude.ToString(CultureInfo.InvariantCulture) ?? "",
                        Location.Longitude.ToString(CultureInfo.InvariantCulture) ?? "")
                     ).Routes.First().OverviewPolyline.Points).ToList();

                    // The old line is removed before Route is replaced; without this each call
                    // would leave another route on the map.
                    if (Route != null)
                    {
                        CustomMap.MapElements.Remove(Route);
                    }

                    Route = new Polyline
                    {
                        StrokeColor = Color.Red,
                        StrokeWidth = 12
                    };

                    // iOS draws the same route 3 wide instead of 12.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        Route.StrokeWidth = 3;
                    }
                    foreach (var line in route)
                    {
                        Route.Geopath.Add(line);
                    }

                    // The region is centered on the device, with the straight-line distance to the
                    // branch as its radius. For example, a branch 5 km away gives a 5 km radius
                    // around the device, which keeps the branch inside the region.
                    Distance distance = Distance.BetweenPositions(new Position(Location.Latitude, Location.Longitude), new Position(Convert.ToDouble(BrancheItemSelected.latitude), Convert.ToDouble(BrancheItemSelected.longitude)));

                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Location.Latitude, Location.Longitude), distance));
                    CustomMap.MapElements.Add(Route);
                }
                catch (Exception)
                {
                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(BrancheItemSelected.latitude), Convert.ToDouble(BrancheItemSelected.longitude)), Distance.FromKilometers(2)));
                }

            });

        }

        /// <summary>
        /// Centers the map on the last known location with a 4 km radius, and leaves the map where
        /// it is when no location is known. If the location call throws, the map is centered on
        /// fixed coordinates with a 10 km radius and an alert about location permission is shown.
        /// It runs on the UI thread without being awaited and needs CustomMap to be set.
        /// </summary>
        public void initLocation()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Location = await Geolocation.GetLastKnownLocationAsync();
                    if (Location != null)
                    {
                        CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Location.Latitude, Location.Longitude), Distance.FromKilometers(4)));
                    }
                }
                catch (Exception)
                {
                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(52.2333005, 20.9793534), Distance.FromKilometers(10)));
                    this.UserDialogs.Alert("Brak uprawnień do włączenia usług lokalizacji, aby skorzystać z map pozwól aplikacji na dostęp do danych lokalizacyjnych", "Błąd uprawnień");
                }

            });
        }

        /// <summary>
        /// Fetches the selected branch's services under a loading dialog, casting the branch id
        /// from its nullable value. The branch setter starts it without awaiting it, so Services
        /// still holds the previous branch's list until the fetch ends.
        /// </summary>
        private async void onBranchSelectedAsync()
        {
            try
            {
                using (UserDialogs.Loading(""))
                {
                    var response = await ServiceDataService.GetAllServicesPerBranch((int)BrancheItemSelected.id.Value);
                    // This assumes response and its Data are non-null. A failure there is logged,
                    // and the branch is left with no services to pick.
                    this.Services = new ObservableCollection<ServiceDto>(response.Data);
                }
            }
            catch (Exception exc)
            {
                LogHelper.AddError(exc);
                // The empty list makes ExecuteServiceCommand show its no-services alert instead of
                // offering the previous branch's services.
                this.Services = new ObservableCollection<ServiceDto>();
            }
        }

        /// <summary>
        /// Handler for the doctor search page. It stores the choice, which shows the next button
        /// when the doctor is valid, and then unsubscribes.
        /// </summary>
        private void OnDoctorArrived(BaseViewModel sender, DoctorDto doctor)
        {
            DoctorInBranchSelected = doctor;
            MessagingCenter.Unsubscribe<BaseViewModel, DoctorDto>(this, "DoctorSelected");
        }

        /// <summary>
        /// Handler for the service search page. After the ServiceSelected setter runs the property
        /// is never null, so the check always passes. The doctor is then set to a second
        /// placeholder with id -500 and a different first name, which the doctor setter still swaps
        /// for its own placeholder unless it passes IsCorrect.
        /// </summary>
        private void OnServiceArrived(BaseViewModel sender, ServiceDto service)
        {
            ServiceSelected = service;
            MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
            if (ServiceSelected != null)
            {
                DoctorInBranchSelected = new DoctorDto() { Id = -500, FirstName = "Lekarze w oddziale" };
            }
        }

        /// <summary>
        /// Builds the request from the service's optionId and the branch's facilityId, then loads
        /// the matching doctors under a loading dialog. A null facilityId throws and is only
        /// logged. When the response has no Data the method returns early and
        /// DoctorsInCurrentBranch keeps its old contents.
        /// </summary>
        private async void OnServiceSelected()
        {
            try
            {
                using (UserDialogs.Loading(""))
                {
                    var request = new EmployeeRequest
                    {
                        serviceOptionId = ServiceSelected.optionId,
                        facilityId = BrancheItemSelected.facilityId.Value
                    };

                    var doctors = (await DoctorService.GetDoctorsByBranchBySpeciality(request, 0, 10000)).Data;

                    if (doctors == null)
                    {
                        return;
                    }

                    DoctorsInCurrentBranch = new ObservableCollection<DoctorDto>(doctors);
                }
                RaisePropertyChanged(nameof(DoctorsInCurrentBranch));
            }
            catch (Exception exc)
            {
                LogHelper.AddError(exc);
            }
        }

        /// <summary>
        /// Maps a tapped pin back to its branch through AutomationId, which updateBranchesAsync
        /// fills with the branch id. No match gives null, which the branch setter turns into the
        /// placeholder. Unlike selectPin, this draws no route.
        /// </summary>
        private void PinSelectedClick(Pin pin)
        {
            if (pin != null)
            {
                BrancheItemSelected = FullBranchList.FirstOrDefault(s => s.id == Convert.ToInt32(pin.AutomationId));
            }
        }

        /// <summary>
        /// Does the same lookup as a pin tap, from a branch id string, and also redraws the route.
        /// </summary>
        public void selectPin(string id)
        {
            if (id != null)
            {
                BrancheItemSelected = FullBranchList.FirstOrDefault(s => s.id == Convert.ToInt32(id));
                updateRoute();
            }

        }

        /// <summary>
        /// Picks the first branch whose address matches exactly, case included, then redraws the
        /// route.
        /// </summary>
        public void selectPinByAddress(string address)
        {
            if (address != null)
            {
                BrancheItemSelected = FullBranchList.FirstOrDefault(s => s.address == address);
                updateRoute();
            }
        }

        /// <summary>
        /// Reads the current position, then reloads the branches under a loading dialog. Any
        /// failure, including in the position lookup, skips the rest and is only logged.
        /// </summary>
        private async void PrepareViewAsync()
        {
            try
            {
                currentPosition = (await LocationHelper.GetCurrentPosition()).Data;
                using (UserDialogs.Loading(""))
                {
                    await updateBranchesAsync();
                }
                RaisePropertyChanged(nameof(FullBranchList));
            }
            catch (Exception exc)
            {
                LogHelper.AddError(exc);
            }
        }

        /// <summary>
        /// Replaces FullBranchList with every branch returned and builds one pin for each branch
        /// that has both coordinates. Each pin uses the branch id as AutomationId, so pins and
        /// branches can be matched both ways. A null response returns early and keeps the previous
        /// lists. Branches without coordinates stay selectable from the list but get no pin.
        /// </summary>
        public async Task updateBranchesAsync()
        {
            List<CustomPin> tempPins = new List<CustomPin>();


            var response = await BranchService.GetAllBranches();
            if (response == null)
            {
                return;
            }

            FullBranchList = new ObservableCollection<BranchAPI>(response.Data);
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Clearing here keeps repeated loads from stacking duplicate pins on the iOS map.
                CustomMap.Pins.Clear();
            }
            foreach (var item in FullBranchList)
            {
                if (item.latitude != null && item.longitude != null)
                {
                    var tempPin = new CustomPin
                    {
                        Position = new Position((double)item.latitude, (double)item.longitude),
                        Label = item.name,
                        Type = PinType.Place,
                        AutomationId = item.id.ToString() ?? "",
                        Name = item.name
                    };

                    tempPins.Add(tempPin);

                    // On iOS pins are also added straight to the map, after the previous load's pins
                    // were cleared. This needs CustomMap to be set before loading.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        CustomMap.Pins.Add(tempPin);
                    }

                }
            }
            // Branches is assigned once at the end, so its bindings see the whole pin set in a
            // single change notification.
            Branches = new ObservableCollection<CustomPin>(tempPins);
        }

        #endregion
    }
}
