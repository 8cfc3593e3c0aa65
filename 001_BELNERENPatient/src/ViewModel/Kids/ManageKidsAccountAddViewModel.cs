/*
 * Backs the page where a signed-in main account registers a child subaccount. The view binds the
 * PESEL entry, three consent switches and the RegistrationSubUser fields. Toggling a switch
 * recolours its label at once, and the register command validates everything, copies the parent's
 * address data onto User and sends it. Server errors are mapped by status code to alerts. User is
 * shared state: the Pesel setter writes into it as the user types, and the code clears it only
 * after a successful registration.
 */
using Xamarin.Common.Testing;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Kids
{
    /// <summary>
    /// BaseViewModel supplies the NavigationService and UserDialogs used here; the two services
    /// declared below are stored by the constructor.
    /// </summary>
    public class ManageKidsAccountAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Provides the signed-in PESEL passed to the parent-details lookup.
        /// </summary>
        private ISettingService SettingService;
        /// <summary>
        /// Fetches the parent's account details and sends the subaccount registration.
        /// </summary>
        private ILoginService LoginService;
        private RegistrationSubUser _user;
        /// <summary>
        /// Consent flags; each must be true for UserValidate to pass, and a false one turns its
        /// switch label red.
        /// </summary>
        private bool _registrationCorectness;
        private bool _dataProcessing;
        private bool _contractAccepted;
        /// <summary>
        /// Backing value of SwitchTextColor, which is set only by the constructor in this class.
        /// </summary>
        private string _colorBinded;
        private string _switchCorectnessTextColor;
        private string _switchProcessingTextColor;
        private string _switchMarketingTextColor;
        private string _switchContractTextColor;
        /// <summary>
        /// Hex colour strings bound by the switch labels: red marks an unaccepted switch, black the
        /// normal state.
        /// </summary>
        private readonly string errorTextColor = "#FF0000";
        private readonly string standardTextColor = "#000000";


        /// <summary>
        /// Message shown under the PESEL entry; empty when the number is valid and the child is
        /// under 18.
        /// </summary>
        string _wrongPeselNumberText;
        string _pesel;
        /// <summary>
        /// The setter validates on every change and mirrors the value into User.pesel, so the model
        /// holds what was typed even when it is invalid. Example: a valid PESEL giving age 18 sets
        /// the under-18 message, one giving age 10 clears the message, and a malformed number sets
        /// the invalid-number message without any age check.
        /// </summary>
        public string Pesel
        {
            get => _pesel; set
            {
                _pesel = value;
                if (ValidationHelper.ValidatePesel(value))
                {
                    if (ValidationHelper.ValidatePeselAge(value) >= 18)
                    {
                        WrongPeselNumberText = "Dziecko powinno mieć poniżej 18 lat.";
                    } else
                    {
                        WrongPeselNumberText = "";
                    }
                } else
                {
                    WrongPeselNumberText = "Błędny numer PESEL.";
                }
                User.pesel = Pesel;
                RaisePropertyChanged(nameof(Pesel));
            }
        }

        [ExcludeFromCoverage]
        public string WrongPeselNumberText
        {
            get => _wrongPeselNumberText;
            set
            {
                _wrongPeselNumberText = value;
                RaisePropertyChanged(nameof(WrongPeselNumberText));
            }
        }

        /// <summary>
        /// The model sent by RegisterButtonClickAsync; replacing it raises a change so bindings
        /// attach to the new instance.
        /// </summary>
        [ExcludeFromCoverage]
        public RegistrationSubUser User
        {
            get { return _user; }
            set
            {
                _user = value;
                RaisePropertyChanged(() => User);
            }
        }

        /// <summary>
        /// Bound to a consent switch. The setter raises no change notification, and in this class
        /// the value is only read by UserValidate.
        /// </summary>
        [ExcludeFromCoverage]
        public bool RegistrationCorectness
        {
            get { return _registrationCorectness; }
            set
            {
                _registrationCorectness = value;
            }
        }

        [ExcludeFromCoverage]
        public bool DataProcessing
        {
            get { return _dataProcessing; }
            set
            {
                _dataProcessing = value;
            }
        }

        [ExcludeFromCoverage]
        public bool ContractAccepted
        {
            get { return _contractAccepted; }
            set
            {
                _contractAccepted = value;
            }
        }

        /// <summary>
        /// Starts black from the constructor; no other code in this class changes it.
        /// </summary>
        [ExcludeFromCoverage]
        public string SwitchTextColor
        {
            get { return _colorBinded; }
            set
            {
                _colorBinded = value;
                RaisePropertyChanged(() => SwitchTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchCorectnessTextColor
        {
            get { return _switchCorectnessTextColor; }
            set
            {
                _switchCorectnessTextColor = value;
                RaisePropertyChanged(() => SwitchCorectnessTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchProcessingTextColor
        {
            get { return _switchProcessingTextColor; }
            set
            {
                _switchProcessingTextColor = value;
                RaisePropertyChanged(() => SwitchProcessingTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchMarketingTextColor
        {
            get { return _switchMarketingTextColor; }
            set
            {
                _switchMarketingTextColor = value;
                RaisePropertyChanged(() => SwitchMarketingTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchContractTextColor
        {
            get { return _switchContractTextColor; }
            set
            {
                _switchContractTextColor = value;
                RaisePropertyChanged(() => SwitchContractTextColor);
            }
        }

        public RelayCommand GoBackCommand { get; private set; }
        public RelayCommand RegisterButton { get; private set; }
        public RelayCommand RegisterContractButton { get; private set; }
        public RelayCommand<string> EntryUnfocused { get; private set; }
        /// <summary>
        /// Each handler receives the switch's new state and recolours only its own label. They do
        /// not set the consent flags, which arrive through the bound properties.
        /// </summary>
        public RelayCommand<bool> CorectnessSwitchedCommand { get; private set; }
        public RelayCommand<bool> ProcessingSwitchedCommand { get; private set; }
        public RelayCommand<bool> ContractSwitchedCommand { get; private set; }

        /// <summary>
        /// All labels start black so no switch looks invalid before the first register attempt.
        /// User starts as an empty model that the Pesel setter and bindings fill.
        /// </summary>
        public ManageKidsAccountAddViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs,
            ISettingService settingService,
            ILoginService loginService) : base(deviceService,
                                            navigationService,
                                            userDialogs)
        {
            GoBackCommand = new RelayCommand(GoBackClick);
            RegisterButton = new RelayCommand(RegisterButtonClickAsync);
            SwitchTextColor = standardTextColor;
            SwitchCorectnessTextColor = standardTextColor;
            SwitchProcessingTextColor = standardTextColor;
            SwitchContractTextColor = standardTextColor;
            User = new RegistrationSubUser();
            CorectnessSwitchedCommand = new RelayCommand<bool>(CorectnessSwitched);
            ProcessingSwitchedCommand = new RelayCommand<bool>(ProcessingSwitched);
            ContractSwitchedCommand = new RelayCommand<bool>(ContractSwitched);

            SettingService = settingService;
            LoginService = loginService;
        }

        /// <summary>
        /// Runs as an async void command handler. Nothing is sent unless UserValidate passes, and
        /// the parent lookup must succeed before the registration call is made.
        /// </summary>
        private async void RegisterButtonClickAsync()
        {
            if (UserValidate())
            {
                // Details are fetched for the signed-in PESEL, which is the parent because only a
                // main account can reach this page; without them nothing is sent.
                var parentResponse = await LoginService.GetAccountDetails(SettingService.Pesel);
                // A null Data means the lookup failed; the server message is shown and the
                // registration stops.
                if (parentResponse.Data == null)
                {
                    UserDialogs.Alert("Błąd: " + parentResponse.Message);
                    return;
                }
                // The child takes the parent's address, city and postcode. E-mail and phone are
                // sent as null, and subaccount marks the record as a child account.
                User.address = parentResponse.Data.address;
                User.city = parentResponse.Data.city;
                User.email = null;
                User.phone = null;
                User.postcode = parentResponse.Data.postcode;
                User.subaccount = true;
                var response = await LoginService.RegisterSubaccount(User);
                // On success the page is left first and the shared User model is cleared
                // afterwards.
                if (response.IsCorrect)
                {
                    UserDialogs.Alert("Prawidłowo zarejestrowano konto dziecka.");
                    NavigationService.GoBack();
                    User.Clear();
                    return;
                }

                // A 400 lists whichever of the three known field names appear in the server
                // message. Example: a message mentioning Telefon and Wiek gives the suffix
                // "Telefon, Wiek"; if none match, the list is empty and the alert ends right after
                // the colon.
                if (response.StatusNumber == 400)
                {
                    var incorrectFields = new List<string>();
                    if (response.Message.Contains("E-mail"))
                    {
                        incorrectFields.Add("E-mail");
                    }

                    if (response.Message.Contains("Telefon"))
                    {
                        incorrectFields.Add("Telefon");
                    }

                    if (response.Message.Contains("Wiek"))
                    {
                        incorrectFields.Add("Wiek");
                    }

                    var errors = String.Join(", ", incorrectFields.ToArray());
                    UserDialogs.Alert("Błąd parametru: " + errors);
                }
                else if (response.StatusNumber == 409)
                {
                    // A 409 means an account already exists for the entered PESEL.
                    UserDialogs.Alert("Istnieje już zarejestrowany użytkownik pod podanym numerem PESEL.");
                }
                else
                {
                    // Any other failure shows the raw server message.
                    UserDialogs.Alert("Błąd: " + response.Message);
                }
            }
        }

        void GoBackClick()
        {
            NavigationService.GoBack();
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so all unaccepted switches turn
        /// red in the same attempt. The age check repeats the Pesel setter's rule because the
        /// setter only sets a message and does not block submission.
        /// </summary>
        bool UserValidate()
        {
            bool isValid = true;
            if (!RegistrationCorectness)
            {
                isValid = false;
                SwitchCorectnessTextColor = errorTextColor;
            }
            if (!DataProcessing)
            {
                isValid = false;
                SwitchProcessingTextColor = errorTextColor;
            }
            if (!ContractAccepted)
            {
                isValid = false;
                SwitchContractTextColor = errorTextColor;
            }

            if (!User.ValidateProperties())
            {
                isValid = false;
            }

            var age = ValidationHelper.ValidatePeselAge(Pesel);
            // An age of 18 or more shows an alert and fails the validation.
            if (age >= 18)
            {
                isValid = false;
                UserDialogs.Alert("Dziecko powinno mieć poniżej 18 lat.");
            }

            return isValid;
        }

        /// <summary>
        /// Called when the correctness switch changes: on turns its label back to black, off turns
        /// it red.
        /// </summary>
        private void CorectnessSwitched(bool isToggled)
        {
            if(isToggled)
            {
                SwitchCorectnessTextColor = standardTextColor;
            } else
            {
                SwitchCorectnessTextColor = errorTextColor;
            }
        }

        /// <summary>
        /// Same pattern as CorectnessSwitched, for the data-processing switch label.
        /// </summary>
        private void ProcessingSwitched(bool isToggled)
        {
            if (isToggled)
            {
                SwitchProcessingTextColor = standardTextColor;
            }
            else
            {
                SwitchProcessingTextColor = errorTextColor;
            }
        }

        /// <summary>
        /// Same pattern as CorectnessSwitched, for the contract switch label.
        /// </summary>
        private void ContractSwitched(bool isToggled)
        {
            if (isToggled)
            {
                SwitchContractTextColor = standardTextColor;
            }
            else
            {
                SwitchContractTextColor = errorTextColor;
            }
        }

    }
}
