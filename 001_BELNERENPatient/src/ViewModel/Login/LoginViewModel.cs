/*
 * Drives the login screen. It offers PESEL-and-password login, fingerprint login with a stored
 * token, links to registration and password reminder, and a version check started from the
 * constructor. Both login paths end in Login, which calls the login service with a PESEL and
 * token, fills the settings store on success, resubscribes notifications and opens the dashboard.
 * The settings store is shared state: a successful login writes the PESEL and token that the
 * fingerprint path later reads back. ToggleLoggingGrid switches between the form and a progress
 * grid, always setting the two visibility flags to opposite values.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Common.Testing;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Plugin.Connectivity.Abstractions;
using Plugin.Fingerprint.Abstractions;
using Plugin.LatestVersion;
using Xamarin.Forms;

namespace BELNEREN.Patient.ViewModel.Login
{
    /// <summary>
    /// DeviceService, NavigationService and UserDialogs come from BaseViewModel.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private readonly INotificationService notificationService;
        private readonly IPermissionService permissionService;

        /// <summary>
        /// Any exception while wiring services and commands is logged and swallowed, so the view
        /// model is still created, possibly with later members left unset. IsPassword starts true
        /// so the password entry is masked.
        /// </summary>
        public LoginViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            IUserDialogs userDialogs,
            ISettingService settingService,
            IConnectivity connectivity,
            IFingerprint fingerprint,
            ILoginService loginService,
            IPermissionService permissionService,
            INotificationService notificationService,
            ICurrentVersionRepository currentVersion
            ) : base(deviceService, navigationService, userDialogs)
        {
            try
            {
                LoginService = loginService;
                LoginUser = new LoginUser();
                Connectivity = connectivity;
                LoginCommand = new RelayCommand(LoginCommandClick);
                RegisterCommand = new RelayCommand(RegisterCommandClick);
                PasswordReminderCommand = new RelayCommand(PasswordReminderCommandClick);
                ShowHidePassCommand = new RelayCommand(ExecuteShowHidePassCommand);
                SettingService = settingService;
                Fingerprint = fingerprint;
                CurrentVersion = currentVersion;
                this.notificationService = notificationService;
                this.permissionService = permissionService;
                // CheckVersion is async void and is not awaited; the constructor returns before
                // the version check finishes, and it catches its own exceptions.
                CheckVersion();
                IsPassword = true;
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private IConnectivity Connectivity;
        private IFingerprint Fingerprint;
        private bool _loggingGridVisibility;
        /// <summary>
        /// The form grid starts visible and the progress grid hidden.
        /// </summary>
        private bool _mainGridVisibility = true;
        private ILoginService LoginService;
        private LoginUser _loginUser;
        private ISettingService SettingService;
        ICurrentVersionRepository CurrentVersion;
        private string _pesel;
        /// <summary>
        /// Guards the register and password-reminder buttons against pushing a page twice; it is
        /// set true on the first push.
        /// </summary>
        private bool _registerPageIsAppeared;
        /// <summary>
        /// Created on first access to FingerLoginCommand.
        /// </summary>
        private RelayCommand fingerLoginCommand;
        private string _wrongPeselNumberText;
        private bool _isPassword;

        [ExcludeFromCoverage]
        public bool LoggingGridVisibility
        {
            get => _loggingGridVisibility;
            set
            {
                _loggingGridVisibility = value;
                RaisePropertyChanged(nameof(LoggingGridVisibility));
            }
        }
        [ExcludeFromCoverage]
        public bool IsPassword
        {
            get => _isPassword;
            set
            {
                _isPassword = value;
                RaisePropertyChanged(nameof(IsPassword));
            }
        }

        [ExcludeFromCoverage]
        public LoginUser LoginUser
        {
            get { return _loginUser; }
            set
            {
                _loginUser = value;
                RaisePropertyChanged(() => LoginUser);
            }
        }

        [ExcludeFromCoverage]
        public bool MainGridVisibility
        {
            get => _mainGridVisibility;
            set
            {
                _mainGridVisibility = value;
                RaisePropertyChanged(nameof(MainGridVisibility));
            }
        }

        /// <summary>
        /// Updates the validation message on each change and copies the value into LoginUser.Pesel,
        /// which LoginCommandClick reads. A failed check only sets the message; it does not block
        /// the login.
        /// </summary>
        [ExcludeFromCoverage]
        public string Pesel
        {
            get => _pesel;
            set
            {
                _pesel = value;
                WrongPeselNumberText = !ValidationHelper.ValidatePesel(value) ? "Błędny numer PESEL." : "";
                LoginUser.Pesel = Pesel;
                RaisePropertyChanged(nameof(Pesel));
            }
        }

        [ExcludeFromCoverage]
        public bool RegisterPageIsAppeared
        {
            get { return _registerPageIsAppeared; }
            set
            {
                _registerPageIsAppeared = value;
                RaisePropertyChanged(nameof(RegisterPageIsAppeared));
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
        /// Builds the command on first read and returns the same instance after that.
        /// </summary>
        [ExcludeFromCoverage]
        public RelayCommand FingerLoginCommand => fingerLoginCommand
            ?? (fingerLoginCommand = new RelayCommand(ExecuteFingerLoginCommand));

        public RelayCommand LoginCommand { get; private set; }
        public RelayCommand PasswordReminderCommand { get; private set; }
        public RelayCommand RegisterCommand { get; private set; }
        public RelayCommand ShowHidePassCommand { get; private set; }

        /// <summary>
        /// Shows the form and hides the progress grid.
        /// </summary>
        public async void PrepareView()
        {
            ToggleLoggingGrid(false);
        }

        /// <summary>
        /// Permissions are checked first, then the sensor's availability picks the branch. Only
        /// Available, with both a stored fingerprint PESEL and a token, goes on to a scan. Every
        /// other state shows an alert, and any exception from the plugin shows the generic reader
        /// alert.
        /// </summary>
        private async void ExecuteFingerLoginCommand()
        {
            try
            {
                if (!await VerifyPermissions())
                {
                    UserDialogs.Alert("Do prawidłowego działania aplikacji wymagane jest zaakceptowanie wszystkich wymaganych uprawnień.");
                    return;
                }
                var availability = await Fingerprint.GetAvailabilityAsync();

                switch (availability)
                {
                    case FingerprintAvailability.Available:
                        if (!string.IsNullOrEmpty(SettingService.FingerPesel) && !string.IsNullOrEmpty(SettingService.Token))
                        {
                            // The prompt is cancelled after 20 seconds. A cancelled, failed or
                            // timed-out scan returns without any alert.
                            using var cancellationSource = new CancellationTokenSource(TimeSpan.FromSeconds(20));
                            var authRequestConfig = new AuthenticationRequestConfiguration("Przyłóż palec do swojego czytnika", "Błąd odczytu odcisku palca")
                            { CancelTitle = "Anuluj", FallbackTitle = "Alternatywne logowanie", AllowAlternativeAuthentication = false };
                            var authResult = await Fingerprint.AuthenticateAsync(authRequestConfig, cancellationSource.Token);
                            if (authResult.Status != FingerprintAuthenticationResultStatus.Succeeded)
                            {
                                return;
                            }

                            // Logs in with the stored token instead of a password, so it works
                            // only after an earlier successful login has written FingerPesel and
                            // Token.
                            Login(SettingService.FingerPesel, SettingService.Token);
                            return;
                        }
                        // Reached when the PESEL or the token is missing from settings, so the
                        // user must log in with the password first.
                        UserDialogs.Alert("Aplikacja została wylogowana, aby zalogować się ponownie należy wpisać login i hasło. Uruchomienie aplikacji za pomocą odcisku palca możliwe jest jedynie dla niewylogowanej aplikacji.");
                        return;

                    case FingerprintAvailability.NoSensor:
                        UserDialogs.Alert("Brak  czytnika");
                        break;

                    case FingerprintAvailability.NoPermission:
                        UserDialogs.Alert("Brak  uprawnień");
                        break;

                    case FingerprintAvailability.NoFingerprint:
                        UserDialogs.Alert("Brak  odcisku palca");
                        break;

                    default:
                        UserDialogs.Alert("Problem z czytnikiem");
                        break;
                }
            }
            catch (Exception)
            {
                UserDialogs.Alert("Problem z czytnikiem");
            }
        }

        /// <summary>
        /// Asks the store for the latest published version number and, if none comes back, falls
        /// back to the Android version held by the version repository. The platform's
        /// isValidVersion decides whether the installed app is still supported. If it is not, an
        /// alert is shown whose OK action exits the app. Failures are only logged, so an
        /// unreachable store leaves the app usable.
        /// </summary>
        private async void CheckVersion()
        {
            try
            {
                string version = await CrossLatestVersion.Current.GetLatestVersionNumber();
                if (version == null || version.Length == 0)
                {
                    var response = await CurrentVersion.GetCurrentAndroidVersion();
                    version = response.Data.Trim();
                }

                if (!DependencyService.Get<IAppVersionAndBuild>().isValidVersion(version))
                {
                    AlertConfig config = new AlertConfig();
                    config.Message = "Pobrana wersja jest przestarzała i niekompatybilna z platformą kliniczną. Uaktualnij swoją aplikację i uruchom ją ponownie. ";
                    config.Title = "Przestarzała wersja aplikacji";
                    config.OkText = "Ok";
                    config.OnAction += onExit;
                    UserDialogs.Alert(config);
                }
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        private void onExit()
        {
            DependencyService.Get<IAppVersionAndBuild>().exitApp();
        }


        /// <summary>
        /// Shows the progress grid while the service call runs. A null response is replaced by a
        /// failed one with status 500, which the failure branch handles with the default alert.
        /// </summary>
        private async void Login(string pesel, string token)
        {
            ToggleLoggingGrid(true);
            var res = await LoginService.Login(pesel, token);
            if (res == null)
            {
                res = new Response<UserResponse> { IsCorrect = false, StatusNumber = 500 };
            }

            if (res.IsCorrect)
            {
                // Existing notification subscriptions and settings are dropped first, so the new
                // account's values are written onto a cleared store.
                notificationService.UnsubscribeAll();
                SettingService.Clear();
                SettingService.Pesel = res.Data.pesel;
                SettingService.Name = res.Data.firstName;
                SettingService.Email = res.Data.email;
                SettingService.FingerPesel = res.Data.pesel;
                // The token is saved with FingerPesel so that the fingerprint path can repeat this
                // login without the password.
                SettingService.Token = token;
                SettingService.Subaccount = res.Data.subaccount;
                SettingService.verified = res.Data.verified;

                // Parent fields are written only for a main account; a subaccount login leaves
                // them as Clear left them.
                if (!res.Data.subaccount)
                {
                    SettingService.ParentPesel = res.Data.pesel;
                    SettingService.ParentFirstName = res.Data.firstName;
                    SettingService.ParentLastName = res.Data.lastName;
                }

                // Notification registration errors are swallowed so they cannot block navigation
                // to the dashboard.
                try {
                    var notificationRegisterRequest = await LoginService.GetNotificationToken();
                    if (notificationRegisterRequest.IsCorrect) {
                        notificationService.Subscribe(notificationRegisterRequest.Data);
                    }
                }
                catch { }

                NavigationService.NavigateTo(AppPages.DashboardPage);
                // The form is emptied after navigating so the entered credentials do not stay in
                // the view model.
                Pesel = string.Empty;
                LoginUser.Password = string.Empty;
            }
            else
            {
                // The service message is parsed as JSON with a Message field; an empty message
                // skips parsing and falls to the default alert. Example: a body whose Message is
                // "User is disabled" produces the unconfirmed-account alert.
                var message = string.IsNullOrEmpty(res.Message) ? null : JsonConvert.DeserializeObject<MessageDTO>(res.Message)?.Message;
                switch (message)
                {
                    case "User is disabled":
                        UserDialogs.Alert("Użytkownik nie został potwierdzony. Sprawdź swoją skrzynkę pocztową.");
                        break;

                    case "Problem z połączeniem z serwerem":
                        UserDialogs.Alert("Problem z połączeniem z serwerem.");
                        break;

                    default:
                        UserDialogs.Alert("Błąd logowania. Wpisz poprawny login i hasło.");
                        break;
                }

                // Only the failure path hides the progress grid here; on success the page is left
                // with it still showing.
                ToggleLoggingGrid(false);
            }
        }

        /// <summary>
        /// On Android a refused permission shows an alert, but the attempt continues below. Without
        /// a connection nothing is sent. For valid fields, TokenHelper builds a token from the
        /// PESEL and password, and Login receives that token rather than the password.
        /// </summary>
        private async void LoginCommandClick()
        {
            if(DeviceService.RuntimePlatform == "Android")
            {
                if(!await VerifyPermissions())
                {
                    UserDialogs.Alert("Do prawidłowego działania aplikacji wymagane jest zaakceptowanie wymaganych uprawnień.");
                }
            }

            try
            {
                if (!Connectivity.IsConnected)
                {
                    UserDialogs.Alert("Brak połączenia z internetem");
                    return;
                }
                if (LoginUser.ValidateProperties())
                {
                    Login(LoginUser.Pesel, TokenHelper.GenerateToken(LoginUser.Pesel, LoginUser.Password));
                }
                else
                {
                    UserDialogs.Alert("Nieprawidłowy PESEL lub hasło");
                }
            }
            catch (System.Exception e)
            {
                // Login is async void and not awaited, so this catch sees only exceptions from the
                // checks above and from Login before its first await.
                ToggleLoggingGrid(false);
                LogHelper.AddError(e);
                UserDialogs.Alert("Problem z połączeniem " + e.ToString());
            }
        }

        /// <summary>
        /// Pushes the reminder page only while RegisterPageIsAppeared is false, then sets it.
        /// Further taps are ignored until other code resets the flag.
        /// </summary>
        private void PasswordReminderCommandClick()
        {
            try
            {
                if (!RegisterPageIsAppeared)
                {
                    NavigationService.PushAsyncOnCurrent(AppPages.PasswordReminder);
                    RegisterPageIsAppeared = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        /// <summary>
        /// Same guard as PasswordReminderCommandClick, for the registration page.
        /// </summary>
        private void RegisterCommandClick()
        {
            try
            {
                if (!RegisterPageIsAppeared)
                {
                    NavigationService.PushAsyncOnCurrent(AppPages.RegisterMainPage);
                    RegisterPageIsAppeared = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
            }
        }

        private void ToggleLoggingGrid(bool state)
        {
            LoggingGridVisibility = state;
            MainGridVisibility = !state;
        }

        /// <summary>
        /// Checks storage first and stops at the first refusal, so location is not checked when
        /// storage is denied. Returns true only when both permissions are granted.
        /// </summary>
        private async Task<bool> VerifyPermissions()
        {
            if(!await permissionService.VerifyStoragePermission())
            {
                return false;
            }

            if(!await permissionService.VerifyLocationPermission())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Flips masking of the password entry bound to IsPassword.
        /// </summary>
        private void ExecuteShowHidePassCommand() {
            IsPassword = !IsPassword;
        }
    }
}
