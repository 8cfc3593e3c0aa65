/*
 * Covers the dashboard after a log-in through the form: the greeting, the pending visits, the
 * offer tiles and the menu. It also covers refreshes that fail, switching to the child's account
 * and back, and logging out. Most steps go through the screen helpers Tap and Line from
 * PhoneScreen, which take and return screen lines. Account state is read back from
 * server.Settings. LogInThroughTheForm is internal so other test classes can reuse it; it first
 * clears modal pages and returns to the root, so it works from whatever page an earlier step left
 * open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.MyOffers;
using BELNEREN.Patient.Views.Contact;
using BELNEREN.Patient.Views.Login;
using BELNEREN.Patient.Views.Menu;
using BELNEREN.Patient.Views.MyOffers;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xamarin.Forms;
using Xunit;
using static NorneTra.Tests.PhoneScreen;

namespace NorneTra.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// The child's PESEL, which server.Settings.Pesel must hold after switching to the child.
        /// </summary>
        private const string Child = "15262004626";

        [Fact]
        public async Task After_log_in_the_dashboard_greets_once_lists_the_pending_visits_and_the_menu_opens_the_offers()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();

            var screen = LogInThroughTheForm();

            Assert.IsType<DashboardPage>(Platform.TopPage);
            // Assert.Single checks that the greeting appears exactly once on the screen.
            Assert.Single(screen, l => l.EndsWith(". Witaj, Jan"));
            Assert.Contains(screen, l => l.Contains("Anna Nowicka"));
            Assert.Contains(screen, l => l.Contains("Marek Lewandowski"));
            // That doctor's visit belongs to the child, so it must not show on the parent's
            // dashboard.
            Assert.DoesNotContain(screen, l => l.Contains("Tomasz Wiśniewski"));
            Assert.Contains(screen, l => l.Contains("[szczepienia]"));
            // Output is drained first, so each offer tap's check sees only the address that tap
            // opened.
            Platform.TakePrinted();
            Tap(screen, "[pakiet-senior]");
            Assert.Contains("[open] https://clinic.example/pakiety/senior", Platform.TakePrinted());
            Tap(screen, "[szczepienia]");
            Assert.Contains("[open] https://clinic.example/szczepienia", Platform.TakePrinted());

            // Each Tap returns the next screen, so the menu screen feeds straight into the "Moje
            // oferty" tap.
            screen = Tap(Tap(screen, "[menu]"), "Moje oferty");
            Assert.IsType<OfferListPage>(Platform.TopPage);
            Assert.Contains(screen, l => l.Contains("[item] [pakiet-senior]"));
            Platform.TakePrinted();
            Tap(screen, "[item] [szczepienia]");
            Assert.Contains("[open] https://clinic.example/szczepienia", Platform.TakePrinted());

            Platform.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().GoForward(AppPages.ContactPage));
            Assert.IsType<ContactPage>(Platform.TopPage);
        }

        [Fact]
        public async Task A_refresh_that_cannot_load_keeps_the_visits_and_the_offers_stay_empty_and_a_refresh_stops_the_old_cards_clocks()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            LogInThroughTheForm();
            var dashboard = Platform.Run(() => ViewModelLocator.Dashboard);
            // The card objects are kept so the test can check later that an offline refresh keeps
            // them and a later refresh replaces them.
            var cards = Platform.Run(() => dashboard.CarouselItemSource.ToArray());

            StandIn.Device.IsConnected = false;
            Platform.Run(dashboard.RefreshDashboard);
            Platform.WaitIdle();
            // An offline refresh must leave the same cards in place.
            Assert.Equal(cards, Platform.Run(() => dashboard.CarouselItemSource.ToArray()));
            StandIn.Device.IsConnected = true;
            // The device reports a connection, but the server address cannot be reached, so the
            // offers load fails without being offline.
            server.Settings.ServerUrl = StandInServer.Unreachable;
            var offers = StandInServer.Create<OfferListViewModel>();
            Platform.Run(offers.OnPrepareView);
            Platform.WaitIdle();
            Assert.Empty(offers.Ads);
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[unhandled]"));

            // A new set of cards replaces the old ones, whose countdowns then stand still.
            server.Settings.ServerUrl = server.Url;
            Platform.Run(dashboard.RefreshDashboard);
            Platform.WaitIdle();
            // Only a card whose visit is not on premises is used for the countdown check.
            var remote = cards.First(c => !c.Visit.onPremiseService);
            var shown = remote.TimeElapsedAsString;
            // The 2.5-second wait gives a running countdown time to change its text; the old
            // card's text must stay the same.
            await Task.Delay(2500);
            Assert.Equal(shown, remote.TimeElapsedAsString);
        }

        [Fact]
        public async Task Switching_to_the_child_and_back_changes_the_active_pesel_and_the_dashboard()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            var screen = LogInThroughTheForm();

            // Action sheet choice "1" is the child; the parent's PESEL moves to ParentPesel and
            // Subaccount is set.
            screen = SwitchAccount(screen, "1");
            Assert.Equal(Child, server.Settings.Pesel);
            Assert.True(server.Settings.Subaccount);
            Assert.Equal(StandInServer.Pesel, server.Settings.ParentPesel);
            Assert.Contains(screen, l => l.EndsWith(". Witaj, Zofia"));
            Assert.Contains(screen, l => l.Contains("Tomasz Wiśniewski"));
            Assert.DoesNotContain(screen, l => l.Contains("Anna Nowicka"));

            screen = Tap(screen, "[menu]");
            // The child account's menu leaves out the management of children's accounts.
            Assert.DoesNotContain(screen, l => l.Contains("Zarządzanie kontami dzieci"));
            Platform.TakePrinted();
            screen = SwitchAccount(Tap(screen, "[arrow_white]"), "2");
            // The action sheet lists the parent as choice 2.
            Assert.Contains("  2. Jan Kowalski", Platform.TakePrinted());
            Assert.Equal(StandInServer.Pesel, server.Settings.Pesel);
            Assert.False(server.Settings.Subaccount);
            Assert.Contains(screen, l => l.Contains("Anna Nowicka"));
        }

        [Fact]
        public async Task Logging_out_of_a_switched_account_clears_the_settings_and_shows_the_log_in_form()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            var screen = SwitchAccount(LogInThroughTheForm(), "1");

            screen = Tap(Tap(screen, "[menu]"), "Wyloguj");

            Assert.IsType<LoginPage>(Platform.TopPage);
            Assert.Contains(screen, l => l.Contains("[button] Zaloguj się"));
            // Logging out of the child's account must clear the PESEL, the parent's PESEL and the
            // token, and unset Subaccount.
            Assert.True(string.IsNullOrEmpty(server.Settings.Pesel));
            Assert.True(string.IsNullOrEmpty(server.Settings.ParentPesel));
            Assert.True(string.IsNullOrEmpty(server.Settings.Token));
            Assert.False(server.Settings.Subaccount);
        }

        /// <summary>From the log-in page (the app's root), logs in as the seeded parent through the form.</summary>
        internal static IReadOnlyList<string> LogInThroughTheForm()
        {
            Platform.Run(() =>
            {
                // Modal pages are popped until none remain; GoToRoot then brings the log-in page
                // to the top.
                while (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                    Application.Current.MainPage.Navigation.PopModalAsync(false);
                SimpleIoc.Default.GetInstance<INavigationService>().GoToRoot();
            });
            var screen = Platform.Show();
            // Line gives each field's element number from the screen captured before typing.
            Platform.Execute($"type {Line(screen, "[entry] PESEL")} {StandInServer.Pesel}");
            Platform.Execute($"type {Line(screen, "[entry] Hasło")} {StandInServer.Password}");
            // The tap's resulting screen is returned, so the caller starts on the dashboard.
            return Platform.Do($"tap {Line(screen, "[button] Zaloguj się")}");
        }

        /// <summary>From the dashboard: the menu's account switch, answering the action sheet with the given choice.</summary>
        private static IReadOnlyList<string> SwitchAccount(IReadOnlyList<string> dashboard, string choice)
        {
            var menu = Tap(dashboard, "[menu]");
            // The answer is queued before the tap, so the action sheet that the tap opens finds it
            // already waiting.
            Platform.Input.Add(choice);
            return Tap(menu, "Przełącz na inne konto");
        }
    }
}
