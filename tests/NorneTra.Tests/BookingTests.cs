/*
 * Drives the booking flow as a user would. The app is reset through its own navigation and
 * ViewModelLocator, then lines of the rendered screen are tapped by their text. Some view models
 * are also fed parameters directly from Platform.Run. Slot builds a complete registration from the
 * server's real services, doctors, branches and free schedule slots, so summary and calendar tests
 * start from data the server accepts. Outcomes are read from the top page, from printed output
 * drained by Platform.TakePrinted, from the calendar view model's state, and from the server's
 * pending visits and schedules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.DataServices;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Appointment;
using BELNEREN.Patient.Views.Appointment;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace NorneTra.Tests
{
    /// <summary>Booking a visit on the phone: the three routes to the payment page, the calendar, the summary and paying.</summary>
    public class BookingTests
    {
        /// <summary>
        /// The child's PESEL, set as the active account to test what the server applies under the
        /// parent's session.
        /// </summary>
        private const string Child = "15262004626";
        /// <summary>
        /// The screen most recently shown; Tap reads it and replaces it with the result, so a test
        /// must call Open before its first Tap. xUnit creates a new instance for each test, so the
        /// field never carries over between tests.
        /// </summary>
        private IReadOnlyList<string> screen;

        private static T Get<T>() => SimpleIoc.Default.GetInstance<T>();

        /// <summary>The server and the app with a logged-in patient.</summary>
        private static StandInServer Start()
        {
            var server = StandInServer.Start();
            // The patient is logged in before the phone starts, so the app comes up with a
            // session.
            server.LogIn();
            server.StartPhone();
            return server;
        }

        /// <summary>A fresh booking (the app's own reset) with <paramref name="page"/> on top of the log-in page.</summary>
        private async Task Open(AppPages page, object parameter = null)
        {
            // The whole reset runs on the UI thread. It pops to the log-in page without animation,
            // clears the booking state with ResetAppointment, then opens the requested page.
            await Platform.InvokeAsync(async () =>
            {
                await Application.Current.MainPage.Navigation.PopToRootAsync(false);
                ViewModelLocator.ResetAppointment();
                Get<INavigationService>().NavigateTo(page, parameter);
            });
            screen = Platform.Show();
            // Output from opening the page is discarded, so AssertPrinted later sees only what the
            // taps print.
            Platform.TakePrinted();
        }

        /// <summary>Taps the <paramref name="nth"/> line of the screen that shows <paramref name="text"/>.</summary>
        private void Tap(string text, int nth = 0)
        {
            // The first screen line is skipped when matching. nth counts matching lines from zero,
            // and ElementAt throws if there are fewer.
            var line = screen.Skip(1).Where(l => l.Contains(text)).ElementAt(nth);
            // The element number is the text before the first '.': for the line " 3. [map] route
            // of 4 points", the command sent is "tap 3".
            screen = Platform.Do("tap " + line.Substring(0, line.IndexOf('.')).Trim());
        }

        /// <summary>
        /// AssertPrinted drains the printed output, so one message can be asserted only once.
        /// </summary>
        private static void AssertPrinted(string text) => Assert.Contains(Platform.TakePrinted(), l => l.Contains(text));

        /// <summary>The registration the calendar received (the payment page passes it on unchanged).</summary>
        private static AppointmentRegistrationDto AtCalendar()
        {
            Assert.IsType<AppointmentCalendarPage>(Platform.TopPage);
            // The test reads the registration from the calendar's view model only after confirming
            // that the calendar page is on top.
            return ViewModelLocator.AppointmentCalendar.AppointmentTransport;
        }

        [Fact]
        public async Task By_service_the_booking_reaches_payment_with_the_service_branch_and_doctor_chosen()
        {
            await using var server = Start();
            await Open(AppPages.AppointmentSelectPage);
            // The first "Wybierz" button starts the route by service; index 1 starts the route by
            // branch and index 2 the route by doctor.
            Tap("[button] Wybierz");
            Tap("Wybierz lekarza");
            // Asking for a doctor before a service and branch are picked prints this message
            // instead of moving on.
            AssertPrinted("Wybierz usługę oraz placówkę.");

            Tap("Wybierz usługę");
            Tap("Internista");
            Assert.Contains(screen, l => l.Contains("[button] Dowolny oddział"));
            Tap("Dowolny oddział");
            Assert.Contains(screen, l => l.Contains("[item] Dowolny oddział"));
            Tap("Marszałkowska");
            Tap("Wybierz lekarza");
            Tap("Marek Lewandowski");
            Assert.IsType<AppointmentSelectPaymentPage>(Platform.TopPage);
            Tap("Płacę sam");

            var booking = AtCalendar();
            // These ids are the seeded service option, branch and doctor that the taps above
            // chose.
            Assert.Equal(11, booking.speciality.optionId);
            Assert.Equal(1, booking.branchId);
            Assert.Equal(4, booking.doctorId);
            Assert.False(booking.IsAnyBranch);
        }

        [Fact]
        public async Task At_any_branch_a_doctor_without_free_hours_is_picked_and_the_booking_reaches_payment()
        {
            await using var server = Start();
            // Setting each To equal to its From leaves doctor 4 with empty hour ranges, so the
            // doctor has no free hours.
            foreach (var hours in server.Db.Doctors.Single(d => d.Id == 4).Hours)
                hours.To = hours.From;
            await Open(AppPages.AppointmentSelectPage);
            Tap("[button] Wybierz");
            Tap("Wybierz usługę");
            Tap("Internista");
            Tap("Wybierz lekarza");
            Tap("Marek Lewandowski");

            // The test checks that picking a doctor without hours at any branch raises no
            // unhandled exception.
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[unhandled]"));
            Assert.IsType<AppointmentSelectPaymentPage>(Platform.TopPage);
        }

        [Fact]
        public async Task Offline_the_booking_steps_stay_open_without_what_they_could_not_load()
        {
            await using var server = Start();
            var doctors = StandInServer.Create<AppointmentDoctorInfiniteViewModel>();
            // The doctor list is loaded while still online, for a service at any branch.
            Platform.Run(() => doctors.OnParameterArrivedAsync(new MakeAppointmentCarryModel
            {
                AppointmentRegistrationDto = new AppointmentRegistrationDto { speciality = new ServiceDto { id = 1, optionId = 11, name = "Internista" } },
                IsAnyBranch = true
            }));
            Platform.WaitIdle();
            // The list is padded with copies of its first doctor, so the load-more call below runs
            // against a full page.
            doctors.FullDoctorsList.AddRange(Enumerable.Repeat(doctors.FullDoctorsList[0], 8)); // a full first page
            await Open(AppPages.AppointmentSelectPage);
            Tap("[button] Wybierz");
            Tap("Wybierz usługę");

            // Everything from here on runs with the device offline.
            StandIn.Device.IsConnected = false;
            Tap("Internista");
            Platform.Run(() => doctors.LoadMoreCommand.Execute(null));
            Platform.WaitIdle();
            // Opens the selected-doctor page for doctor id 3 while offline; the page must still
            // open after printing the connection-error alert.
            Platform.Run(() => Get<INavigationService>().NavigateTo(AppPages.AppointmentDoctorSelectPage, 3L));
            Platform.WaitIdle();

            var printed = Platform.TakePrinted();
            Assert.DoesNotContain(printed, l => l.StartsWith("[unhandled]"));
            Assert.Contains("[alert] Błąd połączenia.", printed);
            Assert.IsType<AppointmentDoctorSelectedPage>(Platform.TopPage);
        }

        [Fact]
        public async Task The_search_pages_list_everything_for_no_search_text_and_again_once_it_is_cleared()
        {
            await using var server = Start();
            // The full lists fetched straight from the services are the baseline that each search
            // must reproduce when the search text is empty.
            var services = (await Get<IServiceDataApiService>().GetAllServices()).Data;
            var branches = (await Get<IBranchService>().GetAllBranches()).Data;
            var doctors = (await Get<IDoctorService>().GetAllDoctors()).Data.content;
            var serviceSearch = StandInServer.Create<AppointmentServiceSearchViewModel>();
            var branchSearch = StandInServer.Create<AppointmentBranchSearchViewModel>();
            var doctorPick = StandInServer.Create<AppSearchSelDoctorViewModel>();
            var payerSearch = StandInServer.Create<AppointmentInsuranceSearchViewModel>();
            Platform.Run(() =>
            {
                serviceSearch.OnParametersArrived(new ObservableCollection<ServiceDto>(services));
                serviceSearch.SearchCommand.Execute(null);
                branchSearch.OnParametersArrived(new ObservableCollection<BranchAPI>(branches));
                branchSearch.SearchCommand.Execute(null);
                doctorPick.OnParametersArrived(new ObservableCollection<DoctorDto>(doctors));
                doctorPick.SearchCommand.Execute(null);
                // A registration with no payers leaves nothing to list, and typing "med"
                // afterwards must not make payers appear.
                payerSearch.OnParametersArrived(new AppointmentRegistrationDto()); // no payers came
                payerSearch.SearchCommand.Execute(null);
                payerSearch.SearchedText = "med";
            });
            Assert.Equal(services.Count, serviceSearch.Services.Count);
            Assert.Equal(branches.Count, branchSearch.Branches.Count);
            Assert.Equal(doctors.Count, doctorPick.Doctors.Count);
            Assert.Empty(payerSearch.InsurancePayers);

            var doctorSearch = StandInServer.Create<AppointmentDoctorSearchViewModel>();
            // OnPrepareViewAsync loads the doctors itself, and WaitIdle lets that load finish
            // before searching.
            Platform.Run(doctorSearch.OnPrepareViewAsync);
            Platform.WaitIdle();
            // "ziel" narrows the list to one doctor; clearing the text must bring back every
            // doctor again.
            Platform.Run(() => doctorSearch.SearchedText = "ziel");
            Assert.Single(doctorSearch.Doctors);
            Platform.Run(() => doctorSearch.SearchedText = "");
            Assert.Equal(doctors.Count, doctorSearch.Doctors.Count);
        }

        [Fact]
        public async Task By_branch_on_the_map_the_route_is_drawn_and_the_booking_reaches_payment()
        {
            await using var server = Start();
            await Open(AppPages.AppointmentSelectPage);
            // A GPS fix is set before the map opens, so a route from the device to the branch can
            // be drawn.
            Platform.Execute("gps 52.25 21.0");
            Tap("[button] Wybierz", 1);
            Tap("Oddziały");
            Tap("Floriańska");
            // The map is element 3, and its route has four points.
            Assert.Contains(screen, l => l.StartsWith(" 3. [map]") && l.Contains("route of 4 points"));
            Tap("Usługi");
            Tap("Dermatolog");
            Tap("Lekarze");
            Tap("Katarzyna Zielińska");
            Tap("Dalej");

            // Dermatology has no NFZ: its button gives way to the note.
            Assert.IsType<AppointmentSelectPaymentPage>(Platform.TopPage);
            // The test expects that the NFZ button is not shown for the chosen dermatology
            // service.
            Assert.DoesNotContain(screen, l => l.Contains("[button] NFZ"));
            Assert.Contains(screen, l => l.Contains("wybierz usługę nie oznaczoną jako NFZ"));
            Tap("Płacę sam");

            var booking = AtCalendar();
            Assert.Equal(13, booking.speciality.optionId);
            Assert.Equal(2, booking.branchId);
            Assert.Equal(3, booking.doctorId);
        }

        [Fact]
        public async Task By_doctor_the_booking_reaches_payment_and_an_insurance_payer_with_a_message_goes_on_while_a_disabled_one_stops()
        {
            await using var server = Start();
            await Open(AppPages.AppointmentSelectPage);
            Tap("[button] Wybierz", 2);
            // Types the search text into element 2, the doctor search field.
            screen = Platform.Do("type 2 ziel");
            Tap("Katarzyna Zielińska");
            Tap("Zarejestruj wizytę");
            // Registering before a service and branch are chosen prints this message instead of
            // going on.
            AssertPrinted("Proszę wybrać placówkę i usługę");
            Tap("[button] Usługa");
            Tap("Dermatolog");
            Tap("Oddziały");
            // The branch list for this doctor and service leaves out the Marszałkowska branch.
            Assert.DoesNotContain(screen, l => l.Contains("Marszałkowska"));
            Tap("Floriańska");
            Tap("Zarejestruj wizytę");
            Assert.IsType<AppointmentSelectPaymentPage>(Platform.TopPage);

            Tap("Abonamenty/Płatnicy");
            // The first payer stops the booking: its page offers only a way back to the payer
            // list.
            Tap("MedPolisa");
            Tap("Powrót do listy płatników");
            Assert.IsType<AppointmentInsuranceSearchPage>(Platform.TopPage);
            // The second payer shows its referral message and lets the booking go on after
            // Akceptuj.
            Tap("Ubezpieczenia Plus");
            Assert.Contains(screen, l => l.Contains("Wymagane skierowanie od lekarza POZ."));
            Tap("Akceptuj");

            var booking = AtCalendar();
            Assert.Equal(13, booking.speciality.optionId);
            Assert.Equal(2, booking.branchId);
            Assert.Equal(3, booking.doctorId);
            // payerId is compared as a string, and "3" is the id of the payer accepted above.
            Assert.Equal("3", booking.payerId);
        }

        [Fact]
        public async Task The_steps_refuse_to_go_on_without_their_choices_and_a_service_without_doctors_has_no_dates()
        {
            await using var server = Start();
            await Open(AppPages.AppointmentSelectPage);

            // A fresh map view model with nothing chosen must refuse to go on and print this
            // message.
            Platform.Run(() => StandInServer.Create<AppointmentInstitutionMapViewModel>().NextButtonCommand.Execute(null));
            AssertPrinted("Proszę wybrać wszystkie możliwe opcje.");

            var doctors = StandInServer.Create<AppointmentDoctorInfiniteViewModel>();
            // Service 99 has no doctors on the server, so the list stays empty and the no-dates
            // message is printed.
            Platform.Run(() => doctors.OnParameterArrivedAsync(new MakeAppointmentCarryModel
            {
                AppointmentRegistrationDto = new AppointmentRegistrationDto { speciality = new ServiceDto { id = 99, optionId = 99, name = "Kardiolog" } },
                IsAnyBranch = true
            }));
            Platform.WaitIdle();
            AssertPrinted("Brak terminów");
            Assert.Empty(doctors.Doctors);
        }

        /// <summary>A registration as the calendar hands it to the summary: a free slot of the doctor at the branch, paid as chosen.</summary>
        private static async Task<AppointmentRegistrationDto> Slot(int optionId, long doctorId, long branchId, string payment, int index = 0)
        {
            // Single throws unless exactly one service has this option id.
            var service = (await Get<IServiceDataApiService>().GetAllServices()).Data.Single(s => s.optionId == optionId);
            var doctor = (await Get<IDoctorService>().GetDoctorProfile(doctorId)).Data;
            var branch = (await Get<IBranchService>().GetBranchById((int)branchId)).Data;
            // The search covers the next 21 days, starting tomorrow, at any hour, excluding NFZ
            // slots. The server must have at least index + 1 free slots in that range.
            var slots = await Get<IScheduleService>().GetSchedules(new ScheduleRequest
            {
                employeeId = (int)doctor.IcId, serviceOptionId = optionId, locationId = (int)branchId, facilityId = branch.facilityId,
                dateFrom = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), dateTo = DateTime.Today.AddDays(21).ToString("yyyy-MM-dd"),
                hourFrom = "00:00", hourTo = "23:59", nfz = false
            });
            // "Płacę sam" is built locally with no id, so paymentMethodId keeps its default. Any
            // other name must match exactly one of the service's payment methods for the seeded
            // PESEL.
            var method = payment == "Płacę sam"
                ? new PaymentMethodAPI { name = payment, comment = "" }
                : (await Get<IAppointmentService>().GetPaymentMethodsPerService(service, StandInServer.Pesel)).Data.Single(m => m.name == payment);
            return new AppointmentRegistrationDto
            {
                doctorId = doctorId, branchId = branchId, Branch = branch, Doctor = doctor.ToDoctorAPI(), speciality = service,
                schedule = slots.Data[index], PaymentMethod = method, paymentMethodId = method.id
            };
        }

        /// <summary>
        /// The server's current visits for the active account; bookings are checked here before and
        /// after.
        /// </summary>
        private static async Task<IList<AppointmentDto>> Pending() => (await Get<IAppointmentService>().GetCurrentAppointments()).Data;

        [Fact]
        public async Task Booking_in_cash_through_the_summary_adds_the_visit_to_the_dashboard_takes_the_slot_and_goes_to_the_calendar()
        {
            await using var server = Start();
            var booking = await Slot(11, 4, 1, "Płacę sam");
            Platform.Execute("gps 52.25 21.0");
            // The booking object itself is the page parameter, so what the summary shows comes
            // from Slot's data.
            await Open(AppPages.AppointmentSummaryPage, booking);
            Assert.Contains(screen, l => l.Contains("Marek Lewandowski"));
            Assert.Contains(screen, l => l.Contains("[map] 3 pins") && l.Contains("route of"));

            Tap("[calendar]");
            // Tapping the calendar icon prints the calendar entry with the slot's start time
            // formatted as yyyy-MM-dd HH:mm.
            AssertPrinted($"[calendar] Wizyta BELNEREN ul. Marszałkowska 100, Warszawa: {booking.schedule.startTime:yyyy-MM-dd HH:mm}");
            Tap("Gotówka");

            Assert.IsType<AppointmentRegisterStatusPage>(Platform.TopPage);
            Assert.Contains(screen, l => l.Contains("Wizyta została zamówiona."));
            Assert.Contains(await Pending(), v => v.date == booking.schedule.startTime && v.doctor.Id == 4 && v.payMethod.name == "Gotówka");
            // The schedule is queried again for the booked day alone; the booked start time must
            // be gone from it.
            var after = await Get<IScheduleService>().GetSchedules(new ScheduleRequest
            {
                employeeId = 504, serviceOptionId = 11, locationId = 1, facilityId = 101, hourFrom = "00:00", hourTo = "23:59",
                dateFrom = booking.schedule.startTime.Value.ToString("yyyy-MM-dd"), dateTo = booking.schedule.startTime.Value.ToString("yyyy-MM-dd")
            });
            Assert.DoesNotContain(after.Data, s => s.startTime == booking.schedule.startTime);
        }
        [Fact]
        public async Task An_online_booking_opens_its_payment_link_only_after_the_payment_terms_are_accepted()
        {
            await using var server = Start();
            var booking = await Slot(13, 3, 2, "Płatność online");
            await Open(AppPages.AppointmentSummaryPage, booking);
            Tap("Potwierdź");
            Assert.IsType<AppointmentRegisterStatusPage>(Platform.TopPage);

            // The payment link refuses to open until the payment terms are accepted.
            Tap("KLIKNIJ ABY DOKONAĆ PŁATNOŚCI");
            AssertPrinted("Musisz zaakceptować regulamin płatności");
            Tap("Zaakceptuj regulamin");
            Tap("Akceptuję regulamin");
            Tap("KLIKNIJ ABY DOKONAĆ PŁATNOŚCI");

            var visit = (await Pending()).Single(v => v.date == booking.schedule.startTime && v.doctor.Id == 3);
            Assert.True(visit.waitingOnlinePayment);
            // The opened address ends with the new visit's id, which is found among the pending
            // visits by date and doctor.
            AssertPrinted($"[open] {server.Url}/payments/{visit.id}");
        }

        [Fact]
        public async Task A_visit_waiting_for_payment_is_paid_from_its_dashboard_card()
        {
            await using var server = Start();
            await Open(AppPages.DashboardPage);
            // The dashboard's pay action opens the status page for the seeded visit with id 4, the
            // id the opened address must end with.
            Tap("[tap] Opłać");
            Assert.IsType<AppointmentRegisterStatusPage>(Platform.TopPage);
            Tap("Zaakceptuj regulamin");
            Tap("Akceptuję regulamin");
            Tap("KLIKNIJ ABY DOKONAĆ PŁATNOŚCI");
            AssertPrinted($"[open] {server.Url}/payments/4");
        }

        [Fact]
        public async Task The_summary_refuses_a_payment_method_the_service_lacks_and_bookings_over_the_visit_limits()
        {
            await using var server = Start();
            // On the child's account, with the parent's session: a pediatric visit is not paid online.
            server.Settings.Pesel = Child;
            // The summary holds the second free pediatric slot (index 1), so the direct
            // registration below can take the first slot without clashing with it.
            await Open(AppPages.AppointmentSummaryPage, await Slot(12, 2, 3, "Płacę sam", 1));
            Tap("Płać online");
            AssertPrinted("Sposób płatności niedostępny dla danej usługi");

            // The limits are looked up for the parent, so the server's 451 stops the child's third pediatric visit.
            Assert.True((await Get<IAppointmentService>().RegisterAppointment(await Slot(12, 2, 3, "Gotówka", 0))).IsCorrect);
            Tap("Gotówka");
            AssertPrinted("Twój limit 2 wizyt dla tej usługi został już wykorzystany.");
            Assert.IsType<AppointmentSummaryPage>(Platform.TopPage);

            // The parent holds one internist visit; a second fills the limit of two, so a third is not sent.
            server.Settings.Pesel = StandInServer.Pesel;
            // Booked slots drop out of the schedule, so the Slot call below gets index 0 as the
            // next free slot, not this one.
            Assert.True((await Get<IAppointmentService>().RegisterAppointment(await Slot(11, 4, 1, "Gotówka", 0))).IsCorrect);
            var pending = (await Pending()).Count;
            await Open(AppPages.AppointmentSummaryPage, await Slot(11, 4, 1, "Płacę sam"));
            Tap("Gotówka");
            AssertPrinted("Limit umówionych wizyt na tą usługę został wyczerpany.");
            // The count is unchanged, so the summary sent no registration once the limit was
            // reached.
            Assert.Equal(pending, (await Pending()).Count);

            // A summary that could not load its booking sends nothing.
            await Open(AppPages.AppointmentSummaryPage, new AppointmentRegistrationDto());
            // The command is run directly because the summary for an empty registration has
            // nothing usable to tap.
            Platform.Run(() => ViewModelLocator.AppointmentSummary.NextButtonCommand.Execute(null));
            Platform.WaitIdle();
            AssertPrinted("Nie zaznaczono poprawnie wszytkich elementów.");
        }

        [Fact]
        public async Task The_calendar_marks_the_days_with_free_hours_lists_a_day_s_hours_and_goes_on_only_with_an_hour()
        {
            await using var server = Start();
            var booking = await Slot(13, 3, 2, "Płacę sam");
            // With the schedule cleared, the calendar starts with no hour chosen, so Rezerwuj must
            // refuse at first.
            booking.schedule = null;
            await Open(AppPages.AppointmentCalendarPage, booking);
            // The month button uses the pl-PL month abbreviation.
            Assert.Contains(screen, l => l.EndsWith("[button] " + DateTime.Today.ToString("MMM yyyy", new CultureInfo("pl-PL")))); // the phone's Polish
            Tap("Rezerwuj");
            AssertPrinted("Nie zaznaczono wszystkich opcji");

            // Days with free hours end in "*". If none is shown, the calendar moves one month
            // forward first.
            if (!screen.Any(l => l.EndsWith("*")))
                Tap("[button] >");
            var day = screen.First(l => l.EndsWith("*"));
            // The text after "N. " is what gets tapped, so the day line is matched by its own
            // label.
            Tap(day.Substring(day.IndexOf('.') + 2));
            var hours = ViewModelLocator.AppointmentCalendar.AppointmentHours;
            Assert.NotEmpty(hours);
            Assert.All(hours, h => Assert.Equal(hours[0].startTime.Value.Date, h.startTime.Value.Date));
            // For a day line ending "] 15*", the number after "] " with the "*" trimmed is 15,
            // which must be the day of the listed hours.
            Assert.Equal(int.Parse(day.Substring(day.IndexOf(']') + 2).TrimEnd('*')), hours[0].startTime.Value.Day);

            Tap("[item]", 1);
            Tap("Rezerwuj");
            Assert.IsType<AppointmentSummaryPage>(Platform.TopPage);
            // The calendar writes the chosen hour into the same registration object that Open
            // passed in, so the second hour item is that very object.
            Assert.Same(hours[1], booking.schedule);
        }
    }
}
