/*
 * Collects a prescription order. The user picks a branch, types drug names that become removable
 * tags, and ticks two agreements. AddPrescriptionCommand then validates the order, copies in the
 * account details and sends it. Validation runs in a fixed order (drugs, the medical-records
 * acknowledgement, regulations, branch) and stops with an alert at the first failure. Tapping a
 * tag removes it through the ItemSelected setter.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Prescription
{
    public class PrescriptionFormViewModel : BaseViewModel
    {
        private ObservableCollection<BranchAPI> _branches;
        private BranchAPI _branchItemSelected;
        private IBranchService BranchService;
        private string _drugEntry;
        private ObservableCollection<TagItem> _items;
        private TagItem _itemSelected;
        private ILoginService LoginService;
        private PrescriptionDto _prescription;
        private IPrescriptionService PrescriptionService;
        private ISettingService SettingService;
        private string _switchCorectnessTextColor;

        /// <summary>
        /// Branch loading starts here as a fire-and-forget call, so Branches is null until it
        /// finishes; Items is set before its first await.
        /// </summary>
        public PrescriptionFormViewModel(IDeviceService deviceService, INavigationService navigationService, Acr.UserDialogs.IUserDialogs userDialogs, IBranchService branchService, IPrescriptionService prescriptionService, ILoginService loginService, ISettingService settingService)
        : base(deviceService, navigationService, userDialogs)
        {
            SettingService = settingService;
            LoginService = loginService;
            PrescriptionService = prescriptionService;
            // Runs while Items is still null, so its Items?.Clear does nothing here. OnPrepareView
            // creates Items afterwards.
            StartNewOrder();
            // Starting text colour, as a hex RGB string.
            SwitchCorectnessTextColor = "#000000";
            BranchService = branchService;
            OnPrepareView();
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<BranchAPI> Branches
        {
            get => _branches;

            set
            {
                _branches = value;
                RaisePropertyChanged(nameof(Branches));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public BranchAPI BranchItemSelected
        {
            get => _branchItemSelected;

            set
            {
                _branchItemSelected = value;
                RaisePropertyChanged(nameof(BranchItemSelected));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string DrugEntry
        {
            get => _drugEntry;

            set
            {
                _drugEntry = value;
                RaisePropertyChanged(nameof(DrugEntry));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<TagItem> Items
        {
            get => _items;

            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public TagItem ItemSelected
        {
            get => _itemSelected;

            set
            {
                _itemSelected = value;
                if (value != null)
                {
                    // Cleared before the removal, so the nested set raises null and the outer
                    // raise reports null again. No tag stays selected, and the same tag can be
                    // tapped later.
                    ItemSelected = null;
                    ExecuteRemoveTagCommand(value);
                }

                RaisePropertyChanged(nameof(ItemSelected));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public PrescriptionDto Prescription
        {
            get => _prescription;

            set
            {
                _prescription = value;
                RaisePropertyChanged(nameof(Prescription));
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string SwitchCorectnessTextColor
        {
            get => _switchCorectnessTextColor;

            set
            {
                _switchCorectnessTextColor = value;
                RaisePropertyChanged(nameof(SwitchCorectnessTextColor));
            }
        }

        #region AddPrescriptionCommand

        private GalaSoft.MvvmLight.Command.RelayCommand _addPrescriptionCommand;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public GalaSoft.MvvmLight.Command.RelayCommand AddPrescriptionCommand => _addPrescriptionCommand
            ?? (_addPrescriptionCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteAddPrescriptionCommandAsync));

        private async void ExecuteAddPrescriptionCommandAsync()
        {
            if (Items.Count == 0)
            {
                UserDialogs.Alert("Dodaj leki.");
            }
            else
            {
                // Reads the backing field, while the branch check and later steps use the
                // Prescription property. Both refer to the same object.
                if (!_prescription.lastTimeIWasAtDoctorOfficeAgreed)
                {
                    UserDialogs.Alert("Nie można wykonać zlecenia bez przyjęcia do wiadomości, że recepta może zostać wypisana tylko na lek znajdujące się w dokumentacji medycznej.");
                }
                else
                {
                    if (!_prescription.regulations)
                    {
                        UserDialogs.Alert("Nie można wykonać zlecenia bez zaakceptowania regulaminu.");
                    }
                    else
                    {
                        if (Prescription.branch != null)
                        {
                            // Status and order date are written before the account lookup. If that
                            // lookup returns early, they stay on Prescription, and the next submit
                            // overwrites them.
                            Prescription.status = PrescriptionStatus.NEW;
                            // Built from one DateTime.Now read. Example: "2024-05-06T14:03:09".
                            Prescription.orderDate = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss");

                            // Account details are fetched by the stored Pesel on every submit.
                            // When Data is null, the service message is shown and nothing is sent.
                            var userResponse = await LoginService.GetAccountDetails(SettingService.Pesel);
                            if (userResponse.Data == null)
                            {
                                UserDialogs.Alert(userResponse.Message);
                                return;
                            }

                            // A new UserDto built from six account fields replaces any user set by
                            // an earlier attempt.
                            Prescription.user = new UserDto()
                            {
                                address = userResponse.Data.address,
                                email = userResponse.Data.email,
                                firstName = userResponse.Data.firstName,
                                lastName = userResponse.Data.lastName,
                                pesel = userResponse.Data.pesel,
                                phone = userResponse.Data.phone
                            };

                            List<string> drugs = new List<string>();
                            if (Items != null)
                            {
                                // Drug names follow tag order, and duplicates are kept. Example:
                                // tags A, B, A give ["A", "B", "A"].
                                foreach (TagItem item in Items)
                                    drugs.Add(item.Name);
                            }

                            Prescription.drugs = drugs.ToArray();

                            var response = await PrescriptionService.OrderPrescription(Prescription);
                            // On success a toast is shown and the page closes. On failure the
                            // message is shown and the filled form stays, so the user can send it
                            // again.
                            if (response.IsCorrect)
                            {
                                UserDialogs.Toast("Recepta została wysłana. Oczekuj na odpowiedź placówki");
                                NavigationService.GoBack();
                            }
                            else
                                UserDialogs.Alert(response.Message);
                        }
                        else
                            UserDialogs.Alert("Proszę wybrać placówkę");
                    }
                }
            }
        }

        #endregion AddPrescriptionCommand

        #region GoBackCommand

        private GalaSoft.MvvmLight.Command.RelayCommand _goBackCommand;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public GalaSoft.MvvmLight.Command.RelayCommand GoBackCommand => _goBackCommand
            ?? (_goBackCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteGoBackCommand));

        private void ExecuteGoBackCommand() { NavigationService.GoBack(); }

        #endregion GoBackCommand

        #region NewDrugCommand

        private GalaSoft.MvvmLight.Command.RelayCommand _newDrugCommand;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public GalaSoft.MvvmLight.Command.RelayCommand NewDrugCommand => _newDrugCommand
            ?? (_newDrugCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteNewDrugCommand));

        private void ExecuteNewDrugCommand()
        {
            // Null or empty text is ignored, but whitespace-only text is added. DrugEntry is not
            // cleared afterwards, so pressing twice adds the same name twice.
            if (!string.IsNullOrEmpty(DrugEntry))
            {
                Items.Add(new TagItem()
                {
                    Name = DrugEntry
                });
                RaisePropertyChanged(nameof(Items));
            }
        }

        #endregion NewDrugCommand

        public System.Windows.Input.ICommand ClickCommand
        {
            get
            {
                // Each read of ClickCommand builds a new Command. A null or malformed url string
                // makes the Uri constructor throw.
                return new Command<string>((url) =>
                {
                    Device.OpenUri(new Uri(url));
                });
            }
        }

        /// <summary>
        /// Removes the first tag equal to the given one by Equals.
        /// </summary>
        private void ExecuteRemoveTagCommand(TagItem item) { Items.Remove(item); }

        /// <summary>
        /// Starts a new, empty order. The form page calls it when it is built, as each page opens
        /// with no drugs and its switches off; the branch list stays loaded.
        /// </summary>
        public void StartNewOrder()
        {
            // A fresh DTO replaces the old one rather than having its fields reset. Items is
            // cleared in place, so the view keeps the same bound collection.
            Prescription = new PrescriptionDto { title = "Zamówienie recepty" };
            Items?.Clear();
        }

        /// <summary>
        /// Offline, or when the request fails, the branch list is empty and cannot be refreshed
        /// from this form.
        /// </summary>
        private async void OnPrepareView()
        {
            // Only the constructor calls this. It replaces Items with a new collection before the
            // connectivity check.
            Items = new ObservableCollection<TagItem>();
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var response = await BranchService.GetAllBranches();
                // Null Data gives an empty list. The response itself is dereferenced without a
                // check.
                Branches = new ObservableCollection<BranchAPI>(response.Data ?? new List<BranchAPI>());
            }
            else
                Branches = new ObservableCollection<BranchAPI>();
        }
    }
}
