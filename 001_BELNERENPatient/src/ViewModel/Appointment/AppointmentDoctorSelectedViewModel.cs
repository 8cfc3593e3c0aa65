/*
 * Runs the appointment screen for one doctor. Once a doctor id arrives, it loads the doctor's
 * profile and the services that doctor offers. Choosing a service then loads only the branches
 * where that doctor works for that service. Service and branch choices come back from search pages
 * as MessagingCenter messages. Each subscription is made just before navigating and is removed
 * once a reply arrives or the view refreshes. An unset choice is held as a placeholder object with
 * id -500 instead of null, and the register command's non-negative id check depends on this. A
 * valid choice is packed into an AppointmentRegistrationDto and handed to the payment page.
 */
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Appointment
{
    public class AppointmentDoctorSelectedViewModel : BaseViewModel
    {
        private readonly IBranchService branchService;
        private readonly IDoctorService doctorService;
        private readonly IServiceDataApiService serviceDatService;
        private ObservableCollection<BranchAPI> branches;
        private BranchAPI branchItemSelected;
        private RelayCommand branchCommand;
        private DoctorDto doctor;
        private RelayCommand goBackCommand;
        private RelayCommand registerAppointmentCommand;
        private ServiceDto serviceItemSelected;
        private RelayCommand serviceCommand;
        private ObservableCollection<ServiceDto> services;

        public AppointmentDoctorSelectedViewModel(IDeviceService deviceService,
                                                  INavigationService navigationService,
                                                  IUserDialogs userDialogs,
                                                  IBranchService branchService,
                                                  IDoctorService doctorService,
                                                  IServiceDataApiService serviceDatService)
            : base(deviceService, navigationService, userDialogs)
        {
            this.branchService = branchService;
            this.doctorService = doctorService;
            this.serviceDatService = serviceDatService;
            // Because this goes through the setter, it also starts a branch lookup using the
            // placeholder's optionId and resets the branch choice to its own placeholder.
            ServiceItemSelected = new ServiceDto { id = -500, name = "Usługa" };
        }

        [ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> Branches { get => branches; set { branches = value; RaisePropertyChanged(nameof(Branches)); } }

        [ExcludeFromCoverage]
        public BranchAPI BranchItemSelected
        {
            get => branchItemSelected;
            set
            {
                branchItemSelected = value;
                // A null choice becomes the branch placeholder (id -500), so assigning null here
                // leaves the property non-null.
                if (value == null) branchItemSelected = new BranchAPI { id = -500, address = "Oddziały" };
                RaisePropertyChanged(nameof(BranchItemSelected));
            }
        }

        [ExcludeFromCoverage]
        public DoctorDto Doctor { get => doctor; set { doctor = value; RaisePropertyChanged(nameof(Doctor)); } }

        [ExcludeFromCoverage]
        public ServiceDto ServiceItemSelected
        {
            get => serviceItemSelected;
            set
            {
                // Any non-null service, the placeholder included, starts a branch lookup.
                // OnServiceSelected runs synchronously up to its first await and then returns
                // here, before its results come in.
                serviceItemSelected = value;
                if (value != null)
                {
                    OnServiceSelected();
                }
                else
                {
                    serviceItemSelected = new ServiceDto { id = -500, name = "Usługa" };
                }

                // Choosing any service clears the branch choice, because the branches offered
                // depend on the service.
                BranchItemSelected = new BranchAPI { id = -500, address = "Oddziały" };
                RaisePropertyChanged(nameof(ServiceItemSelected));
            }
        }

        [ExcludeFromCoverage]
        public ObservableCollection<ServiceDto> Services { get => services; set { services = value; RaisePropertyChanged(nameof(Services)); } }

        [ExcludeFromCoverage]
        public RelayCommand BranchCommand => branchCommand ?? (branchCommand = new RelayCommand(ExecuteBranchCommandAsync, false));

        [ExcludeFromCoverage]
        public RelayCommand GoBackCommand => goBackCommand ?? (goBackCommand = new RelayCommand(ExecuteGoBackCommand, false));

        [ExcludeFromCoverage]
        public RelayCommand RegisterAppointmentCommand =>
            registerAppointmentCommand ?? (registerAppointmentCommand = new RelayCommand(ExecuteRegisterAppointmentCommand, false));

        [ExcludeFromCoverage]
        public RelayCommand ServiceCommand => serviceCommand ?? (serviceCommand = new RelayCommand(ExecuteServiceCommand, false));

        /// <summary>
        /// The method is async void, so callers cannot await it, and any failure in loading is only
        /// logged.
        /// </summary>
        public async void OnParameterArrivedAsync(long doctorId)
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    // Both resets go through the setters and leave placeholders. The null service
                    // does not start a branch lookup, because only non-null values reach
                    // OnServiceSelected.
                    BranchItemSelected = null;
                    ServiceItemSelected = null;
                    var doctorResponse = await doctorService.GetDoctorProfile(doctorId);
                    Doctor = doctorResponse.Data;
                    // A doctor with no IcId is queried as 0, and the value is narrowed to int for
                    // the call.
                    var response = await serviceDatService.GetServiceByDoctor((int)Doctor.IcId.GetValueOrDefault());
                    Services = new ObservableCollection<ServiceDto>(response.Data);
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        public void OnRefreashView()
        {
            // Drops any subscription still waiting from a search page that was left without a
            // choice, so a late message cannot change this screen's selection.
            MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
            MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
        }

        private async void ExecuteBranchCommandAsync()
        {
            try
            {
                if (Branches != null && Branches.Count > 0)
                {
                    // The subscription is made before navigating so the search page's reply is
                    // caught. OnBranchArrived removes it after one message, so each search needs
                    // this fresh subscribe.
                    MessagingCenter.Subscribe<BaseViewModel, BranchAPI>(this, "BranchSelected", OnBranchArrived);
                    NavigationService.NavigateTo(AppPages.AppointmentBranchSearchPage, Branches);
                }
                else
                {
                    UserDialogs.Alert("Brak dostępnych placówek");
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        private void ExecuteGoBackCommand()
        {
            NavigationService.GoBack();
        }

        private void ExecuteRegisterAppointmentCommand()
        {
            if (Doctor != null && BranchItemSelected != null && ServiceItemSelected != null)
            {
                // The placeholders carry id -500, so this test rejects a branch or service that is
                // still unset even though neither property is null.
                if (BranchItemSelected.id >= 0 && ServiceItemSelected.id >= 0)
                {
                    using (UserDialogs.Loading())
                    {
                        var appointmentRegistrationDto = new AppointmentRegistrationDto { branchId = (long)BranchItemSelected.id, speciality = ServiceItemSelected, doctorId = Doctor.ToDoctorAPI().id, Doctor = Doctor.ToDoctorAPI(), Branch = BranchItemSelected };
                        // speciality is the selected ServiceDto object itself, so this also writes
                        // the branch id onto the service held in ServiceItemSelected.
                        appointmentRegistrationDto.speciality.branchId = BranchItemSelected.id;
                        NavigationService.NavigateTo(AppPages.AppointmentSelectPaymentPage, appointmentRegistrationDto);
                    }
                }
                else
                {
                    UserDialogs.Alert("Proszę wybrać placówkę i usługę");
                }
            }
            else
            {
                UserDialogs.Alert("Proszę wybrać placówkę i usługę");
            }
        }

        private void ExecuteServiceCommand()
        {
            if (Services != null && Services.Count > 0)
            {
                // Works like the branch command: subscribe first, navigate with the service list,
                // and let OnServiceArrived end the subscription after one reply.
                MessagingCenter.Subscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected", OnServiceArrived);
                NavigationService.NavigateTo(AppPages.AppointmentServiceSearchPage, Services ?? new ObservableCollection<ServiceDto>());
            }
            else
            {
                UserDialogs.Alert("Brak dostępnych  usług");
            }
        }

        private void OnBranchArrived(BaseViewModel sender, BranchAPI branch)
        {
            BranchItemSelected = branch;
            // Removing the subscription here makes it one-shot, so only the reply to the current
            // search updates the choice.
            MessagingCenter.Unsubscribe<BaseViewModel, BranchAPI>(this, "BranchSelected");
        }

        private void OnServiceArrived(BaseViewModel sender, ServiceDto service)
        {
            // Going through the setter also starts the branch lookup for the new service and
            // clears the branch choice.
            ServiceItemSelected = service;
            MessagingCenter.Unsubscribe<BaseViewModel, ServiceDto>(this, "ServiceSelected");
        }

        /// <summary>
        /// Called from the ServiceItemSelected setter without being awaited. Branches therefore
        /// fills in over time as each per-facility lookup returns.
        /// </summary>
        private async void OnServiceSelected()
        {
            try
            {
                using (UserDialogs.Loading())
                {
                    if (ServiceItemSelected != null)
                    {
                        // Branches are requested by the service's optionId, not its id.
                        var response = await branchService.GetBranchesPerService(new int[] { ServiceItemSelected.optionId });
                        // Each lookup fills its own list, so a lookup still running for an earlier
                        // service adds nothing to the branches shown for the new one.
                        var branches = Branches = new ObservableCollection<BranchAPI>();
                        foreach (var branch in response.Data)
                        {
                            if (ServiceItemSelected != null && branch != null)
                            {
                                // A branch without a facilityId is skipped, because the doctor
                                // lookup is keyed by facility.
                                if (branch.facilityId != null)
                                {
                                    var employeeRequest = new EmployeeRequest { serviceOptionId = ServiceItemSelected.optionId, facilityId = (int)branch.facilityId };
                                    // Fetches up to 10000 doctors from page 0 who offer this
                                    // service option at the branch's facility. For example, the
                                    // branch for facility 7 is kept only if that list contains
                                    // Doctor.Id.
                                    var doctorsForBranch = await doctorService.GetDoctorsByBranchBySpeciality(employeeRequest, 0, 10000);
                                    foreach (var doctorForBranch in doctorsForBranch.Data)
                                    {
                                        // The branch is added once for each matching entry, so a
                                        // doctor listed twice at a facility puts that branch in
                                        // the list twice.
                                        if (doctorForBranch.Id == Doctor.Id)
                                        {
                                            branches.Add(branch);
                                        }
                                    }
                                }
                            }
                        }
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
