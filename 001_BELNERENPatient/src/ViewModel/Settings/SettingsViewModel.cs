/*
 * Backs the account settings screen: it loads the signed-in patient's account details and payer
 * contracts by the stored Pesel, exposes them as bindable properties, and turns view commands into
 * calls on the settings and login services. Every server call is keyed by SettingService.Pesel.
 * Successful phone or e-mail changes reload User from LoginService.GetAccountDetails, so the bound
 * fields and the phone flag follow the server. Phone and SMS e-mail confirmation run in two steps:
 * a request call, then a prompt whose callback sends the typed code. Password changes are checked
 * against SettingService.Token and replace it on success, and results are reported through Polish
 * alerts chosen by status number.
 */
using System;
using System.Collections.Generic;
using BELNEREN.Patient.Helpers;
using Position = Plugin.Geolocator.Abstractions.Position;
using BELNEREN.Patient.Models;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using System.Linq;
using Xamarin.Forms;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.ViewModel.Settings
{
    /// <summary>
    /// Its state is centred on the User response object, which both profile-save commands copy
    /// field by field into a UserDto, and on the payer list, whose count drives ShowPayers and
    /// ShowPayersInfo.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        ILoginService LoginService;
        ISettingsDataService SettingDataService;
        ISettingService SettingService;

        /// <summary>
        /// Commands are created before loading starts, so they exist when the view binds. User is
        /// set to an empty response first, so bindings and the save commands have an object before
        /// the account details arrive. PrepareViewAsync is async void, so the constructor returns
        /// before loading finishes.
        /// </summary>
        public SettingsViewModel(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs, ISettingService settingService, 
            ILoginService loginService, ISettingsDataService settingDataService) : base(deviceService, navigationService, userDialogs)
        {
            SettingDataService = settingDataService;
            LoginService = loginService;
            SettingService = settingService;

            GoBackCommand = new RelayCommand(GoBackClick);
            ChangePhoneCommand = new RelayCommand(ChangePhoneClick);
            ChangePasswordCommand = new RelayCommand(ChangePasswordClick);
            ConfirmPhoneCommand = new RelayCommand(ConfirmPhoneClick);
            ConfirmEmailCommand = new RelayCommand<object>(ConfirmEmailWithEmailClick);
            SaveUserProfileCommand = new RelayCommand(SaveUserProfileClick);
            SaveUserProfileCommandForTelconsultacy = new RelayCommand(SaveUserProfileForTeleconsultacyClick);
            ChangePhoneSendSmsTextColor = Color.FromHex("d8d8d8");
            User = new UserResponse();
            PrepareViewAsync();
        }

        /// <summary>
        /// Reloads account details, payers and version. The call is not awaited, so this returns
        /// while loading is still running.
        /// </summary>
        public void OnRefreashState()
        {
            PrepareViewAsync();
        }

        /// <summary>
        /// Loads in a fixed order: account details under a loading dialog, then payers, then the
        /// installed app version. Because it is async void, an exception from a service call is not
        /// observed by the caller.
        /// </summary>
        async void PrepareViewAsync()
        {
            using (UserDialogs.Loading())
            {
                // The loading dialog is disposed when the using block ends, so it covers only the
                // account request and not the payer request.
                User = (await LoginService.GetAccountDetails(SettingService.Pesel)).Data;
            }

            var payersResult = await SettingDataService.GetPayers(SettingService.Pesel);
            // PayerContracts is replaced only when the call returned data. Otherwise the previous
            // collection stays (null on the first load), and ShowPayers keeps its value.
            if (payersResult != null && payersResult.Data != null)
            {
                PayerContracts = new ObservableCollection<PayerContractDto>(payersResult.Data);
            }

            // Comes from the LatestVersion plugin's view of the build installed on the device, not
            // from the server.
            AppVersion = Plugin.LatestVersion.CrossLatestVersion.Current.InstalledVersionNumber;
        }

        #region Properties
        String _appVersion;
        public String AppVersion
        {
            get
            {
                return _appVersion;
            }
            set
            {
                _appVersion = value;
                RaisePropertyChanged("AppVersion");
            }
        }

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public Color ChangePhoneSendSmsTextColor
        {
            get { return _changePhoneSendSmsTextColor; }
            set { _changePhoneSendSmsTextColor = value; RaisePropertyChanged("ChangePhoneSendSmsTextColor"); }
        }
        Color _changePhoneSendSmsTextColor;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string CurrentPassword
        {
            get { return _currentPassword; }
            set { _currentPassword = value; RaisePropertyChanged("CurrentPassword"); }
        }
        string _currentPassword;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string NewEmail
        {
            get { return _newEmail; }
            set { _newEmail = value; RaisePropertyChanged("NewEmail"); }
        }
        string _newEmail;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string NewPassword
        {
            get { return _newPassword; }
            set { _newPassword = value; RaisePropertyChanged("NewPassword"); }
        }
        string _newPassword;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public ObservableCollection<PayerContractDto> PayerContracts
        {
            get { return _payerContracts; }
            set {
                _payerContracts = value;

                // Assigning a collection recomputes ShowPayers, which sets ShowPayersInfo to the
                // opposite. For example, an empty list gives ShowPayers false and ShowPayersInfo
                // true. Adding items to the same collection later does not rerun this, and Count
                // is read directly, so the value must not be null.
                if (_payerContracts.Count == 0)
                {
                    ShowPayers = false;
                }
                else
                {
                    ShowPayers = true;
                }

                RaisePropertyChanged("PayerContracts"); }
        }
        ObservableCollection<PayerContractDto> _payerContracts;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public bool PhoneConfirmed
        {
            get { return _phoneConfirmed; }
            set
            {
                _phoneConfirmed = value;
                // True switches the send-SMS text to DarkRed; false restores the hex value the
                // constructor sets.
                ChangePhoneSendSmsTextColor = _phoneConfirmed ? Color.DarkRed : Color.FromHex("d8d8d8");
                RaisePropertyChanged("PhoneConfirmed");
            }
        }
        bool _phoneConfirmed;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string PromptText
        {
            get { return _promptText; }
            set { _promptText = value; RaisePropertyChanged("PromptText"); }
        }
        string _promptText;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public string RepeatedPassword
        {
            get { return _repeatedPassword; }
            set { _repeatedPassword = value; RaisePropertyChanged("RepeatedPassword"); }
        }
        string _repeatedPassword;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public PayerContractDto SelectedPayer
        {
            get { return selectedPayer; }
            set { selectedPayer = null; RaisePropertyChanged("SelectedPayer"); }
        }
        PayerContractDto selectedPayer;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public bool ShowPayers
        {
            get { return _showPayers; }
            // ShowPayersInfo is always the negation of ShowPayers, and it is set before the
            // ShowPayers change is raised.
            set { _showPayers = value; ShowPayersInfo = !ShowPayers; RaisePropertyChanged("ShowPayers"); }
        }
        bool _showPayers;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public bool ShowPayersInfo
        {
            get { return _showPayersInfo; }
            set { _showPayersInfo = value; RaisePropertyChanged("ShowPayersInfo"); }
        }
        bool _showPayersInfo;

        [Xamarin.Common.Testing.ExcludeFromCoverage]
        public UserResponse User
        {
            get { return _user; }
            set { _user = value;
                if(User != null) { 
                // PhoneConfirmed holds the negation of the server's phoneConfirmed flag, so it is
                // true while the number is not confirmed; ConfirmPhoneClick proceeds only in that
                // case. A null User leaves PhoneConfirmed unchanged.
                PhoneConfirmed = !User.phoneConfirmed;
                }
                RaisePropertyChanged("User"); }
        }
        UserResponse _user;
        #endregion

        #region Commands
        public RelayCommand ChangePasswordCommand { get; private set; }
        public RelayCommand ChangePhoneCommand { get; private set; }
        public RelayCommand<object> ConfirmEmailCommand { get; private set; }
        public RelayCommand ConfirmPhoneCommand { get; private set; }
        public RelayCommand GoBackCommand { get; private set; }
        public RelayCommand SaveUserProfileCommand { get; private set; }
        public RelayCommand SaveUserProfileCommandForTelconsultacy { get; private set; }

        async void ChangePhoneClick()
        {
            // Sends whatever is in User.phone, which the view edits directly. An empty or null
            // number stops here without a server call.
            if (string.IsNullOrEmpty(User.phone))
            {
                UserDialogs.Alert("Wpisz numer telefonu.");
                return;
            }

            Models.Response<MessageDTO> result = await SettingDataService.ChangePhone(User.phone, SettingService.Pesel);

            // On success User is reloaded, so PhoneConfirmed and the SMS text colour reflect the
            // server's state after the change.
            if (result.IsCorrect)
            {
                UserDialogs.Alert("Potwierdź numer SMS-em.");
                User = (await LoginService.GetAccountDetails(SettingService.Pesel)).Data;
            }
            else
            {
                // 400, 404 and 409 get fixed messages. Any other status shows the server message.
                switch (result.StatusNumber)
                {
                    case 400:
                        UserDialogs.Alert("Nieprawidłowy numer");
                        break;
                    case 404:
                        UserDialogs.Alert("Nie znaleziono użytkownika.");
                        break;
                    case 409:
                        UserDialogs.Alert("Podany nr już istnieje.");
                        break;
                    default:
                        UserDialogs.Alert("Błąd: " + result.Message);
                        break;
                }
            }
        }

        /// <summary>
        /// Second step of phone confirmation, called from the prompt in ConfirmPhoneClick with the
        /// typed code. A null result is reported as a network error, and success reloads User.
        /// </summary>
        async void ConfirmPhone(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                UserDialogs.Alert("Błędny kod sms.");
                return;
            }

            Models.Response<Boolean> result = await SettingDataService.ChangePhoneWithSmsToken(SettingService.Pesel, code);   
            if (result != null)
            {

                if (result.IsCorrect)
                {
                    UserDialogs.Alert("Zmieniono nr telefonu.");
                    User = (await LoginService.GetAccountDetails(SettingService.Pesel)).Data;
                    NewEmail = string.Empty;
                    return;
                }
                // Every unsuccessful status falls to the default branch and shows the server
                // message.
                switch (result.StatusNumber)
                {
                    default:
                        UserDialogs.Alert("Błąd: " + result.Message);
                        break;
                }
            }
            else
            {
                UserDialogs.Alert("Błąd sieci.");
            }
        }

        async void ConfirmPhoneClick()
        {
            // Runs only while PhoneConfirmed is true, which per the User setter means the server
            // reports the phone as not confirmed.
            if (PhoneConfirmed == false)
                return;

            // The SMS request is awaited, but its result is not inspected; the prompt below opens
            // once this returns.
            await SettingDataService.ConfirmPhoneBySms(SettingService.Pesel);
            PromptConfig config = new PromptConfig()
            {
                Title = "Wpisz kod SMS",
                CancelText = "Anuluj",
                OkText = "Potwierdź",
                OnAction = (promptResult) =>
                {
                    // ConfirmPhone rejects an empty code before any server call.
                    ConfirmPhone(promptResult.Text);
                },
                InputType = InputType.Number,

                IsCancellable = true,
                Placeholder = "Kod sms"
            };
            // Prompt returns immediately. The code is handled later in OnAction.
            UserDialogs.Prompt(config);
        }

        async void ChangePasswordClick()
        {
            // ValidatePasswords shows its own alert, so this only returns.
            if (!ValidatePasswords())
            {
                return;
            }

            PassDto pass = new PassDto();
            // Both passwords are encoded with PasswordCodeHelper.Base64Encode before sending. The
            // raw NewPassword is still needed for the token below.
            pass.curPass = PasswordCodeHelper.Base64Encode(CurrentPassword);
            pass.newPass = PasswordCodeHelper.Base64Encode(NewPassword);

            Models.Response<Boolean> result = await SettingDataService.ChangePassword(pass, SettingService.Pesel);

            if (result.IsCorrect)
            {
                UserDialogs.Alert("Pomyślnie zmieniono hasło.");
                // The stored token is regenerated from the Pesel and the new password, so the next
                // ValidatePasswords check compares against the new one. The fields are cleared
                // only after this because the token reads NewPassword.
                SettingService.Token = TokenHelper.GenerateToken(SettingService.Pesel, NewPassword);
                CurrentPassword = string.Empty;
                NewPassword = string.Empty;
                RepeatedPassword = string.Empty;
            }
            else
            {
                switch (result.StatusNumber)
                {
                    case 400:
                        UserDialogs.Alert("Użyj dużej litery i znaku specjalnego");
                        break;
                    case 404:
                        UserDialogs.Alert("Nie znaleziono użytkownika.");
                        break;
                    default:
                        UserDialogs.Alert("Błąd: " + result.Message);
                        break;
                }
            }
        }

        bool ValidatePasswords()
        {
            // The current password is checked locally: the token regenerated from the Pesel and
            // the typed password must equal SettingService.Token, so a wrong current password
            // never reaches the server. Checks run in order and only the first failure is
            // reported. Two empty or both-null new-password fields compare equal and pass;
            // password strength is left to the server, which answers 400.
            if (TokenHelper.GenerateToken(SettingService.Pesel, CurrentPassword) != SettingService.Token)
            {
                UserDialogs.Alert("Wpisz poprawne aktualne hasło.");
                return false;
            }

            if (NewPassword != RepeatedPassword)
            {
                UserDialogs.Alert("Hasła są różne.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Second step of the SMS e-mail change, invoked from the prompt in
        /// ConfirmEmailWithEmailClick with the typed code.
        /// </summary>
        async void ConfirmEmail(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                UserDialogs.Alert("Błędny kod sms.");
                return;
            }

            // A null result means the request failed.
            Models.Response<Boolean> result = await SettingDataService.ConfirmEmailBySms(SettingService.Pesel, code);
            if (result == null)
            {
                UserDialogs.Alert("Błąd połączenia.");
            }
            else
            {
                if (result.IsCorrect)
                {
                    UserDialogs.Alert("Zmieniono adres email.");
                    // Reloading User brings the new address into User.email, and NewEmail is
                    // cleared so the entry field empties.
                    User = (await LoginService.GetAccountDetails(SettingService.Pesel)).Data;
                    NewEmail = string.Empty;
                    return;
                }               

                switch (result.StatusNumber)
                {

                    default:
                        UserDialogs.Alert("Błąd parametru  " + result.Message);
                        break;
                }
            }
        }

        async void ConfirmEmailWithEmailClick(object parameter)
        {            
            // The address is validated locally before any server call; null and empty are rejected
            // first.
            if (string.IsNullOrEmpty(NewEmail) || !ValidationHelper.EmailIsValid(NewEmail))
            {
                UserDialogs.Alert("Wpisz poprawny adres e-mail");
                return;
            }
            EmailChangeConfirmationType ConfirmationType;
            // The command parameter picks the confirmation route. "sms" gives WITH_SMS, while
            // "email", any other string or null falls to the default label and gives
            // WITH_CURRENT_EMAIL. A non-string parameter throws on the cast.
            switch ((String)parameter)
            {
                default:
                case "email":
                    ConfirmationType = EmailChangeConfirmationType.WITH_CURRENT_EMAIL;
                    break;
                case "sms":
                    ConfirmationType = EmailChangeConfirmationType.WITH_SMS;
                    break;
            }
            // oldEmail comes from User as last fetched from the server.
            EmailChangeDto emailChangeDto = new EmailChangeDto()
            {
                oldEmail = User.email,
                newEmail = NewEmail,
                confirmationType = ConfirmationType

            };

            Models.Response<Boolean> result = await SettingDataService.ChangeEmail(emailChangeDto, SettingService.Pesel);
            if (result == null)
            {
                UserDialogs.Alert("Błąd połączenia.");
                return;
            }
            if (result.IsCorrect)
            {
                // On the current-e-mail route the change is finished through a link, so only
                // NewEmail is cleared here. The SMS route opens a non-cancellable code prompt
                // whose callback is ConfirmEmail, and NewEmail is kept until that succeeds.
                if (ConfirmationType == EmailChangeConfirmationType.WITH_CURRENT_EMAIL)
                {
                    UserDialogs.Alert("Wysłano link potwierdzający na bieżący adres email.");
                    NewEmail = string.Empty;
                }
                else
                {
                    PromptConfig config = new PromptConfig()
                    {
                        Title = "Wpisz kod SMS",
                        CancelText = "Anuluj",
                        OkText = "Potwierdź",
                        OnAction = (promptResult) =>
                        {
                            ConfirmEmail(promptResult.Text);
                        },
                        InputType = InputType.Number,
                        IsCancellable = false,
                        Placeholder = "Kod sms"
                    };
                    UserDialogs.Prompt(config);
                }
                return;
            }
            switch (result.StatusNumber)
            {
                case 400:
                    UserDialogs.Alert("Podany email jest błędny");
                    break;
                case 409:
                    UserDialogs.Alert("Podany email jest już zarejestrowany.");
                    break;
                default:
                    UserDialogs.Alert("Błąd parametru  " + result.Message);
                    break;
            }
        }

        /// <summary>
        /// Saves the profile by copying User field by field into a UserDto, with birthdate always
        /// sent as null. Success only shows an alert and does not reload User.
        /// </summary>
        async void SaveUserProfileClick()
        {
            UserDto userDtoDto = new UserDto()
            {
                email = User.email,
                firstName = User.firstName,
                lastName = User.lastName,
                pesel = User.pesel,
                postcode = User.postcode,
                flat = User.flat,
                house = User.house,
                city = User.city,
                address = User.address,
                phone = User.phone,
                birthdate = null,
                phoneConfirmed = User.phoneConfirmed,
                subaccount = User.subaccount,
                tempPassword = User.tempPassword,
                nfzConfirmed = User.nfzConfirmed
            };

            Models.Response<MessageDTO> result = await SettingDataService.UpdateUser(userDtoDto, SettingService.Pesel);

            if (result.IsCorrect)
            {
                UserDialogs.Alert("Zapisano zmiany profilu.");
                return;
            }
            string error;
            // For 400, the server message is searched for each known Polish field label, and
            // matches are joined in the fixed order checked. Example: a message containing
            // "Miasto" and "Imię" yields "Imię, Miasto". If no label matches, the alert shows the
            // prefix with nothing after it.
            switch (result.StatusNumber)
            {
                case 400:
                    List<string> fieldsWithError = new List<string>();

                    if (result.Message.Contains("Imię"))
                    {
                        fieldsWithError.Add("Imię");
                    }

                    if (result.Message.Contains("Nazwisko"))
                    {
                        fieldsWithError.Add("Nazwisko");
                    }

                    if (result.Message.Contains("Kod pocztowy"))
                    {
                        fieldsWithError.Add("Kod pocztowy");
                    }

                    if (result.Message.Contains("Miasto"))
                    {
                        fieldsWithError.Add("Miasto");
                    }

                    if (result.Message.Contains("Adres"))
                    {
                        fieldsWithError.Add("Adres");
                    }

                    error = string.Join(", ", fieldsWithError.ToArray());
                    UserDialogs.Alert("Błąd parametru: " + error);
                    break;
                case 409:
                    UserDialogs.Alert("Podany parametr już istnieje w bazie: " + result.Message);
                    break;
                default:
                    UserDialogs.Alert("Błąd: " + result.Message);
                    break;
            }
        }

        /// <summary>
        /// Passed as the navigation parameter to AppointmentSummaryPage after a successful
        /// teleconsultation save; this class only stores it.
        /// </summary>
        public AppointmentRegistrationDto AppointmentTransport
        {
            get { return _appointmentTransport; }
            set
            {
                _appointmentTransport = value;
                RaisePropertyChanged("AppointmentTransport");
            }
        }

        AppointmentRegistrationDto _appointmentTransport;

        /// <summary>
        /// Consent switch bound from the view. Both it and RegulationsConfirmed must be true before
        /// the teleconsultation save proceeds.
        /// </summary>
        public bool DataCompleteConfirmation
        {
            get { return _dataCompleteConfirmation; }
            set
            {
                _dataCompleteConfirmation = value;

                RaisePropertyChanged("DataCompleteConfirmation");
            }
        }

        public bool RegulationsConfirmed
        {
            get { return _regulationsConfirmed; }
            set
            {
                _regulationsConfirmed = value;

                RaisePropertyChanged("RegulationsConfirmed");
            }
        }

        bool _dataCompleteConfirmation;
        bool _regulationsConfirmed;

        public Color SwitchCorectnessTextColor
        {
            get { return _switchCorectnessTextColor; }
            set { _switchCorectnessTextColor = value; RaisePropertyChanged("SwitchCorectnessTextColor"); }
        }
        /// <summary>
        /// Starts black and becomes DarkRed when a consent check fails; nothing here sets it back.
        /// </summary>
        Color _switchCorectnessTextColor = Color.Black;

        /// <summary>
        /// Checks run in order: phone confirmation first, then both consents. After that the terms
        /// are accepted and the profile updated, and only a successful update navigates to the
        /// summary page.
        /// </summary>
        async void SaveUserProfileForTeleconsultacyClick()
        {
            UserDto userDtoDto = new UserDto()
            {
                email = User.email,
                firstName = User.firstName,
                lastName = User.lastName,
                pesel = User.pesel,
                postcode = User.postcode,
                city = User.city,
                address = User.address,
                phone = User.phone,
                birthdate = null,
                phoneConfirmed = User.phoneConfirmed,
                subaccount = User.subaccount,
                tempPassword = User.tempPassword,
                nfzConfirmed = User.nfzConfirmed
            };

            // Reads the server flag directly, not the inverted PhoneConfirmed.
            if (!User.phoneConfirmed)
            {
                UserDialogs.Alert("Proszę potwierdzić numer telefonu zanim będzie możliwe umówienie telekonsultacji");
                return;
            }

            if (!DataCompleteConfirmation || !RegulationsConfirmed)
            {
                SwitchCorectnessTextColor = Color.DarkRed;
                UserDialogs.Alert("Dla realizacji usługi telekonsultacji niezbędne jest wyrażenie wszystkich zgód i oświadczeń");
                return;
            }

            // The acceptance is sent before UpdateUser, its result is not inspected, and it is not
            // undone if the update fails.
            await LoginService.AcceptTermsOfUse(SettingService.Pesel, "TELECONSULTATIONS");

            Models.Response<MessageDTO> result = await SettingDataService.UpdateUser(userDtoDto, SettingService.Pesel);

            if (result.IsCorrect)
            {
                // The loading dialog covers only the NavigateTo call.
                using (UserDialogs.Loading())
                {
                    NavigationService.NavigateTo(AppPages.AppointmentSummaryPage, AppointmentTransport);
                }
                return;
            }
            string error;
            // Same status handling as SaveUserProfileClick, including the label search for 400.
            switch (result.StatusNumber)
            {
                case 400:
                    List<string> fieldsWithError = new List<string>();

                    if (result.Message.Contains("Imię"))
                    {
                        fieldsWithError.Add("Imię");
                    }

                    if (result.Message.Contains("Nazwisko"))
                    {
                        fieldsWithError.Add("Nazwisko");
                    }

                    if (result.Message.Contains("Kod pocztowy"))
                    {
                        fieldsWithError.Add("Kod pocztowy");
                    }

                    if (result.Message.Contains("Miasto"))
                    {
                        fieldsWithError.Add("Miasto");
                    }

                    if (result.Message.Contains("Adres"))
                    {
                        fieldsWithError.Add("Adres");
                    }

                    error = string.Join(", ", fieldsWithError.ToArray());
                    UserDialogs.Alert("Błąd parametru: " + error);
                    break;
                case 409:
                    UserDialogs.Alert("Podany parametr już istnieje w bazie: " + result.Message);
                    break;
                default:
                    UserDialogs.Alert("Błąd: " + result.Message);
                    break;
            }
        }

        /// <summary>
        /// Returns through the navigation service's back stack.
        /// </summary>
        void GoBackClick()
        {
            NavigationService.GoBack();
        }

        #endregion
    }
}
