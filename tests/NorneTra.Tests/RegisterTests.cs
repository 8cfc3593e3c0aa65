/*
 * Tests registration of a new account from the login page. OpenFilledForm goes to the login page,
 * taps the register button and fills RegisterMainViewModel directly on the UI thread. Each test
 * then taps Zarejestruj and checks the screen lines, the printed output, ServerHost.Outbox and
 * log-ins made through the app's login service. Do and ToLoginPage come from LoginTests through
 * the static import. DisposeAsync returns to the login page after every test, and InitializeAsync
 * does nothing.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel.Register;
using BELNEREN.Patient.Views.Login;
using BELNEREN.Patient.Views.Register;
using ClinicServer;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xamarin.Forms;
using Xunit;
using static NorneTra.Tests.LoginTests;

namespace NorneTra.Tests
{
    /// <summary>Registering a new account from the login page (issue 6).</summary>
    public class RegisterTests : IAsyncLifetime
    {
        public Task InitializeAsync() => Task.CompletedTask;

        public Task DisposeAsync() => ToLoginPage();

        /// <summary>
        /// The PESEL and password of the account being registered. The password passes the form's
        /// rules, unlike the ones the refusal test swaps in.
        /// </summary>
        private const string NewPesel = "80010112340", NewPassword = "Abcdef12!";

        /// <summary>Opens RegisterMainPage from the login page and fills its form with a valid new account.</summary>
        private static async Task<RegisterMainViewModel> OpenFilledForm(string pesel = NewPesel)
        {
            await ToLoginPage();
            Do("tap", "[button] Zarejestruj się");
            // The form's view model is the binding context of the page the tap opened, and it is
            // read on the UI thread.
            var register = Platform.Run(() => (RegisterMainViewModel)Platform.TopPage.BindingContext);
            Platform.Run(() =>
            {
                // The fields are set on the UI thread because the view model is bound to the page.
                register.User = new RegistrationUser
                {
                    firstName = "Adam", lastName = "Testowy", email = "adam.testowy@example.pl", phone = "600700800",
                    address = "Długa", house = "5", postcode = "30001", city = "Kraków", password = NewPassword
                };
                register.Pesel = pesel;
                register.PasswordRepeated = NewPassword;
                register.RegistrationCorectness = true;
                register.DataProcessing = true;
                // The contract starts unaccepted, so the first test must accept it through its own
                // page.
                register.ContractAccepted = false;
            });
            return register;
        }

        [Fact]
        public async Task A_new_patient_registers_and_logs_in_once_the_mailed_link_is_opened()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            var register = await OpenFilledForm();

            // Tapping the contract consent opens the contract as a modal page, which its first
            // line must name.
            var contract = Do("tap", "Zgadzam się z postanowieniami regulaminu");
            Do("tap", "[button] Akceptuję");
            Do("tap", "[button] Zarejestruj");
            var registered = Platform.TakePrinted();
            // The confirmation link is taken as the last space-separated word of the latest mail
            // to the new address.
            var link = ServerHost.Outbox.Last(m => m.StartsWith("[E-MAIL to adam.testowy@example.pl]")).Split(' ').Last();
            var loginService = SimpleIoc.Default.GetInstance<ILoginService>();
            // The token is built from PESEL and password, as the app's log-in builds it.
            var token = TokenHelper.GenerateToken(NewPesel, NewPassword);
            // Logging in before the link is opened must fail, because the new user is still
            // disabled.
            var before = await loginService.Login(NewPesel, token);
            // Opening the link with a plain HTTP client confirms the account, after which the same
            // log-in succeeds.
            var confirmed = await new HttpClient().GetAsync(link);
            var after = await loginService.Login(NewPesel, token);

            Assert.Equal("--- RegisterContractPage (modal) ---", contract[0]);
            Assert.True(register.ContractAccepted);
            Assert.Contains(registered, l => l.Contains("Prawidłowo zarejestrowano."));
            Assert.IsType<LoginPage>(Platform.TopPage);
            Assert.False(before.IsCorrect);
            Assert.Contains("User is disabled", before.Message);
            Assert.True(confirmed.IsSuccessStatusCode);
            Assert.True(after.IsCorrect, after.Message);
            Assert.Equal("Adam", after.Data.firstName);
        }

        [Fact]
        public async Task A_form_with_bad_fields_missing_consents_or_differing_passwords_is_not_sent_and_a_taken_pesel_is_refused()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            var register = await OpenFilledForm();
            // The outbox count before the refused forms, so the test can show that they sent
            // nothing.
            var sent = ServerHost.Outbox.Count;

            // A wrong PESEL, a password without capitals or special signs, a postcode with a dash
            // and an unticked consent should all be refused at once.
            Platform.Run(() =>
            {
                register.Pesel = "80010112341";
                register.User.password = "abcdefgh";
                register.User.postcode = "30-001";
                register.RegistrationCorectness = false;
            });
            // The field errors appear as screen lines next to the fields, not as printed alerts,
            // so nothing printed is expected.
            var badForm = Do("tap", "[button] Zarejestruj");
            var badFormPrinted = Platform.TakePrinted();
            // The unticked consent shows as a red label; its colour is read from the last screen's
            // element on the UI thread.
            var consentColour = Platform.Run(() => ((Label)Platform.LastScreen.First(l => l.Text.StartsWith("Potwierdzam poprawność")).Element).TextColor);
            Platform.Run(() =>
            {
                register.Pesel = NewPesel;
                register.User.password = NewPassword;
                register.User.postcode = "30001";
                // The valid fields are restored, but the repeated password differs in its last
                // character, which gives the differing-passwords error and alert.
                register.PasswordRepeated = "Abcdef12?";
                register.RegistrationCorectness = true;
                register.ContractAccepted = true;
            });
            var differing = Do("tap", "[button] Zarejestruj");
            var differingAlert = Platform.TakePrinted();
            var sentByRefusedForms = ServerHost.Outbox.Count - sent;
            // The seeded account's PESEL, with matching passwords, makes the server refuse the
            // form as already registered.
            Platform.Run(() => { register.Pesel = StandInServer.Pesel; register.PasswordRepeated = NewPassword; });
            Do("tap", "[button] Zarejestruj");
            var taken = Platform.TakePrinted();

            Assert.Contains(badForm, l => l.EndsWith("Błędny numer PESEL."));
            Assert.Contains(badForm, l => l.EndsWith("Hasło powinnno zawierać co najmniej 8 liter, w tym duże i małe litery alfabetu łacińskiego i znaki specjalne."));
            Assert.Contains(badForm, l => l.Contains("Nieprawidłowy kod pocztowy"));
            Assert.Empty(badFormPrinted);
            Assert.Equal(Color.Red, consentColour);
            Assert.Contains(differing, l => l.EndsWith("Hasła są różne."));
            Assert.Contains(differingAlert, l => l.Contains("Uzupełnij poprawnie hasła."));
            Assert.Equal(0, sentByRefusedForms);
            Assert.Contains(taken, l => l.Contains("Istnieje już zarejestrowany użytkownik pod podanymi danymi."));
            Assert.IsType<RegisterMainPage>(Platform.TopPage);
        }
    }
}
