/*
 * Drives the registration form. It holds the user being registered, checks the Pesel and the
 * repeated password as they are set, colours the consent switch labels and sends the registration
 * request. The Pesel and PasswordRepeated setters copy their values into User and set error texts
 * immediately, so User must exist before they run. RegisterButtonClickAsync runs UserValidate,
 * then the password mismatch check, then calls the login service and maps the status to an alert.
 * RegisterContractClick opens a consent document, or marks the contract accepted and pushes the
 * contract page.
 */
using System.Linq.Expressions;
using Acr.UserDialogs;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Register
{
    public class RegisterMainViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Read by UserValidate; it starts false and is set to true in RegisterContractClick for
        /// the argument "4".
        /// </summary>
        private bool _contractAccepted;
        private bool _contractSwitch;
        private bool _dataProcessing;
        private ILoginService LoginService;
        private bool _registrationCorectness;
        private string _repeatedPassword;
        private RegistrationUser _user;
        private string _passwordRepeated;
        private string _pesel;
        private string _wrongPasswordRepeated;
        private string _wrongPeselNumberText;
        private string _colorBinded;
        private string _switchContractTextColor;
        private string _switchCorectnessTextColor;
        private string _switchMarketingTextColor;
        private string _switchProcessingTextColor;
        /// <summary>
        /// Label colours as hex strings, red for a missing consent and black otherwise; the switch
        /// handlers and UserValidate pick between these two.
        /// </summary>
        private readonly string errorTextColor = "#FF0000";
        private readonly string standardTextColor = "#000000";

        #endregion

        #region Public

        /// <summary>
        /// Every label colour starts black and WrongPeselNumberText starts empty, but
        /// WrongPasswordRepeated stays null until PasswordRepeated is first set.
        /// </summary>
        public RegisterMainViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs, ILoginService loginService)
            : base(deviceService, navigationService, userDialogs)
        {
            RegisterButton = new RelayCommand(RegisterButtonClickAsync);
            GoBackCommand = new RelayCommand(GoBackClick);
            RegisterContractButton = new RelayCommand<string>(RegisterContractClick);
            SwitchTextColor = standardTextColor;
            SwitchCorectnessTextColor = standardTextColor;
            SwitchProcessingTextColor = standardTextColor;
            SwitchContractTextColor = standardTextColor;
            // Created before any binding can set Pesel or PasswordRepeated, whose setters write
            // into User and would throw on null.
            User = new RegistrationUser();
            WrongPeselNumberText = "";
            CorectnessSwitchedCommand = new RelayCommand<bool>(CorectnessSwitched);
            ProcessingSwitchedCommand = new RelayCommand<bool>(ProcessingSwitched);
            ContractSwitchedCommand = new RelayCommand<bool>(ContractSwitched);
            LoginService = loginService;
        }

        [ExcludeFromCoverage]
        public bool ContractAccepted
        {
            get
            {
                return _contractAccepted;
            }
            set
            {
                _contractAccepted = value;
                RaisePropertyChanged("ContractAccepted");
            }
        }

        [ExcludeFromCoverage]
        public bool ContractSwitch
        {
            get
            {
                return _contractSwitch;
            }
            set
            {
                _contractSwitch = value;
            }
        }

        /// <summary>
        /// Plain flag with no change notification; UserValidate reads it and colours the processing
        /// label red when it is false.
        /// </summary>
        [ExcludeFromCoverage]
        public bool DataProcessing
        {
            get
            {
                return _dataProcessing;
            }
            set
            {
                _dataProcessing = value;
            }
        }

        [ExcludeFromCoverage]
        public string PasswordRepeated
        {
            get
            {
                return _passwordRepeated;
            }
            set
            {
                _passwordRepeated = value;
                // The text is computed against User.password as it stands when this property is
                // set; a later password change does not recompute it until this property is set
                // again. Example: password "abc" with repeat "abd" gives the mismatch text, and
                // repeat "abc" gives an empty string.
                WrongPasswordRepeated = PasswordRepeated != User.password ? "Hasła są różne." : "";
                User.passwordRepeated = PasswordRepeated;
                RaisePropertyChanged("PasswordRepeated");
            }
        }

        [ExcludeFromCoverage]
        public string Pesel
        {
            get
            {
                return _pesel;
            }
            set
            {
                _pesel = value;
                // Runs ValidationHelper.ValidatePesel on every set; a failing value is still
                // copied into User.pesel, and only the error text marks it as wrong.
                WrongPeselNumberText = ValidationHelper.ValidatePesel(value) ? "" : "Błędny numer PESEL.";
                User.pesel = Pesel;
                RaisePropertyChanged("Pesel");
            }
        }

        /// <summary>
        /// Plain flag with no change notification; UserValidate reads it and colours the
        /// correctness label red when it is false.
        /// </summary>
        [ExcludeFromCoverage]
        public bool RegistrationCorectness
        {
            get
            {
                return _registrationCorectness;
            }
            set
            {
                _registrationCorectness = value;
            }
        }

        [ExcludeFromCoverage]
        public string RepeatedPassword
        {
            get
            {
                return _repeatedPassword;
            }
            set
            {
                _repeatedPassword = value;
            }
        }

        [ExcludeFromCoverage]
        public RegistrationUser User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                RaisePropertyChanged(() => User);
            }
        }

        [ExcludeFromCoverage]
        public string WrongPasswordRepeated
        {
            get
            {
                return _wrongPasswordRepeated;
            }
            set
            {
                _wrongPasswordRepeated = value;
                RaisePropertyChanged("WrongPasswordRepeated");
            }
        }

        [ExcludeFromCoverage]
        public string WrongPeselNumberText
        {
            get
            {
                return _wrongPeselNumberText;
            }
            set
            {
                _wrongPeselNumberText = value;
                RaisePropertyChanged("WrongPeselNumberText");
            }
        }

        [ExcludeFromCoverage]
        public string SwitchContractTextColor
        {
            get
            {
                return _switchContractTextColor;
            }
            set
            {
                _switchContractTextColor = value;
                RaisePropertyChanged(() => SwitchContractTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchCorectnessTextColor
        {
            get
            {
                return _switchCorectnessTextColor;
            }
            set
            {
                _switchCorectnessTextColor = value;
                RaisePropertyChanged(() => SwitchCorectnessTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchMarketingTextColor
        {
            get
            {
                return _switchMarketingTextColor;
            }
            set
            {
                _switchMarketingTextColor = value;
                RaisePropertyChanged(() => SwitchMarketingTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchProcessingTextColor
        {
            get
            {
                return _switchProcessingTextColor;
            }
            set
            {
                _switchProcessingTextColor = value;
                RaisePropertyChanged(() => SwitchProcessingTextColor);
            }
        }

        [ExcludeFromCoverage]
        public string SwitchTextColor
        {
            get
            {
                return _colorBinded;
            }
            set
            {
                _colorBinded = value;
                RaisePropertyChanged(() => SwitchTextColor);
            }
        }

        /// <summary>
        /// The three switch commands take the new toggle state and only recolour their label; they
        /// do not write ContractAccepted, DataProcessing or RegistrationCorectness.
        /// </summary>
        public RelayCommand<bool> ContractSwitchedCommand { get; private set; }

        public RelayCommand<bool> CorectnessSwitchedCommand { get; private set; }

        public RelayCommand<string> EntryUnfocused { get; private set; }

        public RelayCommand GoBackCommand { get; private set; }

        public RelayCommand<bool> ProcessingSwitchedCommand { get; private set; }

        public RelayCommand RegisterButton { get; private set; }

        public RelayCommand<string> RegisterContractButton { get; private set; }

        #endregion

        #region Private

        /// <summary>
        /// Switching on removes the red colour that UserValidate may have set, and switching off
        /// turns the label red at once, before any register click.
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

        private void CorectnessSwitched(bool isToggled)
        {
            if (isToggled)
            {
                SwitchCorectnessTextColor = standardTextColor;
            }
            else
            {
                SwitchCorectnessTextColor = errorTextColor;
            }
        }

        /// <summary>
        /// Closes the registration modal and leaves User as it is.
        /// </summary>
        private void GoBackClick()
        {
            NavigationService.PopModal();
        }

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
        /// async void command handler: the click returns at the await, and the alert for the result
        /// appears when the service answers.
        /// </summary>
        private async void RegisterButtonClickAsync()
        {
            // If UserValidate fails, the click ends with only the red labels and no alert; the
            // password check is reached only when every consent and User pass.
            if (UserValidate())
            {
                // The comparison is with the empty string, so a null text, which
                // WrongPasswordRepeated holds until PasswordRepeated is first set, also blocks
                // registration with this alert.
                if (WrongPasswordRepeated != "")
                {
                    UserDialogs.Alert("Uzupełnij poprawnie hasła.");
                }
                else
                {
                    Response<bool> response = await LoginService.Register(User);
                    // On success the modal is popped first, and User.Clear then runs on the same
                    // User instance that the Pesel and PasswordRepeated setters write into.
                    if (response.IsCorrect)
                    {
                        UserDialogs.Alert("Prawidłowo zarejestrowano. Możesz teraz się zalogować.");
                        NavigationService.PopModal();
                        User.Clear();
                    }
                    else if (response.StatusNumber == 400)
                    {
                        // Status 400 appends the server message; 409 uses a fixed text for an
                        // existing account; any other failure shows the server message, or an
                        // empty alert when that message is null.
                        UserDialogs.Alert("Błąd parametru: " + response.Message);
                    }
                    else if (response.StatusNumber == 409)
                    {
                        UserDialogs.Alert("Istnieje już zarejestrowany użytkownik pod podanymi danymi.");
                    }
                    else
                    {
                        UserDialogs.Alert(response.Message ?? "");
                    }
                }
            }
        }

        /// <summary>
        /// The agreement value is the command parameter from the view. "2" and "3" open the same
        /// document through Device.OpenUri. "4" marks the contract accepted and pushes the contract
        /// page. Any other value does nothing.
        /// </summary>
        private void RegisterContractClick(string agreement)
        {
            switch (agreement)
            {
                case "2":
                {
                    Device.OpenUri(new System.Uri("https://clinic-docs.example/assets/docs/information_obligation_pl.pdf"));
                    break;
                }
                case "3":
                {
                    Device.OpenUri(new System.Uri("https://clinic-docs.example/assets/docs/information_obligation_pl.pdf"));
                    break;
                }
                case "4":
                {
                    // Set before navigating, so UserValidate counts the contract as accepted as
                    // soon as its page is opened.
                    ContractAccepted = true;
                    NavigationService.PushAsyncOnCurrent(AppPages.RegisterContractPage);
                    break;
                }
            }
        }

        /// <summary>
        /// Checks every condition without stopping at the first failure, so one click turns all
        /// failing consent labels red together. User.ValidateProperties affects only the result and
        /// changes no label colour. A passing check does not reset colours to black; only the
        /// constructor and the switch handlers do that.
        /// </summary>
        private bool UserValidate()
        {
            bool toReturn = true;

            if (!RegistrationCorectness)
            {
                toReturn = false;
                SwitchCorectnessTextColor = errorTextColor;
            }
            if (!DataProcessing)
            {
                toReturn = false;
                SwitchProcessingTextColor = errorTextColor;
            }
            if (!ContractAccepted)
            {
                toReturn = false;
                SwitchContractTextColor = errorTextColor;
            }
            if (!User.ValidateProperties())
            {
                toReturn = false;
            }

            return toReturn;
        }

        #endregion
    }
}
