/*
 * Tests the contact form and the account settings. The contact form is worked on the phone's
 * screen by typing into entries and tapping lines. The settings are tested on a SettingsViewModel
 * built on the UI thread. Run clears the printed output, runs a command and returns only the
 * alerts and prompts it printed. Codes for SMS prompts are queued in Platform.Input and read from
 * ServerHost.Outbox. After every test, Dispose calls DocumentTests.Open.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel.Settings;
using BELNEREN.Patient.Views.Contact;
using ClinicServer;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xunit;

namespace NorneTra.Tests
{
    /// <summary>The contact form and the account settings ("Moje konto").</summary>
    public class SettingsTests : IDisposable
    {
        public void Dispose() => DocumentTests.Open();

        [Fact]
        public async Task A_contact_message_needs_a_title_and_a_text_and_is_sent_to_the_clinic()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            DocumentTests.Open(AppPages.ContactPage);

            // With only the title filled, sending must be refused and the contact page must stay
            // on top.
            Type("Temat zapytania", "Pytanie o wizytę");
            PhoneScreen.Tap("Wyślij wiadomość");
            Assert.Contains(Platform.TakePrinted(), l => l == "[alert] Temat i treść powinny być uzupełnione");
            Assert.IsType<ContactPage>(Platform.TopPage);

            Type("Treść wiadomości", "Czy mogę przełożyć wizytę?");
            PhoneScreen.Tap("Wyślij wiadomość");
            Assert.IsType<ContactSuccessPage>(Platform.TopPage);
            // The message reaches the server's outbox tagged with the PESEL of the logged-in
            // account.
            Assert.Contains(ServerHost.Outbox, l => l.Contains("(PESEL 85031201837): Czy mogę przełożyć wizytę?"));
        }

        [Fact]
        public async Task The_password_changes_only_with_the_right_current_one_and_matching_new_ones_and_the_new_one_then_logs_in()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var settings = Loaded();

            // Each refusal leaves the password as it was, so the same current password works in
            // the next call. The wrong current password is checked before the two new ones are
            // compared, and the comparison comes before the strength check.
            Assert.Equal("[alert] Wpisz poprawne aktualne hasło.", ChangePassword(settings, "Zle123!x", "Nowe123!x", "Nowe123!x"));
            Assert.Equal("[alert] Hasła są różne.", ChangePassword(settings, StandInServer.Password, "Nowe123!x", "Inne123!x"));
            Assert.Equal("[alert] Użyj dużej litery i znaku specjalnego", ChangePassword(settings, StandInServer.Password, "slabe", "slabe"));
            Assert.Equal("[alert] Pomyślnie zmieniono hasło.", ChangePassword(settings, StandInServer.Password, "Nowe123!x", "Nowe123!x"));

            var login = SimpleIoc.Default.GetInstance<ILoginService>();
            // After the change the old password gets 401.
            Assert.Equal(401, (await login.Login(StandInServer.Pesel, TokenHelper.GenerateToken(StandInServer.Pesel, StandInServer.Password))).StatusNumber);
            Assert.True((await login.Login(StandInServer.Pesel, TokenHelper.GenerateToken(StandInServer.Pesel, "Nowe123!x"))).IsCorrect);
            // The session goes on with the new password until the next log-in.
            Assert.True((await login.GetAccountDetails(StandInServer.Pesel)).IsCorrect);
        }

        [Fact]
        public async Task The_email_changes_by_the_SMS_code_after_an_invalid_a_taken_address_and_a_wrong_code_are_refused()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var settings = Loaded();

            settings.NewEmail = "jan.nowy@";
            // The email checks run in order: format first, then whether the address is taken.
            Assert.Equal("[alert] Wpisz poprawny adres e-mail", Run(() => settings.ConfirmEmailCommand.Execute("sms")).Single());
            settings.NewEmail = "piotr.nowak@example.pl";
            Assert.Equal("[alert] Podany email jest już zarejestrowany.", Run(() => settings.ConfirmEmailCommand.Execute("sms")).Single());

            settings.NewEmail = "jan.nowy@example.pl";
            Platform.Input.Add("000000");
            Assert.Contains(Run(() => settings.ConfirmEmailCommand.Execute("sms")), l => l.StartsWith("[alert] Błąd parametru") && l.Contains("Nieprawidłowy kod SMS"));

            var sent = ServerHost.Outbox.Count;
            // The command is started before the code is queued, because the code exists only once
            // the request has sent the SMS; the prompt then takes it from the queue.
            Platform.Run(() => settings.ConfirmEmailCommand.Execute("sms"));
            // Passing the count from before the command makes SmsCode read only an SMS sent after
            // it.
            Platform.Input.Add(SmsCode(sent));
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l == "[alert] Zmieniono adres email.");
            Assert.Equal("jan.nowy@example.pl", settings.User.email);
        }

        [Fact]
        public async Task A_phone_change_is_refused_when_empty_invalid_taken_or_for_an_unknown_account()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var settings = Loaded();

            // The seeded phone is confirmed already, so no SMS is asked for.
            Assert.Empty(Run(() => settings.ConfirmPhoneCommand.Execute(null)));
            // The checks run in order: empty, then malformed, then a number already in use.
            Assert.Equal("[alert] Wpisz numer telefonu.", ChangePhone(settings, ""));
            Assert.Equal("[alert] Nieprawidłowy numer", ChangePhone(settings, "12345"));
            Assert.Equal("[alert] Podany nr już istnieje.", ChangePhone(settings, "600300400"));
            server.Settings.Pesel = "92071403125";
            Assert.Equal("[alert] Nie znaleziono użytkownika.", ChangePhone(settings, "600999888"));
        }

        /// <summary>A new SettingsViewModel with the account loaded.</summary>
        private static SettingsViewModel Loaded()
        {
            // Discards earlier output so later checks see only what the settings print.
            Platform.TakePrinted();
            var settings = StandInServer.Create<SettingsViewModel>();
            // Waits for the account to load; without a loaded PESEL the commands below have no
            // account to act on.
            Platform.WaitIdle();
            Assert.NotNull(settings.User?.pesel);
            return settings;
        }

        /// <summary>Runs the action on the UI thread; returns the alerts and prompts it printed.</summary>
        private static string[] Run(Action action)
        {
            // Clears the output first, so the result holds only this action's lines.
            Platform.TakePrinted();
            Platform.Run(action);
            // Requests and async void methods are waited for, so a short quiet time is enough.
            Platform.WaitIdle(TimeSpan.FromMilliseconds(200));
            return Platform.TakePrinted().Where(l => l.StartsWith("[alert]") || l.StartsWith("[prompt]")).ToArray();
        }

        private static string ChangePassword(SettingsViewModel settings, string current, string password, string repeated)
        {
            settings.CurrentPassword = current;
            settings.NewPassword = password;
            settings.RepeatedPassword = repeated;
            // Single requires exactly one alert from each password attempt.
            return Run(() => settings.ChangePasswordCommand.Execute(null)).Single();
        }

        private static string ChangePhone(SettingsViewModel settings, string phone)
        {
            // The phone is read from the loaded User, so it is set there before the command.
            settings.User.phone = phone;
            return Run(() => settings.ChangePhoneCommand.Execute(null)).Single();
        }

        /// <summary>
        /// The "] " prefix and ":" suffix match the entry line shown with that placeholder, not
        /// other text holding the same words.
        /// </summary>
        private static void Type(string placeholder, string text)
            => Platform.Do($"type {PhoneScreen.Line(Platform.Show(), "] " + placeholder + ":")} {text}");

        /// <summary>The code of the first SMS the gateway stand-in sends after the first <paramref name="sent"/> messages.</summary>
        private static string SmsCode(int sent)
        {
            // Polls the outbox for up to ten seconds, every 50 ms, because the SMS arrives after
            // the request.
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                // Skipping the first sent messages ignores any SMS sent earlier in the test.
                var sms = ServerHost.Outbox.Skip(sent).FirstOrDefault(l => l.StartsWith("[SMS"));
                if (sms != null)
                    return Regex.Match(sms, @"Kod SMS: (\d+)").Groups[1].Value;
                Thread.Sleep(50);
            }
            throw new TimeoutException("no SMS was sent");
        }
    }
}
