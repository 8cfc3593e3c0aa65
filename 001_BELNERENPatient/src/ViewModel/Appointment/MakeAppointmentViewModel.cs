/*
 * Drives the appointment form, where the user picks a service, then a branch offering it, then
 * searches doctors. Construction starts loading all services. Setting ServiceItemSelected runs
 * OnServiceSelectedAsync; when the service's IsCorrect holds, that method loads its branches,
 * prepends an any-branch entry and selects it. Branch and service picking happen on separate
 * pages. A command subscribes to a MessagingCenter message and navigates through Debouncer; the
 * handler then applies the pick and unsubscribes. SearchDoctorsBySpecByBrachClick checks both
 * choices and navigates to the doctor page with a MakeAppointmentCarryModel. The async void
 * methods catch and log their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Concurrency;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class MakeAppointmentViewModel : BaseViewModel
    {
        #region Field
        /// <summary>
        /// Backs BranchIsEnabled. It stays false until OnServiceSelectedAsync accepts a service.
        /// </summary>
        private bool _branchEnabled;
        private BranchAPI _branchItemSelected;
        private ObservableCollection<BranchAPI> _branchesCollection = new ObservableCollection<BranchAPI>();
         private ServiceDto _serviceItemSelected;
        private ObservableCollection<ServiceDto> _servicesCollection = new ObservableCollection<ServiceDto>();
        private string branchSelectedText;
        #endregion

        #region Services
        private IBranchService BranchService;
        private IDoctorService DoctorService;
        private IServiceDataApiService ServiceDataService;
        #endregion

        private RelayCommand branchCommand;
        [ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> BranchesCollection
        {
            get => _branchesCollection;
            set
            {
                _branchesCollection = value;
                RaisePropertyChanged(() => BranchesCollection);
                RaisePropertyChanged(nameof(BranchesCollection));
            }
        }
        [ExcludeFromCoverage]
        public bool BranchIsEnabled
        {
            get => _branchEnabled;
            set
            {
                _branchEnabled = value;
                RaisePropertyChanged(nameof(BranchIsEnabled));
            }
        }
        [ExcludeFromCoverage]
        public BranchAPI BranchItemSelected
        {
            get => _branchItemSelected;
            set
            {
                _branchItemSelected = value;
                
                RaisePropertyChanged(nameof(BranchItemSelected));

            }
        }
        [ExcludeFromCoverage]
        public string BranchSelectedText
        {
            get => branchSelectedText;
            set
            {
                branchSelectedText = value;
                RaisePropertyChanged(nameof(BranchSelectedText)); 
            }
        }
        [ExcludeFromCoverage]
        public ServiceDto ServiceItemSelected
        {
            get => _serviceItemSelected;
            set
            {
                _serviceItemSelected = value;
                // OnServiceSelectedAsync is async void, so this setter returns before the branches
                // arrive. Its synchronous part, including the IsCorrect check and enabling the
                // branch picker, runs before the change event below.
                OnServiceSelectedAsync();
                RaisePropertyChanged(nameof(ServiceItemSelected));
            }
        }
        [ExcludeFromCoverage]
        public ObservableCollection<ServiceDto> ServicesCollection
        {
            get => _servicesCollection;
            set
            {
                _servicesCollection = value;
                RaisePropertyChanged(() => ServicesCollection);
                RaisePropertyChanged(nameof(ServicesCollection));
            }
        }
        #region Commands
        public RelayCommand GoBackCommand { get; private set; }

        [ExcludeFromCoverage]
        public RelayCommand BranchCommand => branchCommand ?? (branchCommand = new RelayCommand(ExecuteBranchCommand));

        public RelayCommand SearchDoctorsBySpecByBrachCommand { get; private set; }

        private RelayCommand serviceCommand;
        [ExcludeFromCoverage]
        public RelayCommand ServiceCommand => serviceCommand ?? (serviceCommand = new RelayCommand(ExecuteServiceCommand));
        #endregion

        #region Constructors

        public MakeAppointmentViewModel(IDeviceService deviceService,
                                        INavigationService navigationService,
                                        Acr.UserDialogs.IUserDialogs userDialogs,
                                        IBranchService branchService,
                                        IDoctorService doctorService,
                                        IServiceDataApiService serviceDataService) : base(deviceService, navigationService, userDialogs)
        {
            BranchIsEnabled = false;
            ServicesCollection = new ObservableCollection<ServiceDto>();
            BranchesCollection = new ObservableCollection<BranchAPI>();
            // The services must be assigned before the ServiceItemSelected assignment below,
            // because that setter can call BranchService.
            BranchService = branchService;
            DoctorService = doctorService;
            ServiceDataService = serviceDataService;
            GoBackCommand = new RelayCommand(GoBackClick);
            SearchDoctorsBySpecByBrachCommand = new RelayCommand(SearchDoctorsBySpecByBrachClick);

            // The placeholder service goes through the setter and so reaches
            // OnServiceSelectedAsync. Branches load from there only if its IsCorrect holds.
            ServiceItemSelected = new ServiceDto() { name = "Wybierz usługę", id = -500 };
            BranchItemSelected = new BranchAPI { address = "", name = "", id = null };
            BranchSelectedText = "";

            // Fire-and-forget: the constructor returns before the services arrive, and
            // ServicesCollection fills in later.
            PrepareViewAsync();

        }
        #endregion
        /// <summary>
        /// Reloads services and drops both pending subscriptions, for example one left by a
        /// selection page the user closed without choosing.
        /// </summary>
        public void OnRefreashView()
        {
            PrepareViewAsync();

            Xamarin.Forms.MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
            Xamarin.Forms.MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
        }

        #region Methods

        private void ExecuteBranchCommand()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    // Does nothing while no branches are loaded, for example before a valid
                    // service is chosen.
                    if (BranchesCollection != null && BranchesCollection.Count > 0)
                    {
                        // The subscription is made before navigating, so the picker page's message
                        // finds the handler. OnBranchArrived removes it again.
                        MessagingCenter.Subscribe<BaseViewModel, BranchAPI>(this, "BranchSelected", OnBranchArrived);

                        // Navigation happens inside the Debouncer callback, with a 1000 value and
                        // a key per command, rather than inline.
                        Debouncer.Execute(1000, () =>
                        {
                            NavigationService.NavigateTo(AppPages.AppointmentBranchSearchPage, BranchesCollection);

                        }, "ExecuteBranchCommand");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }

        }

        private void ExecuteServiceCommand()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    // Unlike the branch command, this one has no empty-collection check, so it
                    // navigates even before the services have loaded.
                    MessagingCenter.Subscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected", OnServiceArrived);

                    Debouncer.Execute(1000, () =>
                    {
                        NavigationService.NavigateTo(AppPages.AppointmentServiceSearchPage, ServicesCollection);

                    }, "ExecuteServiceCommand");
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void GoBackClick()
        {
            NavigationService.GoBack();
        }

        private void OnBranchArrived(BaseViewModel sender, BranchAPI branch)
        {
            BranchItemSelected = branch;
            // The displayed text comes from the branch's FullAddress, not from its name.
            BranchSelectedText = branch.FullAddress;
            MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
        }
        private void OnServiceArrived(BaseViewModel sender, ServiceDto service)
        {
            // Assigning through the property re-runs OnServiceSelectedAsync, which reloads
            // branches and resets the branch to the any-branch entry.
            ServiceItemSelected = service;
            MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
        }

        //call from ServiceItemSelected
        private async void OnServiceSelectedAsync()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    if (ServiceItemSelected != null && ServiceItemSelected.IsCorrect)
                    {
                        BranchIsEnabled = true;
                        // Branches are requested by the service's optionId, not its id. A null
                        // Data makes the collection constructor throw, which is caught and logged
                        // below.
                        var branches = await BranchService.GetBranchesPerService(new int[] { ServiceItemSelected.optionId });
                        BranchesCollection = new ObservableCollection<BranchAPI>(branches.Data);
                        // The any-branch entry has a null id and is recognised later only by this
                        // name, at the name check in SearchDoctorsBySpecByBrachClick.
                        BranchAPI anyBranch = new BranchAPI { address = "Dowolny oddział", name = "Dowolny oddział", id = null };
                        BranchesCollection.Insert(0, anyBranch);
                        BranchItemSelected = anyBranch;
                        // Also raises a change for the dotted path, besides the one raised by the
                        // BranchItemSelected setter.
                        RaisePropertyChanged("BranchItemSelected.name");
                        BranchSelectedText = "Dowolny oddział";

                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private async void PrepareViewAsync()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    var services = await ServiceDataService.GetAllServices();
                    // If the service request throws or Data is null, the exception is logged and
                    // ServicesCollection keeps its previous contents.
                    ServicesCollection = new ObservableCollection<ServiceDto>(services.Data);
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private async void SearchDoctorsBySpecByBrachClick()
        {
            bool anyBranch = false;
            List<DoctorDto> doctors = new List<DoctorDto>();

            // Both choices must be non-null and pass their own IsCorrect; otherwise the alert
            // below is shown.
            if (BranchItemSelected != null && BranchItemSelected.IsCorrect && ServiceItemSelected != null && ServiceItemSelected.IsCorrect)
            {
                using (UserDialogs.Loading())
                {
                    // The any-branch choice is detected by comparing names with the text set in
                    // OnServiceSelectedAsync.
                    if (BranchItemSelected.name == "Dowolny oddział")
                    {
                        anyBranch = true;
                        // branchId is written onto the selected ServiceDto itself, which is passed
                        // on below as speciality.
                        ServiceItemSelected.branchId = null;
                    }
                    else
                    {
                        anyBranch = false;
                        ServiceItemSelected.branchId = (long)BranchItemSelected.id;
                    }
                }

                // DoctorsInBranchAndSpec is still the empty list created above. For the any-branch
                // case, branchId is null.
                var carryModel = new MakeAppointmentCarryModel()
                {
                    DoctorsInBranchAndSpec = doctors,
                    AppointmentRegistrationDto = new AppointmentRegistrationDto()
                    {
                        branchId = BranchItemSelected.id,
                        speciality = ServiceItemSelected,
                        Branch = BranchItemSelected
                    },
                    IsAnyBranch = anyBranch
                };
                NavigationService.NavigateTo(AppPages.AppointmentDoctorInfinitePage, carryModel);
            }
            else
            {
                UserDialogs.Alert("Wybierz usługę oraz placówkę.");
            }
        }
        #endregion
    }
}
