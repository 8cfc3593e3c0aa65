using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.ViewModel.Login;
using BELNEREN.Patient.Views.Login;
using BELNEREN.Patient.Views.Menu;
using ClinicServer;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace NorneTra.Tests
{
    /// <summary>Log-in, fingerprint log-in, show/hide password and the password reminder (issue 5).</summary>
    public class LoginTests : IAsyncLifetime
    {
        /// <summary>
        /// There is nothing to set up. Each test starts its own server.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>The app is shared by the tests of this process: leave it on the login page.</summary>
        public Task DisposeAsync() => ToLoginPage();

        /// <summary>Closes every modal and pops to the login page, as a freshly started app shows it.</summary>
        internal static async Task ToLoginPage()
        {
            // With no application yet there is nothing to reset. The login page itself needs no
            // navigation.
            if (Application.Current == null || Platform.TopPage is LoginPage)
                return;
            await Platform.InvokeAsync(async () =>
            {
                var navigation = Application.Current.MainPage.Navigation;
                // Modals are popped first, because PopToRootAsync only empties the navigation
                // stack and leaves modal pages in place.
                while (navigation.ModalStack.Count > 0)
                    await navigation.PopModalAsync(false);
                await navigation.PopToRootAsync(false);
            });
            Platform.WaitIdle();
            // Whatever the navigation printed is discarded, so the next test does not read it.
            Platform.TakePrinted();
        }

        /// <summary>Runs a phone command on the first line of the screen that contains <paramref name="text"/>.</summary>
        internal static IReadOnlyList<string> Do(string verb, string text, string argument = null)
        {
            // This is called for its side effect: it refreshes LastScreen, which the next line
            // reads.
            Platform.ScreenLines();
            // Only the first matching line is used. With no match First throws.
            var line = Platform.LastScreen.First(l => l.Text.Contains(text));
            // The argument is appended only when given, as in "type 4 12345".
            return Platform.Do($"{verb} {line.Number}" + (argument == null ? "" : " " + argument));
        }

        [Fact]
        public async Task A_patient_types_pesel_and_password_shows_the_password_and_reaches_the_dashboard()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            await ToLoginPage();

            Do("type", "[entry] PESEL", StandInServer.Pesel);
            var hidden = Do("type", "[entry] Hasło", StandInServer.Password);
            var shown = Do("tap", "[eyecross]");
            Do("tap", "[button] Zaloguj się");

            Assert.Contains(hidden, l => l.EndsWith("[entry] Hasło: *********"));
            Assert.Contains(shown, l => l.EndsWith("[entry] Hasło: " + StandInServer.Password));
            Assert.Contains(shown, l => l.EndsWith("[eye]"));
            Assert.IsType<DashboardPage>(Platform.TopPage);
            // A successful login stores the PESEL for both ordinary and fingerprint login, plus
            // the token built from PESEL and password.
            Assert.Equal(StandInServer.Pesel, server.Settings.Pesel);
            Assert.Equal(StandInServer.Pesel, server.Settings.FingerPesel);
            Assert.Equal(TokenHelper.GenerateToken(StandInServer.Pesel, StandInServer.Password), server.Settings.Token);
        }

        [Fact]
        public async Task A_wrong_pesel_empty_fields_a_wrong_password_and_an_unconfirmed_account_are_refused()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            // The view model is driven directly, without opening the login page.
            var login = StandInServer.Create<LoginViewModel>();
            Platform.WaitIdle();
            Platform.TakePrinted();

            Platform.Run(() => login.Pesel = "85031201838");
            var wrongPeselText = login.WrongPeselNumberText;
            // Empty fields give one alert and leave exactly one required-field error on Password.
            Platform.Run(() => { login.Pesel = ""; login.LoginUser.Password = ""; login.LoginCommand.Execute(null); });
            Platform.WaitIdle();
            var empty = Platform.TakePrinted();
            var passwordErrors = login.LoginUser.Errors["Password"];
            Platform.Run(() => { login.Pesel = StandInServer.Pesel; login.LoginUser.Password = "Zle123!"; login.LoginCommand.Execute(null); });
            Platform.WaitIdle();
            var wrong = Platform.TakePrinted();
            // This account exists but is unconfirmed, so the password is right and the login is
            // still refused.
            Platform.Run(() => { login.Pesel = "90110502750"; login.LoginUser.Password = "Tajne456!"; login.LoginCommand.Execute(null); });
            Platform.WaitIdle();
            var unconfirmed = Platform.TakePrinted();

            Assert.Equal("Błędny numer PESEL.", wrongPeselText);
            Assert.Contains(empty, l => l.Contains("Nieprawidłowy PESEL lub hasło"));
            Assert.Equal("Pole jest wymagane", passwordErrors.Single());
            Assert.Contains(wrong, l => l.Contains("Błąd logowania. Wpisz poprawny login i hasło."));
            Assert.Contains(unconfirmed, l => l.Contains("Użytkownik nie został potwierdzony."));
            // No refused attempt stores a token, and the setting stays an empty string.
            Assert.Equal("", server.Settings.Token);
        }

        [Fact]
        public async Task Fingerprint_log_in_needs_an_earlier_log_in_and_a_fitting_finger()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            await ToLoginPage();
            var login = StandInServer.Create<LoginViewModel>();

            // With no fingerprint PESEL stored, the app says it was logged out and stays put.
            Platform.Run(() => login.FingerLoginCommand.Execute(null));
            Platform.WaitIdle();
            var nobody = Platform.TakePrinted();
            // These two lines stand in for an earlier successful login.
            server.Settings.FingerPesel = StandInServer.Pesel;
            server.Settings.Token = TokenHelper.GenerateToken(StandInServer.Pesel, StandInServer.Password);
            // The fingerprint prompt reads queued input: "n" is a finger that does not fit, "y"
            // one that does.
            Platform.Input.Add("n");
            Platform.Run(() => login.FingerLoginCommand.Execute(null));
            Platform.WaitIdle();
            var afterWrongFinger = Platform.TopPage;
            Platform.Input.Add("y");
            Platform.Run(() => login.FingerLoginCommand.Execute(null));
            Platform.WaitIdle();

            Assert.Contains(nobody, l => l.Contains("Aplikacja została wylogowana"));
            Assert.IsType<LoginPage>(afterWrongFinger);
            Assert.IsType<DashboardPage>(Platform.TopPage);
            Assert.Equal(StandInServer.Pesel, server.Settings.Pesel);
        }

        [Fact]
        public async Task The_reminder_refuses_a_wrong_pair_then_mails_the_reset_link_and_shows_the_thanks_page()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            await ToLoginPage();
            Do("tap", "[button] Zresetuj hasło");
            var reminder = Platform.Run(() => (PasswordReminderViewModel)Platform.TopPage.BindingContext);
            // The outbox count is taken first, so Skip checks only mail sent by this test.
            var sent = ServerHost.Outbox.Count;

            // This e-mail does not belong to the PESEL, so the pair is refused.
            Platform.Run(() => { reminder.User.email = "ktos@example.pl"; reminder.User.pesel = StandInServer.Pesel; });
            Do("tap", "[button] Zresetuj hasło");
            var refused = Platform.TakePrinted();
            var afterRefusal = Platform.TopPage;
            Platform.Run(() => reminder.User.email = "jan.kowalski@example.pl");
            Do("tap", "[button] Zresetuj hasło");
            var thanks = Platform.TopPage;
            // Powrót and then the arrow lead back to the login page.
            Do("tap", "[button] Powrót");
            Do("tap", "[arrow]");

            Assert.Contains(refused, l => l.Contains("Błąd! Nieprawidłowy pesel lub adres e-mail."));
            Assert.IsType<PasswordReminderPage>(afterRefusal);
            Assert.IsType<ThanksForResetPassPage>(thanks);
            Assert.Contains(ServerHost.Outbox.Skip(sent), m => m.StartsWith("[E-MAIL to jan.kowalski@example.pl] Reset hasła"));
            Assert.IsType<LoginPage>(Platform.TopPage);
        }
    }
}
