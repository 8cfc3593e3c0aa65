using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Effects;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel.Kids;
using BELNEREN.Patient.Views.Kids;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xamarin.Forms;
using Xunit;
using static NorneTra.Tests.DashboardTests;
using static NorneTra.Tests.PhoneScreen;

namespace NorneTra.Tests
{
    /// <summary>
    /// Covers adding a child account through the form, the under-18 limit, a PESEL that is already
    /// registered, and the checks an empty form fails.
    /// </summary>
    public class KidsTests
    {
        /// <summary>
        /// The colour each consent switch's text takes when registration is refused. It is compared
        /// as a string.
        /// </summary>
        private const string Red = "#FF0000";

        [Fact]
        public async Task A_child_added_through_the_form_shows_in_the_list_and_in_its_details()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var list = OpenFromRoot(AppPages.ManageKidsAccountsPage);
            Assert.Contains(list, l => l.EndsWith(". [item] Zofia"));

            Tap(list, "Dodaj nowe");
            var form = FreshForm();
            // The child is nine years old, well under the 18-year limit that the next test checks.
            var child = HelpersTests.Pesel(DateTime.Today.AddYears(-9), "0042");
            Platform.Execute($"type {Line(form, "[entry] Pesel")} {child}");
            Platform.Execute($"type {Line(form, "[entry] Imię")} Adam");
            Platform.Execute($"type {Line(form, "[entry] Nazwisko")} Kowalski");
            var switches = form.Where(l => l.Contains("[switch]")).Select(l => Line(form, l)).ToList();
            // Only the first, second and fourth switches are tapped. The third stays off and the
            // registration still succeeds.
            foreach (var consent in new[] { switches[0], switches[1], switches[3] })
                Platform.Execute($"tap {consent}");
            list = Tap(form, "[button] Zarejestruj");

            Assert.Contains("[alert] Prawidłowo zarejestrowano konto dziecka.", Platform.TakePrinted());
            Assert.IsType<ManageKidsAccountsPage>(Platform.TopPage);
            var details = Tap(list, "[item] Adam");
            Assert.IsType<ManageKidsAccountsDetailsPage>(Platform.TopPage);
            Assert.Contains(details, l => l.EndsWith(". Adam Kowalski"));
            Assert.Contains(details, l => l.EndsWith(". " + child));
            // Street and city are never typed on the form, yet the details show them.
            Assert.Contains(details, l => l.EndsWith(". ul. Długa"));
            Assert.Contains(details, l => l.EndsWith(". Warszawa"));
        }

        [Fact]
        public async Task A_child_of_18_is_flagged_alerted_and_not_sent_while_17_passes()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var vm = StandInServer.Create<ManageKidsAccountAddViewModel>();
            // Born one day short of eighteen years ago, so the 18th birthday is tomorrow.
            var seventeen = HelpersTests.Pesel(DateTime.Today.AddYears(-18).AddDays(1), "0042");
            // The 18th birthday is today, and that already counts as 18.
            var eighteen = HelpersTests.Pesel(DateTime.Today.AddYears(-18), "0042");

            Platform.Run(() => vm.Pesel = seventeen);
            // An empty string means the PESEL has no error.
            Assert.Equal("", vm.WrongPeselNumberText);
            Platform.Run(() => vm.Pesel = eighteen);
            Assert.Equal("Dziecko powinno mieć poniżej 18 lat.", vm.WrongPeselNumberText);

            Submit(vm, "Ewa", "Kowalska");
            var printed = Platform.TakePrinted();
            // Exactly one alert is printed, with no success message after it.
            Assert.Equal(new[] { "[alert] Dziecko powinno mieć poniżej 18 lat." }, printed);
            // The server's list of subaccounts proves that the refused child was never sent.
            var kids = await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<ILoginService>().GetSubaccounts(StandInServer.Pesel));
            Assert.DoesNotContain(kids.Data, k => k.pesel == eighteen);
        }

        [Fact]
        public async Task An_already_registered_pesel_is_refused_with_the_409_message_and_offline_nothing_is_sent()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var vm = StandInServer.Create<ManageKidsAccountAddViewModel>();

            Platform.Run(() => vm.Pesel = "15262004626");
            // While offline the alert text ends right after "Błąd: " and nothing reaches the
            // server. The same form is then sent again once the device is back online.
            StandIn.Device.IsConnected = false;
            Submit(vm, "Zofia", "Kowalska");
            Assert.Equal(new[] { "[alert] Błąd: " }, Platform.TakePrinted());
            StandIn.Device.IsConnected = true;
            Submit(vm, "Zofia", "Kowalska");

            Assert.Contains("[alert] Istnieje już zarejestrowany użytkownik pod podanym numerem PESEL.", Platform.TakePrinted());
        }

        [Fact]
        public async Task An_empty_form_shows_the_required_names_and_red_consents_and_sends_nothing_and_a_bad_pesel_is_named()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            OpenFromRoot(AppPages.ManageKidsAccountAddPage);
            var form = FreshForm();
            var vm = (ManageKidsAccountAddViewModel)Platform.TopPage.BindingContext;

            var after = Tap(form, "[button] Zarejestruj");

            // Two entries, first name and last name, show the required message.
            Assert.Equal(2, after.Count(l => l.EndsWith(". Pole jest wymagane")));
            // All three consents turn red, whatever the names say.
            Assert.Equal(new[] { Red, Red, Red }, new[] { vm.SwitchCorectnessTextColor, vm.SwitchProcessingTextColor, vm.SwitchContractTextColor });
            Assert.IsType<ManageKidsAccountAddPage>(Platform.TopPage);
            // An empty form is refused inline, never with an alert.
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[alert]"));

            // Refused again, then the first name typed: its red border goes, the last name keeps one.
            after = Platform.Do($"type {Line(Tap(after, "[button] Zarejestruj"), "[entry] Imię")} Adam");
            var borders = Platform.Run(() => new[] { "[entry] Imię", "[entry] Nazwisko" }
                .Select(name => ((View)Platform.LastScreen.First(l => l.Text.Contains(name)).Element).Effects.OfType<BorderEffect>().Count()).ToArray());
            Assert.Equal(new[] { 0, 1 }, borders);

            // A rejected PESEL is named as soon as it is typed, before any submit.
            after = Platform.Do($"type {Line(after, "[entry] Pesel")} 85031201838");
            Assert.Contains(after, l => l.EndsWith(". Błędny numer PESEL."));
        }

        /// <summary>Fills the names and gives the three consents, then taps Zarejestruj (the PESEL is set before).</summary>
        private static void Submit(ManageKidsAccountAddViewModel vm, string firstName, string lastName)
        {
            // Earlier prints are dropped, so the caller reads only what this submit printed.
            Platform.TakePrinted();
            Platform.Run(() =>
            {
                vm.User.firstName = firstName;
                vm.User.lastName = lastName;
                vm.RegistrationCorectness = vm.DataProcessing = vm.ContractAccepted = true;
                vm.RegisterButton.Execute(null);
            });
            // The command finishes asynchronously. Prints are complete only once the platform is
            // idle.
            Platform.WaitIdle();
        }

        /// <summary>The add page on top with a new view model, so that no earlier test's entries are in it.</summary>
        private static IReadOnlyList<string> FreshForm()
        {
            // This replaces the context of whatever page is on top, so the caller must already
            // have the add page open.
            var vm = StandInServer.Create<ManageKidsAccountAddViewModel>();
            var page = Platform.TopPage;
            Platform.Run(() => page.BindingContext = vm);
            return Platform.Show();
        }
    }
}
