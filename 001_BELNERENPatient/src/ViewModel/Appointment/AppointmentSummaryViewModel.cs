/*
 * Backs the appointment summary page. It loads the doctor, the payment methods for the chosen
 * service and the appointment's branch. It shows branch pins and a route on a map, and registers
 * the appointment with a payment method. The page must assign CustomMap before any map work runs,
 * since the queued branch load, updateRoute and initLocation all draw on it.
 * OnParameterArrivedAsync fills Appointment, _payments and _appointmentBranch while
 * CanSendAppointment stays false, so the three next commands do nothing until loading ends. All
 * three lead to SendAppointment, which checks visit limits, sends the registration and turns the
 * reply into navigation or an alert.
 */
using Acr.UserDialogs;
using BELNEREN.Patient.Dependency;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using NorneTra.Helpers;
using NorneTra.Models;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Common.Concurrency;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using LocationHelper = BELNEREN.Patient.Helpers.LocationHelper;
using Location = Xamarin.Essentials.Location;
using BELNEREN.Patient.CustomRenderers;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentSummaryViewModel : BaseViewModel
    {
        #region Commands

        private RelayCommand _calculateRoadCommand;
        /// <summary>
        /// Each command is created on first read and kept in its backing field, so bindings always
        /// receive the same instance.
        /// </summary>
        [ExcludeFromCoverage]
        public RelayCommand AddToCalendarCommand => _addToCalendarCommand ?? (_addToCalendarCommand = new RelayCommand(ExecuteAddToCalendarCommand, false));
        [ExcludeFromCoverage]
        public RelayCommand CalculateRoadCommand => _calculateRoadCommand ?? (_calculateRoadCommand = new RelayCommand(ExecuteCalculateRoadCommand, false));
        [ExcludeFromCoverage]
        public RelayCommand CashNextButton => _cashNextButton ?? (_cashNextButton = new RelayCommand(ExecuteCashNextButton, false));
        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(ExecuteGoBackCommand, false));
        [ExcludeFromCoverage]
        public RelayCommand NextButtonCommand => _nextButtonCommand ?? (_nextButtonCommand = new RelayCommand(ExecuteNextButtonCommand, false));
        [ExcludeFromCoverage]
        public RelayCommand OnlineNextButton => _onlineNextButton ?? (_onlineNextButton = new RelayCommand(ExecuteOnlineNextButton, false));
        private RelayCommand _cashNextButton;

        private RelayCommand _goBackCommand;
        private RelayCommand _nextButtonCommand;

        private RelayCommand _onlineNextButton;
        private RelayCommand _addToCalendarCommand;

        #endregion
        /// <summary>
        /// Last known device position, written by initLocation and updateRoute. It is null when the
        /// device reports none.
        /// </summary>
        public Location Location { get; set; }
        public CustomMap CustomMap { get; set; }
        /// <summary>
        /// The polyline now drawn on CustomMap, kept so updateRoute can take it off before drawing
        /// a new one.
        /// </summary>
        public Polyline Route{ get; set; }

        readonly IAppointmentService AppointmentService;
        readonly IBranchService BranchService;
        readonly IDoctorService DoctorService;
        readonly ISettingService SettingService;
        private AppointmentRegistrationDto _appointment;
        private bool _canSendAppointment;
        private bool _cashPaymentAllowed;
        /// <summary>
        /// Branch of the appointment being summarised, loaded in OnParameterArrivedAsync. It stays
        /// null until then or when the branch service returns no data, and the road command and the
        /// route both depend on it.
        /// </summary>
        private BranchAPI _appointmentBranch;
        private ObservableCollection<CustomPin> branchs = new ObservableCollection<CustomPin>();
        private DoctorDto _doctor;
        private ObservableCollection<BranchAPI> fullBranchList = new ObservableCollection<BranchAPI>();
        private bool _isPaymentMyself;
        private bool _isPaymentNormal;
        private bool _roadButtonVisibility;

        /// <summary>
        /// Payment methods offered for the appointment's service. The cash and online commands look
        /// them up by upper-cased name.
        /// </summary>
        public List<PaymentMethodAPI> _payments = new List<PaymentMethodAPI>();
        GoogleMapsApiService googleMapApiService = new GoogleMapsApiService();
        public AppointmentSummaryViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            IUserDialogs userDialogs,
            ISettingService settingService,
            IAppointmentService appointmentService,
            IBranchService branchService,
            IDoctorService doctorService
        ) : base(deviceService, navigationService, userDialogs)
        {
            SettingService = settingService;
            AppointmentService = appointmentService;
            BranchService = branchService;
            DoctorService = doctorService;
            FullBranchList = new ObservableCollection<BranchAPI>();
            // Branch pins load on the UI thread once the page has handed over its map, so they may
            // arrive after the page is shown. Failures are only logged.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await updateBranchesAsync();
                }
                catch (Exception ex)
                {
                    LogHelper.AddError(ex);
                }
            });
        }

        [ExcludeFromCoverage]
        public AppointmentRegistrationDto Appointment
        {
            get { return _appointment; }
            set
            {
                _appointment = value;
                RaisePropertyChanged(nameof(Appointment));
            }
        }
        [ExcludeFromCoverage]
        public bool CanSendAppointment
        {
            get { return _canSendAppointment; }
            set
            {
                _canSendAppointment = value;
                RaisePropertyChanged(nameof(CanSendAppointment));
            }
        }
        [ExcludeFromCoverage]
        public ObservableCollection<CustomPin> Branches
        {
            // A null field yields a new empty collection on each read instead of null.
            get { return branchs ?? new ObservableCollection<CustomPin>(); }
            set
            {
                branchs = value;
                RaisePropertyChanged(nameof(Branches));
            }
        }
        [ExcludeFromCoverage]
        public DoctorDto Doctor
        {
            get { return _doctor; }
            set
            {
                _doctor = value;
                RaisePropertyChanged(nameof(Doctor));
            }
        }
        [ExcludeFromCoverage]
        public bool CashPaymentAllowed
        {
            get { return _cashPaymentAllowed; }
            set
            {
                _cashPaymentAllowed = value;
                RaisePropertyChanged(nameof(CashPaymentAllowed));
            }
        }
        [ExcludeFromCoverage]
        public bool IsPaymentMyself
        {
            get
            {
                return _isPaymentMyself;
            }
            set
            {
                _isPaymentMyself = value;
                RaisePropertyChanged(nameof(IsPaymentMyself));
            }
        }
        [ExcludeFromCoverage]
        public bool IsPaymentNormal
        {
            get
            {
                return _isPaymentNormal;
            }
            set
            {
                _isPaymentNormal = value;
                RaisePropertyChanged(nameof(IsPaymentNormal));
            }
        }
        [ExcludeFromCoverage]
        public bool RoadButtonVisibility
        {
            get { return _roadButtonVisibility; }
            set
            {
                _roadButtonVisibility = value;
                RaisePropertyChanged(nameof(RoadButtonVisibility));
            }
        }
        [ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> FullBranchList
        {
            get { return fullBranchList; }
            set
            {
                fullBranchList = value;
                RaisePropertyChanged(nameof(FullBranchList));
            }
        }
        public async void OnParameterArrivedAsync(AppointmentRegistrationDto item)
        {
            // The next commands ignore taps while data loads. The finally block re-enables them
            // even after a failed load, keeping whatever fields were already set.
            CanSendAppointment = false;
            try
            {
                using (UserDialogs.Loading())
                {
                    // Started without waiting, and nothing it finds is stored here.
                    SetUserCurrentPosition();

                    Response<DoctorDto> doctorResponse = await DoctorService.GetDoctorProfile(item.doctorId);
                    Doctor = doctorResponse.Data;

                    Response<List<PaymentMethodAPI>> paymentMethodsPerService = await AppointmentService.GetPaymentMethodsPerService(item.speciality, SettingService.Pesel);
                    _payments = paymentMethodsPerService.Data;

                    // Only a method whose upper-cased name equals "PŁACĘ SAM" sets
                    // IsPaymentMyself, and any other name sets IsPaymentNormal, so exactly one of
                    // the two flags is true.
                    if (item.PaymentMethod.name.ToUpper() == "PŁACĘ SAM")
                    {
                        this.IsPaymentMyself = true;
                        this.IsPaymentNormal = false;
                    }
                    else
                    {
                        this.IsPaymentMyself = false;
                        this.IsPaymentNormal = true;
                    }

                    // When IsAnyBranch is set, the branch is looked up by facility; otherwise it
                    // is looked up by the chosen branch id.
                    if (item.IsAnyBranch)
                    {
                        var branchResponse = await BranchService.GetBranchByFacilityId((int)item.facilityId);
                        _appointmentBranch = branchResponse.Data;
                    }
                    else
                    {
                        var branchResponse = await BranchService.GetBranchById((int)item.branchId);

                        _appointmentBranch = branchResponse.Data;
                    }

                    Appointment = item;

                    CashPaymentAllowed = item.speciality.cashPaymentAllowed;

                    RoadButtonVisibility = false;
                    // Only a found branch shows the road button and is written back into
                    // Appointment, so the registration carries the resolved branch id. The route
                    // is drawn only when the branch has both coordinates.
                    if (_appointmentBranch != null)
                    {
                        RoadButtonVisibility = true;
                        Appointment.branchId = _appointmentBranch.id.Value;
                        Appointment.Branch = _appointmentBranch;
                        if (_appointmentBranch.latitude != null && _appointmentBranch.longitude != null)
                        {

                            updateRoute();
                        }
                    }
                }   
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
            finally
            {
                CanSendAppointment = true;
            }
        }

        /// <summary>
        /// Two calls, each under a loading overlay. The first asks for the visits left overall and
        /// the second for visits left on this service. A zero from either shows an alert and
        /// returns false, so true means both counts were non-zero.
        /// </summary>
        private async Task<bool> CheckLimit(string pesel, int serviceId)
        {
            Response<int> response;
            using (UserDialogs.Loading())
            {
                response = await AppointmentService.GetAppointmentsLeft(pesel);
            }

            if (response.Data == 0)
            {
                UserDialogs.Alert("Limit umówionych wizyt został wyczerpany. Wykorzystaj najpierw jedną z umówionych wizyt. Dostępny jest jedynie tryb podglądu wolnych terminów.");
                return false;
            }

            Response<int> response2;
            using (UserDialogs.Loading())
            {
                response2 = await AppointmentService.GetAppointmentsLeftForService(pesel, serviceId);
            }

            if (response2.Data == 0)
            {
                UserDialogs.Alert("Limit umówionych wizyt na tą usługę został wyczerpany. Wykorzystaj najpierw jedną z umówionych wizyt. Dostępny jest jedynie tryb podglądu wolnych terminów.");
                return false;
            }

            return true;
        }
        private void ExecuteAddToCalendarCommand()
        {
            try
            {
                Debouncer.Execute(1000, async () =>
                {
                    var calendar = SimpleIoc.Default.GetInstance<ICalendarAppointment>();
                    // Start and end fall back to the current time when the schedule has none.
                    // Title and location both use the branch's full address, so Appointment.Branch
                    // must be set.
                    CalendarAppointment eventData = new CalendarAppointment()
                    {
                        StartDate = this.Appointment.schedule.startTime ?? DateTime.Now,
                        EndDate = this.Appointment.schedule.endTime ?? DateTime.Now,
                        Title = "Wizyta BELNEREN " + this.Appointment.Branch.FullAddress,
                        Note = "",
                        Location = this.Appointment.Branch.FullAddress
                    };

                    await calendar.AddAppointment(eventData);
                });
            }
            catch (Exception ex)
            {
            }
            
        }

        private void ExecuteCalculateRoadCommand()
        {
            // A null branch id compares false under lifted comparison, so a branch without an id
            // does nothing, as does a negative id.
            if (_appointmentBranch != null && _appointmentBranch.id >= 0)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (DeviceService.RuntimePlatform.Equals(Device.Android))
                    {
                        // Android receives a geo: query with the URL-encoded address and iOS a
                        // Google Maps daddr link. Any other platform gets nothing.
                        DeviceService.OpenUri(new Uri(string.Format("geo:0,0?q={0}", WebUtility.UrlEncode(_appointmentBranch.FullAddress))));
                    }
                    else if (DeviceService.RuntimePlatform.Equals(Device.iOS))
                    {
                        DeviceService.OpenUri(new Uri("http://maps.google.com/maps?daddr=" + WebUtility.UrlEncode(_appointmentBranch.FullAddress)));
                    }
                }
                else
                {
                    UserDialogs.Alert("Wymagane połączenie z internetem");
                }
            }
        }

        private void ExecuteCashNextButton()
        {
            if (!CanSendAppointment)
            {
                return;
            }

            // A missing list, a missing method named "GOTÓWKA" or a disabled one all show the same
            // unavailable alert.
            if (_payments != null)
            {
                PaymentMethodAPI payment = _payments.FirstOrDefault(s => s.name.ToUpper() == "GOTÓWKA");
                if (payment != null && !payment.disabled)
                {
                    SendAppointment(payment);
                }
                else
                {
                    UserDialogs.Alert("Sposób płatności niedostępny dla danej usługi");
                }
            }
            else
            {
                UserDialogs.Alert("Sposób płatności niedostępny dla danej usługi");
            }
        }


        private void ExecuteGoBackCommand()
        {
            try
            {
                this.NavigationService.GoBack();
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        private void ExecuteNextButtonCommand()
        {
            if (!CanSendAppointment)
            {
                return;
            }

            // Null keeps whatever payment method the appointment already carries.
            SendAppointment(null);
        }

        private void ExecuteOnlineNextButton()
        {
            if (!CanSendAppointment)
            {
                return;
            }

            if (_payments != null)
            {
                // Same rule as the cash command, matching the upper-cased name "PŁATNOŚĆ ONLINE".
                PaymentMethodAPI payment = _payments.FirstOrDefault(s => s.name.ToUpper() == "PŁATNOŚĆ ONLINE");
                if (payment != null && !payment.disabled)
                {
                    SendAppointment(payment);
                }
                else
                {
                    UserDialogs.Alert("Sposób płatności niedostępny dla danej usługi");
                }
            }
            else
            {
                UserDialogs.Alert("Sposób płatności niedostępny dla danej usługi");
            }
        }

        private async void SendAppointment(PaymentMethodAPI payment)
        {
            try
            {
                Debouncer.Execute(1000, async () =>
                {
                    // Without an appointment there is nothing to check; the alert below reports it.
                    if (Appointment?.speciality != null && !await CheckLimit(SettingService.ParentPesel, Appointment.speciality.optionId))
                    {
                        return;
                    }

                    // Registration needs a schedule and a speciality. A given payment replaces the
                    // appointment's method, and the id is then copied from
                    // Appointment.PaymentMethod either way. So with a null payment, the method
                    // chosen earlier is what gets sent.
                    if (Appointment != null && Appointment.schedule != null && Appointment.speciality != null)
                    {
                        if (payment != null)
                        {
                            Appointment.PaymentMethod = payment;
                            Appointment.paymentMethodId = payment.id;
                        }
                        Appointment.paymentMethodId = Appointment.PaymentMethod.id;

                        Response<bool> isCorrectAppointment;
                        using (UserDialogs.Loading())
                        {
                            isCorrectAppointment = await AppointmentService.RegisterAppointment(Appointment);
                        }

                        if (isCorrectAppointment != null && isCorrectAppointment.IsCorrect)
                        {
                            // On success the reply message is JSON. A Message starting with "http"
                            // is passed to the status page as its parameter; otherwise the page
                            // opens without one.
                            MessageDTO messageDTO = JsonConvert.DeserializeObject<MessageDTO>(isCorrectAppointment.Message);
                            if (messageDTO.Message.StartsWith("http"))
                            {
                                NavigationService.NavigateTo(AppPages.AppointmentRegisterStatusPage, messageDTO.Message);
                            }
                            else
                            {
                                NavigationService.NavigateTo(AppPages.AppointmentRegisterStatusPage);
                            }
                        }
                        else if (isCorrectAppointment != null)
                        {
                            // A 400 reply carries JSON whose Exception field holds a server
                            // exception name. Four known names get their own alerts, and any other
                            // name gets the generic package alert.
                            if (isCorrectAppointment.StatusNumber == 400)
                            {
                                MessageDTO messageDTO = JsonConvert.DeserializeObject<MessageDTO>(isCorrectAppointment.Message);
                                switch (messageDTO.Exception)
                                {
                                    case "com.quaveto.core.exceptions.InvalidPaymentException":
                                        UserDialogs.Alert("Płatność niedostępna.");
                                        break;
                                    case "com.quaveto.core.exceptions.InvalidAppointmentException":
                                        UserDialogs.Alert("Błąd przy zamawianiu wizyty. Spróbuj ponownie.");
                                        break;
                                    case "com.quaveto.core.exceptions.PaymentMethodNotFoundException":
                                        UserDialogs.Alert("Płatność niedostępna.");
                                        break;
                                    case "com.quaveto.core.exceptions.ICVisitRegException":
                                        UserDialogs.Alert(messageDTO.Message);
                                        break;
                                    default:
                                        UserDialogs.Alert("Usługa nie jest dostępna w ramach wybranego pakietu. Prosimy o zmianę sposobu płatności/pakietu lub o kontakt z działem Obsługi klienta 22 000 00 00.");
                                        break;
                                }
                            }
                            else if (isCorrectAppointment.StatusNumber == 451)
                            {
                                UserDialogs.Alert("Twój limit 2 wizyt dla tej usługi został już wykorzystany.");
                            }
                            else if (isCorrectAppointment.StatusNumber == 500
                                     && isCorrectAppointment.Message.Contains("Procedure 'RegisterTransaction' not present"))
                            {
                                UserDialogs.Alert("Błąd. W tej sytuacji wizyta została zarejestrowana jako płatność gotówką");
                                NavigationService.NavigateAndClear(AppPages.DashboardPage);
                            }
                            else if (isCorrectAppointment.StatusNumber == 500)
                            {
                                UserDialogs.Alert("Błąd serwera. (500)");
                                NavigationService.NavigateAndClear(AppPages.DashboardPage);
                            }
                            else if (isCorrectAppointment.StatusNumber == 404)
                            {
                                // Any status not listed here, or a null reply, shows nothing.
                                UserDialogs.Alert("Brak użytkownika. (404)");
                            }
                        }
                    }
                    else
                    {
                        UserDialogs.Alert("Nie zaznaczono poprawnie wszytkich elementów.");
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }
        /// <summary>
        /// Queued on the UI thread. It requests directions, passing the branch coordinates and then
        /// the device coordinates as invariant-culture strings, and decodes the first route's
        /// overview polyline. It then replaces the old Route and zooms the map. A missing location,
        /// an empty route list or a failed request all land in the catch, which centres a 2 km view
        /// on the branch instead.
        /// </summary>
        public void updateRoute()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                   Location =  await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                  List<Position> positionsList=  PolylineHelper.Decode((await googleMapApiService.GetDirections(_appointmentBranch.latitude?.ToString(CultureInfo.InvariantCulture) ?? "", _appointmentBranch.longitude?.ToString(CultureInfo.InvariantCulture) ?? "", Location.Latitude.ToString(CultureInfo.InvariantCulture) ?? "", Location.Longitude.ToString(CultureInfo.InvariantCulture) ?? "")).Routes.First().OverviewPolyline.Points).ToList();

                    if (this.Route != null)
                    {
                        // The previous route is removed first so only one polyline stays on the
                        // map.
                        CustomMap.MapElements.Remove(this.Route);
                    }
                    this.Route = new Polyline
                    {
                        StrokeColor = Xamarin.Forms.Color.Red,
                        StrokeWidth = 12
                    };
                    // iOS draws the route 3 wide instead of 12.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        this.Route.StrokeWidth = 3;
                    }

                    foreach (var position in positionsList)
                    {
                        Route.Geopath.Add(position);
                    }

                    // The zoom radius is the straight-line distance from the device to the branch.
                    // For example, a branch 3 km away gives a 3 km radius around the device, which
                    // puts the branch near the edge of the view.
                    var distanceToMarker = Distance.BetweenPositions(new Position(Location.Latitude, Location.Longitude), new Position(Convert.ToDouble(_appointmentBranch.latitude), Convert.ToDouble(_appointmentBranch.longitude)));
                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Location.Latitude, Location.Longitude), distanceToMarker));

                    // The route is both stored on CustomMap with IsNewPolyline raised and added to
                    // its MapElements.
                    CustomMap.Polyline = Route;
                    CustomMap.IsNewPolyline = true;
                    CustomMap.MapElements.Add(Route);
                }
                catch (Exception ex)
                {
                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(Convert.ToDouble(_appointmentBranch.latitude), Convert.ToDouble(_appointmentBranch.longitude)), Xamarin.Forms.Maps.Distance.FromKilometers(2)));
                }
            });
        }

        /// <summary>
        /// A null response changes nothing. Branches lacking either coordinate are skipped, so
        /// Branches can hold fewer pins than FullBranchList. Each pin goes into
        /// CustomMap.CustomPins, and on iOS also into Pins.
        /// </summary>
        public async Task updateBranchesAsync()
        {
            var tempPins = new List<CustomPin>();
            var response = await BranchService.GetAllBranches();
            if (response == null)
            {
                return;
            }

            FullBranchList = new ObservableCollection<BranchAPI>(response.Data);
            foreach (BranchAPI branch in FullBranchList)
            {
                if (branch.latitude != null && branch.longitude != null)
                {

                    var pin = new CustomPin
                    {
                        Position = new Position((double)branch.latitude, (double)branch.longitude),
                        Label = branch.name,
                        Type = PinType.Place,
                        AutomationId = branch.id.ToString() ?? "",
                        Name = branch.address
                    };
                    tempPins.Add(pin);
                    CustomMap.CustomPins.Add(pin);
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        CustomMap.Pins.Add(pin);
                    }
                }
            }

            Branches = new ObservableCollection<CustomPin>(tempPins);
        }
        /// <summary>
        /// Queued on the UI thread. It centres a 4 km radius on the last known position, and when
        /// no position is known the map is left as it is.
        /// </summary>
        public void initLocation()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                    if (Location != null)
                    {
                        CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(Location.Latitude, Location.Longitude), Xamarin.Forms.Maps.Distance.FromKilometers(4)));
                    }
                }
                catch (Exception ex)
                {
                    // A failure, such as a denied location permission, falls back to a fixed 10 km
                    // view and a location permission alert.
                    CustomMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(52.2333005, 20.9793534), Xamarin.Forms.Maps.Distance.FromKilometers(10)));
                    UserDialogs.Alert("Brak uprawnień do włączenia usług lokalizacji, aby skorzystać z map pozwól aplikacji na dostęp do danych lokalizacyjnych", "Błąd uprawnień");
                }
            });
        }

        /// <summary>
        /// Callers continue at once, because this method returns nothing to wait on. The position
        /// it obtains is not kept by this class.
        /// </summary>
        private async void SetUserCurrentPosition()
        {
            await LocationHelper.GetCurrentPosition();
        }
    }
}
