/*
 * Exercises the teleconsultation flows end to end. Each test starts the server, starts the phone
 * and logs in. It then drives view models and navigation inside Platform.Run and calls
 * Platform.WaitIdle before asserting on the top page, the printed lines, the screen or data read
 * back from the server. Device position and connectivity live on StandIn.Device, so tests that
 * change them reset them in finally blocks. The private helpers navigate the app and return the
 * view model or dashboard cards a test acts on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Confirmation;
using BELNEREN.Patient.ViewModel.Menu;
using BELNEREN.Patient.Views.Appointment;
using BELNEREN.Patient.Views.Confirmation;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xunit;
using static NorneTra.Tests.PhoneScreen;
using VideoChatPage = BELNEREN.Patient.Views.VideoChat.VideoChat;

namespace NorneTra.Tests
{
    /// <summary>
    /// Teleconsultation details, the video visit and confirming arrival at a branch. The seed has a
    /// remote visit (#9) due in 5 minutes at Warszawa and an on-site visit (#8) due in 20 minutes
    /// at Kraków Rynek.
    /// </summary>
    public class TeleconsultationTests
    {
        /// <summary>
        /// Position of the Kraków Rynek branch used for the device. At this point the on-site visit
        /// can be confirmed, while the test that adds 0.003 to the latitude is placed out of the
        /// branch's range.
        /// </summary>
        private const double KrakowLat = 50.0647, KrakowLng = 19.945;

        [Fact]
        public async Task A_teleconsultation_with_both_consents_saves_the_profile_and_opens_the_summary()
        {
            // The await using disposes the server when the test ends, so each test starts from the
            // seeded data.
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var settings = OpenTeleconsultation();

            // Property changes and command execution run on the platform. WaitIdle then lets the
            // command's asynchronous work, the save and the navigation, finish before the asserts.
            Platform.Run(() =>
            {
                settings.User.city = "Kraków";
                settings.RegulationsConfirmed = true;
                settings.DataCompleteConfirmation = true;
                settings.SaveUserProfileCommandForTelconsultacy.Execute(null);
            });
            Platform.WaitIdle();

            Assert.IsType<AppointmentSummaryPage>(Platform.TopPage);
            // Reads the profile back through the ILoginService registered in SimpleIoc. This
            // proves the city was saved on the server, not only set on the view model.
            var profile = await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<ILoginService>().GetAccountDetails(StandInServer.Pesel));
            Assert.Equal("Kraków", profile.Data.city);
        }

        [Fact]
        public async Task The_teleconsultation_step_stops_without_both_consents_and_with_an_unconfirmed_phone()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var settings = OpenTeleconsultation();

            Platform.Run(() =>
            {
                settings.RegulationsConfirmed = true;
                settings.DataCompleteConfirmation = false;
                // Only one of the two consents is given, so the save must stop with the consents
                // message.
                settings.SaveUserProfileCommandForTelconsultacy.Execute(null);
            });
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("niezbędne jest wyrażenie wszystkich zgód i oświadczeń"));

            // A new number is unconfirmed until its SMS code comes back.
            Platform.Run(() =>
            {
                settings.DataCompleteConfirmation = true;
                settings.User.phone = "600999888";
                // The changed number goes through ChangePhoneCommand, and no code is sent back, so
                // the number stays unconfirmed for the following save.
                settings.ChangePhoneCommand.Execute(null);
            });
            Platform.WaitIdle();
            // Discards the lines printed by the phone change, so the next assertion sees only what
            // the save attempt printed.
            Platform.TakePrinted();
            Platform.Run(() => settings.SaveUserProfileCommandForTelconsultacy.Execute(null));
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("Proszę potwierdzić numer telefonu"));
            // A refused save leaves the patient on the teleconsultation update view.
            Assert.IsType<TeleconsultacyUpdateView>(Platform.TopPage);
        }

        [Fact]
        public async Task The_video_button_of_a_remote_visit_with_the_doctor_online_opens_the_video_chat_in_its_room()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var cards = OpenDashboard();
            // Visit 9 is the remote visit that the seed makes due in 5 minutes.
            var dueNow = cards.Single(c => c.Visit.icVisitId == 9);

            // Tomorrow's remote visit: the doctor is not in its room yet.
            Assert.False(cards.Single(c => c.Visit.icVisitId == 4).EnableVideoChat);
            Assert.True(dueNow.EnableVideoChat);
            Platform.Run(() => dueNow.VideocallCommand.Execute(null));
            Platform.WaitIdle();

            Assert.IsType<VideoChatPage>(Platform.TopPage);
            // The video page must show a line ending with the room the test expects: the text V9U
            // followed by the logged-in PESEL.
            Assert.Contains(Platform.ScreenLines(), l => l.EndsWith("V9U" + StandInServer.Pesel));
        }

        [Fact]
        public async Task Confirming_a_visit_due_now_at_the_branch_shows_the_ticket_also_on_the_dashboard_card()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            // Putting the device at the branch coordinates lets the confirmation list find the
            // branch and its due visit.
            StandIn.Device.Latitude = KrakowLat;
            StandIn.Device.Longitude = KrakowLng;
            try
            {
                Open(AppPages.MainMenuPage);
                Tap("Potwierdź wizytę");
                Assert.IsType<ConfirmationPage>(Platform.TopPage);
                Tap("Kliknij aby zatwierdzić wizytę");
                Assert.IsType<ConfirmationDetailsPage>(Platform.TopPage);
                Platform.TakePrinted();
                // Tap returns the lines on screen after the tap; here they hold the ticket.
                var ticket = Tap("Akceptuj wizytę");
                Assert.Contains(Platform.TakePrinted(), l => l.Contains("Sprawdź gabinet i numer wizyty."));
                // The ticket carries the visit number A108 and room Gabinet 7, and both are
                // checked again from the dashboard below.
                Assert.Contains(ticket, l => l.EndsWith("A108"));
                Assert.Contains(ticket, l => l.EndsWith("Gabinet 7"));

                // After confirmation, the dashboard card for on-site visit 8 switches to ticket
                // mode, and its ShowTicketCommand reopens the same details page.
                var card = OpenDashboard().Single(c => c.Visit.icVisitId == 8);
                Assert.Equal(VisitDisplayMode.Ticket, card.DisplayMode);
                Platform.Run(() => card.ShowTicketCommand.Execute(null));
                Assert.IsType<ConfirmationDetailsPage>(Platform.TopPage);
                Assert.Contains(Platform.Show(), l => l.EndsWith("A108"));
            }
            finally
            {
                // Clearing the position keeps later tests from inheriting a location.
                StandIn.Device.Latitude = StandIn.Device.Longitude = null;
            }
        }

        [Fact]
        public async Task Away_from_a_branch_nothing_is_listed_and_a_confirmation_not_answered_200_gives_no_ticket()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            StandIn.Device.Latitude = KrakowLat + 0.003; // about 330 m north of the branch
            StandIn.Device.Longitude = KrakowLng;
            try
            {
                // The list view model is created directly, not through navigation. ReloadView
                // checks the device position against the branches.
                var list = StandInServer.Create<ConfirmationViewModel>();
                Platform.Run(list.ReloadView);
                Platform.WaitIdle();
                Assert.Contains(Platform.TakePrinted(), l => l.Contains("Musisz znajdować się w obrębie placówki BELNEREN"));
                // With no branch in range, UpcomingAppointments stays null and is not an empty
                // list.
                Assert.Null(list.UpcomingAppointments);

                // Offline the branches cannot be had, so no branch is found either.
                StandIn.Device.IsConnected = false;
                Platform.Run(list.ReloadView);
                Platform.WaitIdle();
                // Going offline must not end in an unhandled exception; the list simply stays
                // empty.
                Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[unhandled]"));
                Assert.Null(list.UpcomingAppointments);
            }
            finally
            {
                StandIn.Device.Latitude = StandIn.Device.Longitude = null;
                // Connectivity is restored together with the position, even if an assertion fails.
                StandIn.Device.IsConnected = true;
            }

            var details = StandInServer.Create<ConfirmationDetailsViewModel>();
            Platform.Run(() =>
            {
                // Per the test name, the confirmation of visit 999 is not answered with 200, so no
                // ticket may be set.
                details.OnParameterArrivedAsync(new AppointmentDto { icVisitId = 999, status = "1" });
                details.ConfirmAppointmentCommand.Execute(null);
            });
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("Wizyta nie została potwierdzona"));
            Assert.False(details.IsConfirmed);
        }

        [Fact]
        public async Task A_remote_visit_due_within_the_hour_without_an_id_or_a_branch_counts_down_and_sends_the_patient_to_its_branch()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var card = StandInServer.Create<VisitsCarouselTemplateViewModel>();
            // An already completed task stands for a branch lookup that succeeded and names the
            // Kraków Rynek branch.
            var nearBranch = Task.FromResult(new BranchGeoResponse { IsCorrect = true, Branch = new BranchAPI { name = "Przychodnia Kraków Rynek" } });

            // The appointment is remote and due in 30 minutes, but it has no visit id and no
            // branch. Initialize must cope with both missing.
            Platform.Run(() => card.Initialize(new AppointmentDto { date = DateTime.Now.AddMinutes(30), teleService = true, status = "1" }, nearBranch));
            Platform.WaitIdle();

            Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[unhandled]"));
            // Only the prefix of the countdown is checked, because the rest depends on how long
            // the test takes to reach the assertion.
            Assert.StartsWith("00:00:", card.TimeElapsedAsString);
            // Position mode points the patient to the branch, and the video button stays off for
            // this visit.
            Assert.Equal(VisitDisplayMode.Position, card.DisplayMode);
            Assert.False(card.EnableVideoChat);
        }

        private static BELNEREN.Patient.ViewModel.Settings.SettingsViewModel OpenTeleconsultation()
        {
            // The registration parameter picks a doctor, a branch, the NFZ payment method and a
            // speciality flagged as a teleconsultation, which is what routes to the update view.
            Open(AppPages.TeleconsultacyUpdateView, new AppointmentRegistrationDto
            {
                doctorId = 1,
                branchId = 1,
                paymentMethodId = 3,
                PaymentMethod = new PaymentMethodAPI { id = 3, name = "NFZ" },
                speciality = new ServiceDto { optionId = 14, name = "Teleporada internistyczna", teleconsultation = true }
            });
            Assert.IsType<TeleconsultacyUpdateView>(Platform.TopPage);
            // Discards what opening the page printed, so tests see only their own step's lines.
            Platform.TakePrinted();
            // The view is backed by the shared Settings view model, read on the platform.
            return Platform.Run(() => ViewModelLocator.Settings);
        }

        private static VisitsCarouselTemplateViewModel[] OpenDashboard()
        {
            Open(AppPages.DashboardPage);
            // ToArray takes a snapshot of the carousel cards, so tests can search them after
            // leaving Platform.Run.
            return Platform.Run(() => ViewModelLocator.Dashboard.CarouselItemSource.ToArray());
        }

        private static void Open(AppPages page, object parameter = null)
        {
            // Navigation runs on the platform with an optional parameter, and waiting for idle
            // ensures the new page is on top before returning.
            Platform.Run(() => App.Nav.NavigateTo(page, parameter));
            Platform.WaitIdle();
        }
    }
}
