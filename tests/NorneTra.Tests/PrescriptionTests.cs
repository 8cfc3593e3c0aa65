using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel.Prescription;
using BELNEREN.Patient.Views.Prescription;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Phone;
using Xunit;
using static NorneTra.Tests.PhoneScreen;

namespace NorneTra.Tests
{
    /// <summary>E-prescription codes, ordering a prescription, the orders and their details.</summary>
    public class PrescriptionTests : IDisposable
    {
        /// <summary>Leaves the app on its first page, where the next test expects it.</summary>
        public void Dispose() => Platform.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().GoToRoot());

        [Fact]
        public async Task A_prescription_ordered_from_the_tabs_is_listed_first_as_new_and_opens_with_its_drugs()
        {
            // Disposing the server stops it when the test ends, so each test gets fresh seed data.
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            // The codes tab opens first; its lines must already hold an item dated 20 days before
            // today, with the fields joined by " | ".
            var codes = OpenFromRoot(AppPages.TabbedPrescriptionPage);
            Assert.Contains(codes, l => l.EndsWith("[item] " + DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd") + " | 4821 | Amlodypina 5 mg | 2 | 1 tabletka dziennie"));

            // Each Tap returns the next screen, and the following step must search that screen,
            // because line numbers change from screen to screen.
            var list = Tap(codes, "[tab] Zamawianie e-recept");
            var form = Tap(list, "[button] Nowa recepta");
            Assert.IsType<PrescriptionFormPage>(Platform.TopPage);
            foreach (var drug in new[] { "Amlodypina 5 mg", "Aspiryna", "Witamina C" })
                form = AddDrug(form, drug);
            // The ". " prefix matches the drug's row, whose text follows its line number, and not
            // the entry. The line numbered one past that row is tapped. The details later list
            // only the other two drugs, so this tap takes Aspiryna off the order.
            form = Platform.Do($"tap {Line(form, ". Aspiryna") + 1}");
            // The first switch, the partial-order one, stays off, and that is why the details
            // below show "Nie" for it.
            TickStatements(form);
            // "pick N 1" chooses option 1 in the branch picker on screen line N, so the new order
            // is listed with that option's branch.
            Platform.Execute($"pick {Line(form, "[picker] Wybierz placówkę")} 1");
            list = Tap(form, "[button] Zatwierdź");

            Assert.Contains("[toast] Recepta została wysłana. Oczekuj na odpowiedź placówki", Platform.TakePrinted());
            Assert.IsType<PrescriptionListPage>(Platform.TopPage);
            var orders = list.Where(l => l.Contains("[item]")).ToList();
            // The new order is dated today, so it comes first in the newest-first list, with the
            // status "nowy".
            Assert.EndsWith($"[item] {DateTime.Today:dd.MM} | ul. Floriańska 20, Kraków | nowy", orders[0]);
            Assert.Equal(4, orders.Count);
            // The whole text of the first order line is searched for, so the tap hits that same
            // line.
            var details = Tap(list, orders[0]);
            Assert.IsType<PrescriptionDetailsPage>(Platform.TopPage);
            // The answer sits on the line after its label. Splitting on the first ". " removes the
            // line number and leaves the shown value.
            Assert.Equal("Nie", details[details.ToList().FindIndex(l => l.EndsWith("części leków z zamówienia:")) + 1].Split(". ", 2)[1]);
            Assert.Equal(new[] { "Amlodypina 5 mg", "Witamina C" }, details.Where(l => l.Contains("[item]")).Select(l => l.Split("[item] ")[1]));
        }

        [Fact]
        public async Task The_form_refuses_an_order_without_drugs_or_either_statement_or_a_branch_and_then_sends_it_for_the_patient()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            // Create builds the view model on the UI thread from the registered services. WaitIdle
            // lets its loading finish, so Branches is filled before a branch is picked by name
            // below.
            var vm = StandInServer.Create<PrescriptionFormViewModel>();
            Platform.WaitIdle();
            // Counting the orders first proves that none of the four refused submissions reaches
            // the server.
            var before = (await Orders()).Count;
            // Discards what the loading printed, so Submit sees only its own alert.
            Platform.TakePrinted();
            // A new order, with no order date yet, serializes.
            Assert.DoesNotContain("OrderDateTime", JsonConvert.SerializeObject(vm.Prescription));

            // Submit reports only the first check that fails, in this order: drugs, the statement
            // about the doctor's office, the regulations, then the branch. The test fixes them one
            // at a time.
            Assert.Equal("[alert] Dodaj leki.", Submit(vm));
            // Items is changed on the UI thread. The Prescription flags below are set directly.
            Platform.Run(() => vm.Items.Add(new TagItem { Name = "Amlodypina 5 mg" }));
            Assert.StartsWith("[alert] Nie można wykonać zlecenia bez przyjęcia do wiadomości", Submit(vm));
            vm.Prescription.lastTimeIWasAtDoctorOfficeAgreed = true;
            Assert.Equal("[alert] Nie można wykonać zlecenia bez zaakceptowania regulaminu.", Submit(vm));
            vm.Prescription.regulations = true;
            Assert.Equal("[alert] Proszę wybrać placówkę", Submit(vm));
            Assert.Equal(before, (await Orders()).Count);

            // The branch must be one of the loaded Branches.
            Platform.Run(() => vm.Prescription.branch = vm.Branches.Single(b => b.name == "Przychodnia Gdańsk Wrzeszcz"));
            Assert.Equal("[toast] Recepta została wysłana. Oczekuj na odpowiedź placówki", Submit(vm));
            var order = (await Orders()).Last();
            // The sent order is last in the server's list, stored as NEW for the chosen branch and
            // the logged-in patient's PESEL.
            Assert.Equal((PrescriptionStatus.NEW, "Przychodnia Gdańsk Wrzeszcz", StandInServer.Pesel), (order.status, order.branch.name, order.user.pesel));
            Assert.Equal(new[] { "Amlodypina 5 mg" }, order.drugs);
        }

        [Fact]
        public async Task A_form_whose_branches_or_account_cannot_be_loaded_takes_drugs_at_once_and_says_why_it_does_not_send()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            // The URL is changed only after the session is stored, so the branch and account loads
            // of the new form both fail.
            server.Settings.ServerUrl = StandInServer.Unreachable;
            Platform.TakePrinted();

            var vm = Platform.Run(() =>
            {
                var form = StandInServer.Create<PrescriptionFormViewModel>();
                form.Items.Add(new TagItem { Name = "Aspiryna" }); // while the branches are still loading
                return form;
            });
            Platform.WaitIdle();
            // No branch loaded, and no "[unhandled]" line, so the failed loads did not throw out
            // of the view model.
            Assert.Empty(vm.Branches);
            Assert.DoesNotContain(Platform.TakePrinted(), l => l.StartsWith("[unhandled]"));

            vm.Prescription.lastTimeIWasAtDoctorOfficeAgreed = vm.Prescription.regulations = true;
            // A branch is set by hand because none could be loaded. With every check passing, the
            // send is attempted and fails on the connection.
            vm.Prescription.branch = new BranchAPI { id = 1 };
            Assert.Equal("[alert] Błąd w trakcie łączenia z serwerem", Submit(vm));
        }

        [Fact]
        public async Task Each_form_starts_a_new_order_so_what_an_earlier_form_held_is_neither_sent_nor_counted()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var list = Tap(OpenFromRoot(AppPages.TabbedPrescriptionPage), "[tab] Zamawianie e-recept");
            var form = Tap(list, "[button] Nowa recepta");
            form = AddDrug(form, "Aspiryna");
            TickStatements(form);
            Platform.Execute($"pick {Line(form, "[picker] Wybierz placówkę")} 1");
            list = Tap(form, "[button] Zatwierdź");
            Assert.Contains("[toast] Recepta została wysłana. Oczekuj na odpowiedź placówki", Platform.TakePrinted());

            // The second form gets a drug and a branch but no statements, so it is refused and its
            // drug is never sent.
            form = Tap(list, "[button] Nowa recepta");
            form = AddDrug(form, "Witamina D3");
            Platform.Execute($"pick {Line(form, "[picker] Wybierz placówkę")} 1");
            Platform.TakePrinted();
            Tap(form, "[button] Zatwierdź");
            Assert.Contains(Platform.TakePrinted(), l => l.StartsWith("[alert] Nie można wykonać zlecenia bez przyjęcia do wiadomości"));
            // Line finds the first switch on the form, the partial-order one, and taps it before
            // leaving. Leaving state on this form checks that the next form does not inherit it.
            Platform.Execute($"tap {Line(form, "[switch]")}");
            Platform.Do("back");

            // Tap without a screen reads the current one, because "back" changed the screen after
            // the last returned one.
            form = Tap("[button] Nowa recepta");
            TickStatements(form);
            Platform.TakePrinted();
            Tap(form, "[button] Zatwierdź");
            // Neither the first form's drug nor the second form's drug carries over, so the third
            // form has none.
            Assert.Contains("[alert] Dodaj leki.", Platform.TakePrinted());
            Assert.IsType<PrescriptionFormPage>(Platform.TopPage);
        }

        [Fact]
        public async Task The_orders_are_listed_newest_first_by_their_order_date_whatever_order_the_server_keeps()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            // The order date is sent as a local date-time string ten days back. It has no matching
            // position among the seeded orders, so the list has to sort by date.
            var older = new PrescriptionDto
            {
                title = "Zamówienie recepty", drugs = new[] { "Metformina 500 mg" }, branch = new BranchAPI { id = 1 },
                status = PrescriptionStatus.NEW, orderDate = DateTime.Now.AddDays(-10).ToString("yyyy-MM-ddTHH:mm:ss")
            };
            // The order goes through the app's own service on the UI thread and must be accepted
            // before the list loads.
            Assert.True((await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<IPrescriptionService>().OrderPrescription(older))).IsCorrect);
            var vm = StandInServer.Create<PrescriptionListViewModel>();

            // OnPrepareView loads the orders; WaitIdle waits for the request to end.
            Platform.Run(vm.OnPrepareView);
            Platform.WaitIdle();

            // Each order becomes its day offset from today. For example, the order placed ten days
            // ago gives (today−10 − today).Days = −10. Sorted newest first, the offsets must read
            // −1, −5, −10, −20.
            Assert.Equal(new[] { -1, -5, -10, -20 }, vm.Prescriptions.Select(p => (p.OrderDateTime.Date - DateTime.Today).Days));
            // At offset −10 the added order sits at index 2, between the seeded ones.
            Assert.Equal("Metformina 500 mg", vm.Prescriptions[2].drugs.Single());
        }

        /// <summary>Types a drug's name on the form and taps Dodaj; returns the form with its row.</summary>
        private static IReadOnlyList<string> AddDrug(IReadOnlyList<string> form, string drug)
        {
            // "type N text" fills the drug-name entry on line N.
            Platform.Execute($"type {Line(form, "[entry] Nazwa leku")} {drug}");
            // The same screen is used for the tap, because typing leaves the line numbers as they
            // were.
            return Tap(form, "[button] Dodaj");
        }

        /// <summary>Ticks the form's two statements, the switches after the partial-order one.</summary>
        private static void TickStatements(IReadOnlyList<string> form)
        {
            // Line searches this filtered list but returns the number parsed from the line text,
            // which is its number on the whole screen. Indices 1 and 2 skip the first switch, and
            // at least three switches are required, or the indexing throws.
            var switches = form.Where(l => l.Contains("[switch]")).ToList();
            Platform.Execute($"tap {Line(switches, switches[1])}");
            Platform.Execute($"tap {Line(switches, switches[2])}");
        }

        /// <summary>Taps Zatwierdź and returns what it printed (an alert, or the toast once sent).</summary>
        private static string Submit(PrescriptionFormViewModel vm)
        {
            // The command runs on the UI thread with a null parameter, as a tap on the button
            // would.
            Platform.Run(() => vm.AddPrescriptionCommand.Execute(null));
            // Waits until the command's requests end and nothing has happened for 200 ms.
            Platform.WaitIdle(TimeSpan.FromMilliseconds(200));
            // Single fails the test if the command printed no alert or toast, or more than one.
            return Platform.TakePrinted().Single(l => l.StartsWith("[alert]") || l.StartsWith("[toast]"));
        }

        /// <summary>
        /// Fetches the logged-in patient's orders through the app's service on the UI thread and
        /// returns the list inside the paged response.
        /// </summary>
        private static async Task<List<PrescriptionDto>> Orders()
            => (await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<IPrescriptionService>().GetPatientsPrescriptions())).Data.content;
    }
}
