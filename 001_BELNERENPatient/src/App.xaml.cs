/*
 * Starts the application: the constructor sets up a navigation service, fills the shared SimpleIoc
 * container with platform plugins, repositories and data services, registers view models, and
 * shows a login page inside a NavigationPage as the root. Page keys are mapped to page types
 * before the navigation service goes into the container, and RegisterServices runs before
 * ViewModelLocator.Register. Handlers for push notification events are attached last. If any
 * startup step throws, the error is logged and rethrown.
 */
using BELNEREN.Patient.CustomRenderers;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Networking;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services;
using BELNEREN.Patient.Services.DataServices;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.Views.Appointment;
using BELNEREN.Patient.Views.Contact;
using BELNEREN.Patient.Views.Login;
using BELNEREN.Patient.Views.Menu;
using BELNEREN.Patient.Views.Register;
using BELNEREN.Patient.Views.Settings;
using BELNEREN.Patient.Views.VideoChat;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.LatestVersion;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using Xamarin.Common;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient
{
    /// <summary>
    /// App.
    /// </summary>
    [ExcludeFromCoverage]
    public partial class App : Application
    {
        /// <summary>
        /// APP URL.
        /// </summary>
        public static string AppURL = "https://patientportal.example/rejestracja-wizyty/usluga?uslugaId={0}";

        /// <summary>
        /// Static, so it is shared by every App instance. It is assigned only in the constructor,
        /// so Nav returns null until an App has been constructed.
        /// </summary>
        private static INavigationService _nav;

        /// <summary>
        /// Gets the nav.
        /// </summary>
        /// <value>The nav.</value>
        public static INavigationService Nav { get => _nav; }

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            // If any step below throws, every later step is skipped; the exception is logged and
            // rethrown, as the app has no root page without them.
            try
            {
                // Loads the XAML half of this partial class. It runs before anything else in the
                // constructor.
                InitializeComponent();

                // If a navigation service is already in the container, it is reused, so a second
                // App keeps the page map and the stack it already has instead of building a new
                // service.
                if (!SimpleIoc.Default.IsRegistered<INavigationService>())
                {
                    _nav = new NavigationService();
                    // The page map is filled before the service is put in the container, so any
                    // consumer that resolves INavigationService gets one that already knows every
                    // page key.
                    Registration(_nav);

                    // The factory returns the captured field, so each resolution gives back this
                    // same configured instance and not a new NavigationService.
                    SimpleIoc.Default.Register(() => _nav);
                }
                else
                {
                    // Keeps the static field pointing at the container's instance, so App.Nav and
                    // injected consumers use one object.
                    _nav = SimpleIoc.Default.GetInstance<INavigationService>();
                }

                // Each guarded registration below is skipped when the interface already has a
                // registration, so the same container can be set up again without registering
                // these twice.
                if (!SimpleIoc.Default.IsRegistered<ISettingService>())
                {
                    SimpleIoc.Default.Register<ISettingService>(() => new SettingService());
                }
                if (!SimpleIoc.Default.IsRegistered<IConnectivity>())
                {
                    // The lambda reads the plugin's current instance only when the interface is
                    // first resolved, not at this point.
                    SimpleIoc.Default.Register(() => CrossConnectivity.Current);
                }
                if (!SimpleIoc.Default.IsRegistered<IFingerprint>())
                {
                    SimpleIoc.Default.Register(() => CrossFingerprint.Current);
                }

                if (!SimpleIoc.Default.IsRegistered<IUserDialogs>())
                {
                    SimpleIoc.Default.Register(() => UserDialogs.Instance);
                }

                if (!SimpleIoc.Default.IsRegistered<IDeviceService>())
                {
                    // A type registration: SimpleIoc builds DeviceService when it is resolved and
                    // fills its constructor parameters from the container.
                    SimpleIoc.Default.Register<IDeviceService,DeviceService>();
                }

                if (!SimpleIoc.Default.IsRegistered<INotificationService>())
                {
                    SimpleIoc.Default.Register<INotificationService, NotificationService>();
                }

                if (!SimpleIoc.Default.IsRegistered<IPermissionService>())
                {
                    SimpleIoc.Default.Register<IPermissionService, PermissionService>();
                }

                if (!SimpleIoc.Default.IsRegistered<ICurrentVersionRepository>())
                {
                    SimpleIoc.Default.Register<ICurrentVersionRepository, CurrentVersionRepository>();
                }

                // These registrations have no IsRegistered guard, unlike the ones above.
                RegisterServices();
                ViewModelLocator.Register();

                // LoginPage is created directly as the first page of the stack, not looked up
                // through its configured key.
                var navigationPage = new NavigationPage(new LoginPage());
                // The navigation service receives the stack before it becomes MainPage, so later
                // navigation calls act on the page that is on screen.
                _nav.Initialize(navigationPage);
                MainPage = navigationPage;

                // Handlers are attached to the plugin's shared instance, so they stay attached for
                // the life of the process.
                CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
                {

                };
                CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
                {
                };


                CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
                {
                    // The opened notification's data entries are iterated, and nothing is done
                    // with them.
                    foreach (var data in p.Data)
                    {
                    }
                };
                CrossFirebasePushNotification.Current.OnNotificationAction += (s, p) =>
                {
                    // Actions with a null or empty identifier are skipped before their data is
                    // visited.
                    if (!String.IsNullOrEmpty(p.Identifier))
                    {
                        foreach (var data in p.Data)
                        {
                        }
                    }
                };

            }
            catch (Exception ex)
            {
                // The error is recorded before it propagates. The bare throw keeps the original
                // stack trace.
                LogHelper.AddError(ex);
                throw;
            }
        }

        /// <summary>
        /// Registers the services.
        /// </summary>
        private void RegisterServices()
        {
            // Registration does not build anything. Instances are created when first resolved, and
            // their constructor dependencies are found in the container then, so the order of the
            // lines in this method does not affect resolution.
            SimpleIoc.Default.Register<INetworkClient, NetworkClient>();

            // The repositories come first, followed by the services registered below them.
            SimpleIoc.Default.Register<IAppointmentRepository, AppointmentRepository>();
            SimpleIoc.Default.Register<IBranchRepository, BranchRepository>();
            SimpleIoc.Default.Register<IDietRepository, DietRepository>();
            SimpleIoc.Default.Register<IDoctorRepository, DoctorRepository>();
            SimpleIoc.Default.Register<ILoginRepository, LoginRepository>();
            SimpleIoc.Default.Register<IMedicalResearchRepository, MedicalResearchRepository>();
            SimpleIoc.Default.Register<IPrescriptionRepository, PrescriptionRepository>();
            SimpleIoc.Default.Register<IScheduleRepository, ScheduleRepository>();
            SimpleIoc.Default.Register<IServiceRepository, ServiceRepository>();
            SimpleIoc.Default.Register<ISettingsRepository, SettingRepository>();
            SimpleIoc.Default.Register<IKioskRepository, KioskRepository>();
            SimpleIoc.Default.Register<ICurrentVersionRepository, CurrentVersionRepository>();

            // Data services, registered by interface, so each consumer receives them through
            // constructor injection.
            SimpleIoc.Default.Register<IAppointmentService, AppointmentService>();
            SimpleIoc.Default.Register<IBranchService, BranchService>();
            SimpleIoc.Default.Register<IDietService, DietService>();
            SimpleIoc.Default.Register<IDoctorService, DoctorService>();
            SimpleIoc.Default.Register<ILoginService, LoginService>();
            SimpleIoc.Default.Register<IMedicalResearchService, MedicalResearchService>();
            SimpleIoc.Default.Register<IPrescriptionService, PrescriptionService>();
            SimpleIoc.Default.Register<IScheduleService, ScheduleService>();
            SimpleIoc.Default.Register<IServiceDataApiService, ServiceDataApiService>();
            SimpleIoc.Default.Register<ISettingsDataService, SettingDataService>();

            SimpleIoc.Default.Register<IVideoChatStatusRepository, VideoChatStatusRepository>();
            // The downloader types are reached through the Dependency namespace prefix, not
            // through a using directive.
            SimpleIoc.Default.Register<Dependency.IDownloader, Dependency.Downloader>();
        }

        /// <summary>
        /// Registration the specified navigation.
        /// </summary>
        /// <param name="navigation">Navigation.</param>
        private void Registration(INavigationService navigation)
        {
            // Any exception from Configure is caught and discarded. A mapping that throws stops
            // all later mappings, and the constructor still goes on with the keys configured up to
            // that point.
            try
            {
                // Each call links one AppPages key to the page type the navigation service uses
                // for that key. Keys are not checked here for duplicates or gaps.
                navigation.Configure(AppPages.DashboardPage, typeof(DashboardPage));
                navigation.Configure(AppPages.MainMenuPage, typeof(MainMenuPage));
                navigation.Configure(AppPages.LoginPage, typeof(LoginPage));
                navigation.Configure(AppPages.RegisterContractPage, typeof(RegisterContractPage));
                navigation.Configure(AppPages.RegisterMainPage, typeof(RegisterMainPage));
                navigation.Configure(AppPages.AppointmentSelectPage, typeof(AppointmentSelectPage));
                navigation.Configure(AppPages.MakeAppointmentPage, typeof(MakeAppointmentPage));
                navigation.Configure(AppPages.AppointmentInstitutionMapPage, typeof(AppointmentInstitutionMapPage));
                navigation.Configure(AppPages.AppointmentDoctorSearchPage, typeof(AppointmentDoctorSearchPage));
                // The key and the page type have different names here: the key
                // AppointmentDoctorSelectPage maps to AppointmentDoctorSelectedPage.
                navigation.Configure(AppPages.AppointmentDoctorSelectPage, typeof(AppointmentDoctorSelectedPage));
                navigation.Configure(AppPages.AppointmentSelectPaymentPage, typeof(AppointmentSelectPaymentPage));
                navigation.Configure(AppPages.AppointmentCalendarPage, typeof(AppointmentCalendarPage));
                navigation.Configure(AppPages.SettingsPage, typeof(Views.Settings.SettingsPage));
                navigation.Configure(AppPages.AppointmentSummaryPage, typeof(AppointmentSummaryPage));
                // Kids, HistoryAppointment, Prescription and other page types are named by
                // namespace prefix, since their namespaces have no using directive.
                navigation.Configure(AppPages.ManageKidsAccountsPage, typeof(Views.Kids.ManageKidsAccountsPage));
                navigation.Configure(AppPages.ManageKidsAccountsDetailsPage, typeof(Views.Kids.ManageKidsAccountsDetailsPage));
                navigation.Configure(AppPages.AppointmentRegisterStatusPage, typeof(AppointmentRegisterStatusPage));
                navigation.Configure(AppPages.PasswordReminder, typeof(PasswordReminderPage));
                navigation.Configure(AppPages.HistoryAppointmentListPage, typeof(Views.HistoryAppointment.HistoryAppointmentListPage));
                navigation.Configure(AppPages.HistoryAppointmentRatingPage, typeof(Views.HistoryAppointment.HistoryAppointmentRatingPage));
                navigation.Configure(AppPages.HistoryAppointmentDetailsPage, typeof(Views.HistoryAppointment.HistoryAppointmentDetailsPage));
                navigation.Configure(AppPages.ThanksForResetPassPage, typeof(ThanksForResetPassPage));
                navigation.Configure(AppPages.ManageKidsAccountAddPage, typeof(Views.Kids.ManageKidsAccountAddPage));
                navigation.Configure(AppPages.DietsListPage, typeof(Views.Diets.DietsListPage));
                navigation.Configure(AppPages.PrescriptionDetailsPage, typeof(Views.Prescription.PrescriptionDetailsPage));
                navigation.Configure(AppPages.PrescriptionFormPage, typeof(Views.Prescription.PrescriptionFormPage));
                navigation.Configure(AppPages.PrescriptionListPage, typeof(Views.Prescription.PrescriptionListPage));
                navigation.Configure(AppPages.TabbedPrescriptionPage, typeof(Views.Prescription.TabbedPrescriptionPage));
                navigation.Configure(AppPages.PrescriptionCodeListPage, typeof(Views.Prescription.PrescriptionCodeListPage));
                navigation.Configure(AppPages.OfferListPage, typeof(Views.MyOffers.OfferListPage));
                navigation.Configure(AppPages.ResearchDataListPage, typeof(Views.ResearchData.ResearchDataListPage));
                navigation.Configure(AppPages.ContactPage, typeof(Views.Contact.ContactPage));
                navigation.Configure(AppPages.WebPDFPage, typeof(Views.WebPDFPage));
                navigation.Configure(AppPages.ContactSuccessPage, typeof(Views.Contact.ContactSuccessPage));
                navigation.Configure(AppPages.AppointmentPaymentRegulationPage, typeof(AppointmentPaymentRegulationPage));
                navigation.Configure(AppPages.AppointmentServiceSearchPage, typeof(AppointmentServiceSearchPage));
                navigation.Configure(AppPages.AppointmentInsuranceInfoPage, typeof(AppointmentInsuranceInfoPage));
                navigation.Configure(AppPages.AppointmentDoctorInfinitePage, typeof(AppointmentDoctorInfinitePage));
                navigation.Configure(AppPages.AppointmentBranchSearchPage, typeof(AppointmentBranchSearchPage));
                navigation.Configure(AppPages.AppSearchSelDoctorPage, typeof(AppSearchSelDoctorPage));
                navigation.Configure(AppPages.AppointmentInsuranceSearchPage, typeof(AppointmentInsuranceSearchPage));
                navigation.Configure(AppPages.ConfirmationPage, typeof(Views.Confirmation.ConfirmationPage));
                navigation.Configure(AppPages.ConfirmationDetailsPage, typeof(Views.Confirmation.ConfirmationDetailsPage));
                // The TeleconsultacyUpdateView and VideoChat types, not only pages ending in Page,
                // can be given keys.
                navigation.Configure(AppPages.TeleconsultacyUpdateView, typeof(TeleconsultacyUpdateView));
                navigation.Configure(AppPages.VideoChat, typeof(VideoChat));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ons the resume.
        /// </summary>
        protected override void OnResume()
        {
        }

        /// <summary>
        /// Ons the sleep.
        /// </summary>
        protected override void OnSleep()
        {
        }

        /// <summary>
        /// Ons the start.
        /// </summary>
        protected override void OnStart()
        {
        }
    }
}
