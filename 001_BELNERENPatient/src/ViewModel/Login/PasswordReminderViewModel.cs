/*
 * Backs the password-reminder page. The user enters a PESEL and an e-mail into a RegistrationUser,
 * and the remind command sends them as a pair to the login service. Success pushes the thanks page
 * on top, while failure shows an alert asking the user to check the data or register again. The
 * back command closes the page with PopModal.
 */
using System;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services;
using GalaSoft.MvvmLight;
using Xamarin.Common.Testing;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.ViewModel.Login
{
    public class PasswordReminderViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to the same navigation service that is passed to the base constructor.
        /// </summary>
        private INavigationService NavigationService;
        private ILoginService LoginService;
        private RegistrationUser _user;
        public PasswordReminderViewModel(
            IDeviceService deviceService,
            INavigationService navigationService,
            Acr.UserDialogs.IUserDialogs userDialogs,
            ILoginService loginService)
            : base(
                  deviceService,
                  navigationService,
                  userDialogs)
        {
            NavigationService = navigationService;
            RemindPasswordCommand = new RelayCommand(RemindPasswordClick);
            GoBackCommand = new RelayCommand(GoBackClick);
            LoginService = loginService;
            User = new RegistrationUser();
        }

        [ExcludeFromCoverage]
        public RegistrationUser User
        {
            get { return _user; }
            set
            {
                _user = value;
                RaisePropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// Always true; nothing in this class hides the main grid.
        /// </summary>
        public bool MainGridVisibility { get; } = true;

        public RelayCommand RemindPasswordCommand { get; private set; }
        public RelayCommand GoBackCommand { get; private set; }


        /// <summary>
        /// Builds the pair straight from the bound model with no local validation, so empty fields
        /// are sent as they are.
        /// </summary>
        private async void RemindPasswordClick()
        {
            PeselEmailPair pair = new PeselEmailPair { email = User.email, pesel = User.pesel };
            var response = await LoginService.RemindPassword(pair);
            if (response.IsCorrect)
            {
                NavigationService.PushAsyncOnCurrent(AppPages.ThanksForResetPassPage);
            }
            else
            {
                UserDialogs.Alert("Błąd! Nieprawidłowy pesel lub adres e-mail. Sprawdź poprawność wpisywanych danych. Jeżeli uważasz, że dane są poprawne, prosimy o spróbowanie ponownego zarejestrowania konta. Wszystkie dane historyczne zostaną do niego przypisane.");
            }
        }

        private void GoBackClick()
        {
            NavigationService.PopModal();
        }
    }
}
