/*
 * Resolves the app's view models from one shared MVVM Light SimpleIoc container and decides when
 * that container holds them. Register installs the locator provider and adds each view model only
 * if it is absent, so it can run more than once. The static properties then resolve through
 * ServiceLocator.Current, which hands back one cached instance per type. Cleanup removes most
 * registrations and RegisterRelogin adds them back, mostly without checking first, so the two are
 * meant to run in that order. ResetAppointment and ResetHistoryAppointment replace a subset of
 * registrations so that the next access builds fresh objects and earlier screen state is dropped.
 */
using BELNEREN.Patient.ViewModel.Appointment;
using BELNEREN.Patient.ViewModel.Confirmation;
using BELNEREN.Patient.ViewModel.Contact;
using BELNEREN.Patient.ViewModel.Diets;
using BELNEREN.Patient.ViewModel.HistoryAppointment;
using BELNEREN.Patient.ViewModel.Kids;
using BELNEREN.Patient.ViewModel.Login;
using BELNEREN.Patient.ViewModel.Menu;
using BELNEREN.Patient.ViewModel.MyOffers;
using BELNEREN.Patient.ViewModel.Prescription;
using BELNEREN.Patient.ViewModel.Register;
using BELNEREN.Patient.ViewModel.ResearchData;
using BELNEREN.Patient.ViewModel.Settings;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.ViewModel
{
    [ExcludeFromCoverage]
    public class ViewModelLocator
    {
        /// <summary>
        /// Every property below works the same way: each read goes through ServiceLocator.Current,
        /// so Register or RegisterRelogin must already have set the locator provider. SimpleIoc
        /// caches the first instance it builds, so repeated reads return the same object until that
        /// type is unregistered. A caller that stored an earlier reference keeps the old object
        /// even after a reset or cleanup re-registers the type.
        /// </summary>
        public static AppointmentBranchSearchViewModel AppointmentBranchSearch => ServiceLocator.Current.GetInstance<AppointmentBranchSearchViewModel>();
        public static AppointmentCalendarViewModel AppointmentCalendar => ServiceLocator.Current.GetInstance<AppointmentCalendarViewModel>();
        public static AppointmentDoctorSearchViewModel AppointmentDoctorSearch => ServiceLocator.Current.GetInstance<AppointmentDoctorSearchViewModel>();
        public static AppointmentDoctorSelectedViewModel AppointmentDoctorSelected => ServiceLocator.Current.GetInstance<AppointmentDoctorSelectedViewModel>();
        /// <summary>
        /// Resolves the same type that Register, RegisterRelogin and Cleanup handle as
        /// AppointmentDoctorInfiniteViewModel. The property name carries a plural that the type
        /// name lacks.
        /// </summary>
        public static AppointmentDoctorInfiniteViewModel AppointmentDoctorsInfinite => ServiceLocator.Current.GetInstance<AppointmentDoctorInfiniteViewModel> ();
        public static AppointmentInstitutionMapViewModel AppointmentInstitutionMap => ServiceLocator.Current.GetInstance<AppointmentInstitutionMapViewModel>();
        public static AppointmentInsuranceInfoViewModel AppointmentInsuranceInfo => ServiceLocator.Current.GetInstance<AppointmentInsuranceInfoViewModel>();
        public static AppointmentPaymentRegulationViewModel AppointmentPaymentRegulation => ServiceLocator.Current.GetInstance<AppointmentPaymentRegulationViewModel>();
        public static AppointmentRegisterStatusViewModel AppointmentRegisterStatus => ServiceLocator.Current.GetInstance<AppointmentRegisterStatusViewModel>();
        public static AppointmentSelectViewModel AppointmentSelect => ServiceLocator.Current.GetInstance<AppointmentSelectViewModel>();
        public static AppointmentSelectPaymentViewModel AppointmentSelectPayment => ServiceLocator.Current.GetInstance<AppointmentSelectPaymentViewModel>();
        public static AppointmentServiceSearchViewModel AppointmentServiceSearch => ServiceLocator.Current.GetInstance<AppointmentServiceSearchViewModel>();
        /// <summary>
        /// AppointmentSummary is one of the ten types that ResetAppointment unregisters and
        /// registers again. After that reset, this property returns a newly built instance.
        /// </summary>
        public static AppointmentSummaryViewModel AppointmentSummary => ServiceLocator.Current.GetInstance<AppointmentSummaryViewModel>();
        public static AppSearchSelDoctorViewModel AppSearchSelDoctor => ServiceLocator.Current.GetInstance<AppSearchSelDoctorViewModel>();
        public static ContactViewModel Contact => ServiceLocator.Current.GetInstance<ContactViewModel>();
        public static ContactSuccessViewModel ContactSuccess => ServiceLocator.Current.GetInstance<ContactSuccessViewModel>();
        /// <summary>
        /// DashboardViewModel is registered only by Register, and Cleanup does not unregister it.
        /// Its cached instance therefore survives a Cleanup and RegisterRelogin cycle, keeping
        /// whatever state it held before.
        /// </summary>
        public static DashboardViewModel Dashboard => ServiceLocator.Current.GetInstance<DashboardViewModel>();
        public static DietsListViewModel DietsList => ServiceLocator.Current.GetInstance<DietsListViewModel>();
        public static HistoryAppointmentDetailViewModel HistoryAppointmentDetail => ServiceLocator.Current.GetInstance<HistoryAppointmentDetailViewModel>();
        /// <summary>
        /// Reads of this property and the two other history properties return new objects once
        /// ResetHistoryAppointment has replaced their registrations.
        /// </summary>
        public static HistoryAppointmentListViewModel HistoryAppointmentList => ServiceLocator.Current.GetInstance<HistoryAppointmentListViewModel>();
        public static HistoryAppointmentRatingViewModel HistoryAppointmentRating => ServiceLocator.Current.GetInstance<HistoryAppointmentRatingViewModel>();
        public static AppointmentInsuranceSearchViewModel InsuranceSearchViewModel => ServiceLocator.Current.GetInstance<AppointmentInsuranceSearchViewModel>();
        public static LoginViewModel Login => ServiceLocator.Current.GetInstance<LoginViewModel>();
        /// <summary>
        /// Like Dashboard, MainMenuViewModel appears neither in Cleanup nor in RegisterRelogin. The
        /// same menu instance stays in the container for the whole process once Register has added
        /// it.
        /// </summary>
        public static MainMenuViewModel MainMenu => ServiceLocator.Current.GetInstance<MainMenuViewModel>();
		public static MakeAppointmentViewModel MakeAppointment => ServiceLocator.Current.GetInstance<MakeAppointmentViewModel>();
		public static ManageKidsAccountAddViewModel ManageKidsAccountAdd => ServiceLocator.Current.GetInstance<ManageKidsAccountAddViewModel>();
		public static ManageKidsAccountsViewModel ManageKidsAccounts => ServiceLocator.Current.GetInstance<ManageKidsAccountsViewModel>();
		public static ManageKidsAccountsDetailsViewModel ManageKidsAccountsDetails => ServiceLocator.Current.GetInstance<ManageKidsAccountsDetailsViewModel>();
		/// <summary>
		/// OfferList, ResearchDataList, Settings, Contact and most other non-appointment view
		/// models are touched only by Register, Cleanup and RegisterRelogin. Neither reset method
		/// replaces them.
		/// </summary>
		public static OfferListViewModel OfferList => ServiceLocator.Current.GetInstance<OfferListViewModel>();
		public static PasswordReminderViewModel PasswordReminder => ServiceLocator.Current.GetInstance<PasswordReminderViewModel>();
		public static PrescriptionDetailsViewModel PrescriptionDetails => ServiceLocator.Current.GetInstance<PrescriptionDetailsViewModel>();
		public static PrescriptionFormViewModel PrescriptionFormViewModel => ServiceLocator.Current.GetInstance<PrescriptionFormViewModel>();
        public static PrescriptionListViewModel PrescriptionList => ServiceLocator.Current.GetInstance<PrescriptionListViewModel>();
        public static PrescriptionCodeListViewModel PrescriptionCodeList => ServiceLocator.Current.GetInstance<PrescriptionCodeListViewModel>();
		public static RegisterContractViewModel RegisterContract => ServiceLocator.Current.GetInstance<RegisterContractViewModel>();
		public static RegisterMainViewModel RegisterMain => ServiceLocator.Current.GetInstance<RegisterMainViewModel>();
		public static ResearchDataListViewModel ResearchDataList => ServiceLocator.Current.GetInstance<ResearchDataListViewModel>();
		public static SettingsViewModel Settings => ServiceLocator.Current.GetInstance<SettingsViewModel>();
		public static ThanksForResetPassViewModel ThanksForResetPass => ServiceLocator.Current.GetInstance<ThanksForResetPassViewModel>();
        /// <summary>
        /// The property is named WebPDF while the type it resolves is WebPdfViewModel, so bindings
        /// must use the property's capitalisation.
        /// </summary>
        public static WebPdfViewModel WebPDF => ServiceLocator.Current.GetInstance<WebPdfViewModel>();
        public static ConfirmationViewModel ConfirmationViewModel => ServiceLocator.Current.GetInstance<ConfirmationViewModel>();
        public static ConfirmationDetailsViewModel ConfirmationDetailsViewModel => ServiceLocator.Current.GetInstance<ConfirmationDetailsViewModel>();

        /// <summary>
        /// Drops registrations so that a later RegisterRelogin can add them again and later reads
        /// build new instances instead of reusing cached ones. Until the types are registered
        /// again, the properties for removed types cannot be resolved through the container.
        /// MainMenuViewModel and DashboardViewModel are left registered, which matches
        /// RegisterRelogin never registering them.
        /// </summary>
        public static void Cleanup()
        {
            // Unregistering a type also discards the instance SimpleIoc cached for it. The next
            // registration and read of that type starts from a newly constructed object.
            SimpleIoc.Default.Unregister<LoginViewModel>();
            SimpleIoc.Default.Unregister<RegisterMainViewModel>();
            SimpleIoc.Default.Unregister<RegisterContractViewModel>();
            SimpleIoc.Default.Unregister<ThanksForResetPassViewModel>();
            SimpleIoc.Default.Unregister<PasswordReminderViewModel>();
            SimpleIoc.Default.Unregister<LoginViewModel>();
            SimpleIoc.Default.Unregister<RegisterMainViewModel>();
            SimpleIoc.Default.Unregister<RegisterContractViewModel>();
            // VisitsCarouselTemplateViewModel has no static property in this class. It is still
            // removed here so that RegisterRelogin's unconditional registration of it finds the
            // type absent.
            SimpleIoc.Default.Unregister<VisitsCarouselTemplateViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSelectViewModel>();
            SimpleIoc.Default.Unregister<MakeAppointmentViewModel>();
            SimpleIoc.Default.Unregister<AppointmentInstitutionMapViewModel>();
            SimpleIoc.Default.Unregister<AppointmentDoctorSearchViewModel>();
            SimpleIoc.Default.Unregister<AppointmentDoctorSelectedViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSelectPaymentViewModel>();
            SimpleIoc.Default.Unregister<AppointmentCalendarViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSummaryViewModel>();
            SimpleIoc.Default.Unregister<SettingsViewModel>();
            SimpleIoc.Default.Unregister<ManageKidsAccountsViewModel>();
            SimpleIoc.Default.Unregister<ManageKidsAccountsDetailsViewModel>();
            SimpleIoc.Default.Unregister<AppointmentRegisterStatusViewModel>();
            SimpleIoc.Default.Unregister<PasswordReminderViewModel>();
            SimpleIoc.Default.Unregister<HistoryAppointmentListViewModel>();
            SimpleIoc.Default.Unregister<HistoryAppointmentDetailViewModel>();
            SimpleIoc.Default.Unregister<HistoryAppointmentRatingViewModel>();
            SimpleIoc.Default.Unregister<ThanksForResetPassViewModel>();
            SimpleIoc.Default.Unregister<ManageKidsAccountAddViewModel>();
            SimpleIoc.Default.Unregister<DietsListViewModel>();
            // DietsListTemplateViewModel is another registered type with no property of its own.
            // It is cleared here for the same reason as the carousel template.
            SimpleIoc.Default.Unregister<DietsListTemplateViewModel>();
            SimpleIoc.Default.Unregister<PrescriptionListViewModel>();
            SimpleIoc.Default.Unregister<PrescriptionCodeListViewModel>();
            SimpleIoc.Default.Unregister<PrescriptionFormViewModel>();
            SimpleIoc.Default.Unregister<PrescriptionDetailsViewModel>();
            SimpleIoc.Default.Unregister<OfferListViewModel>();
            SimpleIoc.Default.Unregister<ResearchDataListViewModel>();
            SimpleIoc.Default.Unregister<ContactViewModel>();
            SimpleIoc.Default.Unregister<WebPdfViewModel>();
            SimpleIoc.Default.Unregister<ContactSuccessViewModel>();
            SimpleIoc.Default.Unregister<AppointmentPaymentRegulationViewModel>();
            SimpleIoc.Default.Unregister<AppointmentServiceSearchViewModel>();
            SimpleIoc.Default.Unregister<AppointmentInsuranceInfoViewModel>();
            // The six types from here to the end are the ones that RegisterRelogin registers
            // behind an IsRegistered check. It would therefore accept them whether or not this
            // method had removed them.
            SimpleIoc.Default.Unregister<AppointmentDoctorInfiniteViewModel>();
            SimpleIoc.Default.Unregister<AppointmentBranchSearchViewModel>();
            SimpleIoc.Default.Unregister<AppSearchSelDoctorViewModel>();
            SimpleIoc.Default.Unregister<AppointmentInsuranceSearchViewModel>();
            SimpleIoc.Default.Unregister<ConfirmationViewModel>();
            SimpleIoc.Default.Unregister<ConfirmationDetailsViewModel>();
        }

        /// <summary>
        /// <para>To register all ViewModels</para>
        /// </summary>
        public static void Register()
        {
            // Points CommonServiceLocator at the shared container. Without this step, every static
            // property above has no provider to read ServiceLocator.Current from. Setting it again
            // on a later call simply replaces the provider with the same one.
            ServiceLocator.SetLocatorProvider(() => SimpleIocServiceLocator.Default);

            // Each registration is guarded by IsRegistered, so calling Register a second time
            // leaves existing registrations and their cached instances as they were. For example,
            // if LoginViewModel was registered and read once, a repeated Register keeps that same
            // LoginViewModel object.
            if (!SimpleIoc.Default.IsRegistered<LoginViewModel>())
            {
                SimpleIoc.Default.Register<LoginViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<RegisterMainViewModel>()) 
            {
                SimpleIoc.Default.Register<RegisterMainViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<RegisterContractViewModel>()) 
            {
                SimpleIoc.Default.Register<RegisterContractViewModel>();
            }
            // MainMenuViewModel is registered only in this method. Because Cleanup never removes
            // it, RegisterRelogin does not need to add it.
            if (!SimpleIoc.Default.IsRegistered<MainMenuViewModel>()) 
            {
                SimpleIoc.Default.Register<MainMenuViewModel>();
            }
            // DashboardViewModel follows the same rule as the main menu: it is registered here
            // alone and is never unregistered by this class.
            if (!SimpleIoc.Default.IsRegistered<DashboardViewModel>()) 
            {
                SimpleIoc.Default.Register<DashboardViewModel>();
            }
            // VisitsCarouselTemplateViewModel is registered without a matching property here. Code
            // that needs it must ask the container for the type directly.
            if (!SimpleIoc.Default.IsRegistered<VisitsCarouselTemplateViewModel>()) 
            {
                SimpleIoc.Default.Register<VisitsCarouselTemplateViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentSelectViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentSelectViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<MakeAppointmentViewModel>()) 
            {
                SimpleIoc.Default.Register<MakeAppointmentViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentInstitutionMapViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentInstitutionMapViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentDoctorSearchViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentDoctorSearchViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentDoctorSelectedViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentDoctorSelectedViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentSelectPaymentViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentSelectPaymentViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentCalendarViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentCalendarViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentSummaryViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentSummaryViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<SettingsViewModel>()) 
            {
                SimpleIoc.Default.Register<SettingsViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ManageKidsAccountsViewModel>()) 
            {
                SimpleIoc.Default.Register<ManageKidsAccountsViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ManageKidsAccountsDetailsViewModel>()) 
            {
                SimpleIoc.Default.Register<ManageKidsAccountsDetailsViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentRegisterStatusViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentRegisterStatusViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<PasswordReminderViewModel>()) 
            {
                SimpleIoc.Default.Register<PasswordReminderViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<HistoryAppointmentListViewModel>()) 
            {
                SimpleIoc.Default.Register<HistoryAppointmentListViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<HistoryAppointmentDetailViewModel>()) 
            {
                SimpleIoc.Default.Register<HistoryAppointmentDetailViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<HistoryAppointmentRatingViewModel>()) 
            {
                SimpleIoc.Default.Register<HistoryAppointmentRatingViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ThanksForResetPassViewModel>()) 
            {
                SimpleIoc.Default.Register<ThanksForResetPassViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ManageKidsAccountAddViewModel>()) 
            {
                SimpleIoc.Default.Register<ManageKidsAccountAddViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<DietsListViewModel>()) 
            {
                SimpleIoc.Default.Register<DietsListViewModel>();
            }
            // DietsListTemplateViewModel is also reachable only by resolving the type from the
            // container, since this class exposes no property for it.
            if (!SimpleIoc.Default.IsRegistered<DietsListTemplateViewModel>()) 
            {
                SimpleIoc.Default.Register<DietsListTemplateViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<PrescriptionListViewModel>()) 
            {
                SimpleIoc.Default.Register<PrescriptionListViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<PrescriptionCodeListViewModel>()) 
            {
                SimpleIoc.Default.Register<PrescriptionCodeListViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<PrescriptionDetailsViewModel>()) 
            {
                SimpleIoc.Default.Register<PrescriptionDetailsViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<PrescriptionFormViewModel>()) 
            {
                SimpleIoc.Default.Register<PrescriptionFormViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<OfferListViewModel>()) 
            {
                SimpleIoc.Default.Register<OfferListViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ResearchDataListViewModel>()) 
            {
                SimpleIoc.Default.Register<ResearchDataListViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ContactViewModel>()) 
            {
                SimpleIoc.Default.Register<ContactViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<WebPdfViewModel>()) 
            {
                SimpleIoc.Default.Register<WebPdfViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<ContactSuccessViewModel>()) 
            {
                SimpleIoc.Default.Register<ContactSuccessViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentPaymentRegulationViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentPaymentRegulationViewModel>();
            }
            if (!SimpleIoc.Default.IsRegistered<AppointmentServiceSearchViewModel>()) 
            {
                SimpleIoc.Default.Register<AppointmentServiceSearchViewModel>();
            }
			// The last seven registrations use the same guard as the rest of this method. The tabs
			// in their indentation change nothing about behaviour.
			if (!SimpleIoc.Default.IsRegistered<AppointmentInsuranceInfoViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentInsuranceInfoViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppointmentDoctorInfiniteViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentDoctorInfiniteViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppointmentBranchSearchViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentBranchSearchViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppSearchSelDoctorViewModel>())
			{
				SimpleIoc.Default.Register<AppSearchSelDoctorViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppointmentInsuranceSearchViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentInsuranceSearchViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<ConfirmationViewModel>())
			{
				SimpleIoc.Default.Register<ConfirmationViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<ConfirmationDetailsViewModel>())
			{
				SimpleIoc.Default.Register<ConfirmationDetailsViewModel>();
			}
		}

		/// <summary>
		/// Restores the registrations that Cleanup removed. Most types are registered here without
		/// an IsRegistered check, so the method expects them to be absent, as they are right after
		/// Cleanup. MainMenuViewModel and DashboardViewModel are not registered here, because
		/// Cleanup leaves them in place.
		/// </summary>
		public static void RegisterRelogin()
		{
            // The provider is set again so the properties resolve through the container even if
            // something replaced the provider after Register.
            ServiceLocator.SetLocatorProvider(() => SimpleIocServiceLocator.Default);

            // From here to the insurance search line, each type is registered unconditionally.
            // Every one of them is in Cleanup's unregister list, so a Cleanup beforehand
            // guarantees none is still registered.
            SimpleIoc.Default.Register<LoginViewModel>();
            SimpleIoc.Default.Register<RegisterMainViewModel>();
            SimpleIoc.Default.Register<RegisterContractViewModel>();
            // The carousel template is restored here as well, although it has no property in this
            // class.
            SimpleIoc.Default.Register<VisitsCarouselTemplateViewModel>();
            SimpleIoc.Default.Register<AppointmentSelectViewModel>();
            SimpleIoc.Default.Register<MakeAppointmentViewModel>();
            SimpleIoc.Default.Register<AppointmentInstitutionMapViewModel>();
            SimpleIoc.Default.Register<AppointmentDoctorSearchViewModel>();
            SimpleIoc.Default.Register<AppointmentDoctorSelectedViewModel>();
            SimpleIoc.Default.Register<AppointmentSelectPaymentViewModel>();
            SimpleIoc.Default.Register<AppointmentCalendarViewModel>();
            SimpleIoc.Default.Register<AppointmentSummaryViewModel>();
            SimpleIoc.Default.Register<SettingsViewModel>();
            SimpleIoc.Default.Register<ManageKidsAccountsViewModel>();
            SimpleIoc.Default.Register<ManageKidsAccountsDetailsViewModel>();
            SimpleIoc.Default.Register<AppointmentRegisterStatusViewModel>();
            SimpleIoc.Default.Register<PasswordReminderViewModel>();
            SimpleIoc.Default.Register<HistoryAppointmentListViewModel>();
            SimpleIoc.Default.Register<HistoryAppointmentDetailViewModel>();
            SimpleIoc.Default.Register<HistoryAppointmentRatingViewModel>();
            SimpleIoc.Default.Register<ThanksForResetPassViewModel>();
            SimpleIoc.Default.Register<ManageKidsAccountAddViewModel>();
            SimpleIoc.Default.Register<DietsListViewModel>();
            SimpleIoc.Default.Register<DietsListTemplateViewModel>();
            SimpleIoc.Default.Register<PrescriptionListViewModel>();
            SimpleIoc.Default.Register<PrescriptionCodeListViewModel>();
            SimpleIoc.Default.Register<PrescriptionDetailsViewModel>();
            SimpleIoc.Default.Register<PrescriptionFormViewModel>();
            SimpleIoc.Default.Register<OfferListViewModel>();
            SimpleIoc.Default.Register<ResearchDataListViewModel>();
            SimpleIoc.Default.Register<ContactViewModel>();
            SimpleIoc.Default.Register<WebPdfViewModel>();
            SimpleIoc.Default.Register<ContactSuccessViewModel>();
            SimpleIoc.Default.Register<AppointmentPaymentRegulationViewModel>();
            SimpleIoc.Default.Register<AppointmentServiceSearchViewModel>();
            // AppointmentInsuranceSearchViewModel is registered unconditionally here, while
            // Register guards it. This relies on Cleanup having removed it.
            SimpleIoc.Default.Register<AppointmentInsuranceSearchViewModel>();
			// These six types are guarded. Registration succeeds either when they were removed by
			// Cleanup or when they are still present from an earlier registration.
			if (!SimpleIoc.Default.IsRegistered<AppointmentInsuranceInfoViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentInsuranceInfoViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppointmentDoctorInfiniteViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentDoctorInfiniteViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppointmentBranchSearchViewModel>())
			{
				SimpleIoc.Default.Register<AppointmentBranchSearchViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<AppSearchSelDoctorViewModel>())
			{
				SimpleIoc.Default.Register<AppSearchSelDoctorViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<ConfirmationViewModel>())
			{
				SimpleIoc.Default.Register<ConfirmationViewModel>();
			}
			if (!SimpleIoc.Default.IsRegistered<ConfirmationDetailsViewModel>())
			{
				SimpleIoc.Default.Register<ConfirmationDetailsViewModel>();
			}
		}

		/// <summary>
		/// <para>To reset all Appointment ViewModels</para>
		/// </summary>
		public static void ResetAppointment()
        {
            // Replaces the ten core booking view models so that the next appointment flow starts
            // from freshly built objects rather than cached ones. AppointmentBranchSearch,
            // AppointmentServiceSearch, AppointmentInsuranceInfo, AppointmentDoctorsInfinite,
            // AppSearchSelDoctor and AppointmentPaymentRegulation are not in this list, so their
            // instances persist across the reset. Each type here must already be registered before
            // the method runs.
            SimpleIoc.Default.Unregister<AppointmentInstitutionMapViewModel>();
            SimpleIoc.Default.Unregister<AppointmentDoctorSearchViewModel>();
            SimpleIoc.Default.Unregister<AppointmentDoctorSelectedViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSelectPaymentViewModel>();
            SimpleIoc.Default.Unregister<AppointmentCalendarViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSummaryViewModel>();
            SimpleIoc.Default.Unregister<AppointmentRegisterStatusViewModel>();
            SimpleIoc.Default.Unregister<AppointmentSelectViewModel>();
            SimpleIoc.Default.Unregister<MakeAppointmentViewModel>();
            SimpleIoc.Default.Unregister<AppointmentInsuranceSearchViewModel>();

            // Re-registration comes only after all ten removals. Because SimpleIoc builds an
            // instance lazily on the first read, nothing is constructed until a property such as
            // AppointmentSelect is accessed again. The order of these lines therefore does not
            // decide construction order.
            SimpleIoc.Default.Register<AppointmentSelectViewModel>();
            SimpleIoc.Default.Register<MakeAppointmentViewModel>();
            SimpleIoc.Default.Register<AppointmentInstitutionMapViewModel>();
            SimpleIoc.Default.Register<AppointmentDoctorSearchViewModel>();
            SimpleIoc.Default.Register<AppointmentDoctorSelectedViewModel>();
            SimpleIoc.Default.Register<AppointmentSelectPaymentViewModel>();
            SimpleIoc.Default.Register<AppointmentCalendarViewModel>();
            SimpleIoc.Default.Register<AppointmentSummaryViewModel>();
            SimpleIoc.Default.Register<AppointmentRegisterStatusViewModel>();
            SimpleIoc.Default.Register<AppointmentInsuranceSearchViewModel>();
        }

        /// <summary>
        /// <para>To reset all History Appointment ViewModels</para>
        /// </summary>
        public static void ResetHistoryAppointment()
        {
            // Clears the cached list, detail and rating view models for visit history, so the next
            // read of each property constructs a new instance.
            SimpleIoc.Default.Unregister<HistoryAppointmentListViewModel>();
            SimpleIoc.Default.Unregister<HistoryAppointmentDetailViewModel>();
            SimpleIoc.Default.Unregister<HistoryAppointmentRatingViewModel>();

            // Registering the three history types again right away keeps HistoryAppointmentList,
            // HistoryAppointmentDetail and HistoryAppointmentRating resolvable. Only their earlier
            // state is lost.
            SimpleIoc.Default.Register<HistoryAppointmentListViewModel>();
            SimpleIoc.Default.Register<HistoryAppointmentDetailViewModel>();
            SimpleIoc.Default.Register<HistoryAppointmentRatingViewModel>();
        }
	}
}
