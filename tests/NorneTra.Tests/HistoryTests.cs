using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel.HistoryAppointment;
using BELNEREN.Patient.Views.HistoryAppointment;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xunit;
using static NorneTra.Tests.PhoneScreen;

namespace NorneTra.Tests
{
    /// <summary>The visit history: details, rating a past visit, cancelling a booked one, directions.</summary>
    public class HistoryTests : IDisposable
    {
        /// <summary>Leaves the app on its first page, where the next test expects it.</summary>
        public void Dispose() => Platform.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().GoToRoot());

        [Fact]
        public async Task A_past_visit_opened_from_the_history_is_rated_and_then_offers_no_rating()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var list = OpenFromRoot(AppPages.HistoryAppointmentListPage);

            var details = Tap(list, DateTime.Today.AddDays(-8).ToString("dd.MM.yyyy") + " | Katarzyna Zielińska");
            Assert.Contains(details, l => l.EndsWith(". Krem z filtrem SPF 50, kontrola znamion za 6 miesięcy."));
            var rating = Tap(details, "[tap] Oceń wizytę");
            Assert.IsType<HistoryAppointmentRatingPage>(Platform.TopPage);
            Assert.Equal(5, rating.Count(l => l.Contains("[star_filled]")));
            Tap(rating, "[button] Oceń");

            Assert.Contains("[toast] Prawidłowo oceniono wizytę ", Platform.TakePrinted());
            Assert.IsType<HistoryAppointmentDetailsPage>(Platform.TopPage);
            list = Platform.Do("back");
            details = Tap(list, DateTime.Today.AddDays(-8).ToString("dd.MM.yyyy") + " | Katarzyna Zielińska");
            Assert.DoesNotContain(details, l => l.Contains("Oceń wizytę"));
            var visit = (await History()).Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now);
            Assert.Equal((true, 5), (visit.rated.Value, visit.rating.Value));
        }

        [Fact]
        public async Task A_rating_under_3_needs_a_reason_and_one_the_server_refuses_says_rating_is_disabled()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var visits = await History();
            var vm = StandInServer.Create<HistoryAppointmentRatingViewModel>();

            Rate(vm, visits.Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now), 2, " ");
            Assert.Equal(new[] { "[alert] Przy wysyłaniu reklamacji należy podac powód" }, Platform.TakePrinted());
            Assert.False((await History()).Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now).rated);

            Rate(vm, visits.Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now), 2, "Długie czekanie");
            Assert.Contains("[toast] Prawidłowo oceniono wizytę ", Platform.TakePrinted());
            var rated = (await History()).Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now);
            Assert.Equal((2, "Długie czekanie"), (rated.rating.Value, rated.feedback));

            var disabled = visits.Single(v => v.ratingDisabled == true);
            Rate(vm, disabled, 4, "");
            Assert.Contains("[alert] Dla tej usługi wyłączono możliwość oceny", Platform.TakePrinted());
            Assert.False((await History()).Single(v => v.icVisitId == disabled.icVisitId).rated);

            // A visit that comes without the rated flag asks for the reason of a low rating too.
            var unflagged = (await History()).Single(v => v.doctor.FullName == "Anna Nowicka" && v.date < DateTime.Now);
            unflagged.rated = null;
            Platform.Run(() => { vm.OnParameterArrived(unflagged); vm.Rating = 2; });
            Assert.True(vm.ComplaintVisibility);
        }

        [Fact]
        public async Task Cancelling_a_booked_visit_answered_no_keeps_it_and_answered_yes_takes_it_off_the_pending_list()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var booked = (await History()).Where(v => v.date > DateTime.Now).OrderBy(v => v.date).Last();
            var vm = StandInServer.Create<HistoryAppointmentDetailViewModel>();
            Platform.Run(() => vm.OnParametersArrived(booked));
            Platform.WaitIdle();
            Platform.TakePrinted();

            Platform.Input.Add("n");
            Platform.Run(() => vm.CancelAppointmentsCommand.Execute(null));
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l.StartsWith("[confirm] Czy na pewno chcesz?: Czy na pewno chcesz anulować wizytę?"));
            Assert.Contains(await Pending(), v => v.icVisitId == booked.icVisitId);

            Platform.Input.Add("y");
            Platform.Run(() => vm.CancelAppointmentsCommand.Execute(null));
            Platform.WaitIdle();
            Assert.DoesNotContain(await Pending(), v => v.icVisitId == booked.icVisitId);
        }

        [Fact]
        public async Task Details_offer_rating_only_for_unrated_past_visits_and_cancel_and_directions_for_booked_ones()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var visits = await History();
            var vm = StandInServer.Create<HistoryAppointmentDetailViewModel>();
            (bool rate, bool cancel, bool directions) Offers(AppointmentDto visit)
            {
                // The flags are set before the recommendations are asked for.
                Platform.Run(() => vm.OnParametersArrived(visit));
                return (vm.RateAppointmentVisibility, vm.CancelAppointmentVisibility, vm.DriverTipsVisibility);
            }

            var unrated = visits.Single(v => v.doctor.FullName == "Katarzyna Zielińska" && v.date < DateTime.Now);
            Assert.Equal((true, false, false), Offers(unrated));
            Assert.Equal((false, false, false), Offers(visits.Single(v => v.rated == true)));
            Assert.Equal((false, false, false), Offers(visits.Single(v => v.ratingDisabled == true)));
            unrated.rated = unrated.ratingDisabled = null; // flags the server left out
            Assert.Equal((true, false, false), Offers(unrated));
            var booked = visits.Where(v => v.date > DateTime.Now).OrderBy(v => v.date).Last();
            Assert.Equal((false, true, true), Offers(booked));

            Platform.TakePrinted();
            Platform.Run(() => vm.DriveTipsCommand.Execute(null));
            Assert.Contains("[open] geo:0,0?q=ul.+Marszałkowska+100%2C+Warszawa", Platform.TakePrinted());
        }

        [Fact]
        public async Task The_search_filters_by_doctor_specialization_or_service_and_clearing_it_shows_all()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            var vm = StandInServer.Create<HistoryAppointmentListViewModel>();
            Platform.WaitIdle();
            var all = vm.Appointments.Count;

            Platform.Run(() => vm.SearchedText = "DERM");
            Assert.Equal(new[] { "Katarzyna Zielińska", "Katarzyna Zielińska" }, vm.Appointments.Select(v => v.doctor.FullName));
            Platform.Run(() => vm.SearchedText = "teleporada");
            Assert.Equal(5, vm.Appointments.Count);
            Platform.Run(() => vm.SearchedText = "nowicka");
            Assert.Equal(2, vm.Appointments.Count);
            Platform.Run(() => vm.SearchedText = null);
            Assert.Equal(all, vm.Appointments.Count);
        }

        private static void Rate(HistoryAppointmentRatingViewModel vm, AppointmentDto visit, int stars, string feedback)
        {
            Platform.Run(() =>
            {
                vm.OnParameterArrived(visit);
                vm.Rating = stars;
                vm.Feedback = feedback;
                vm.RateCommand.Execute(null);
            });
            Platform.WaitIdle();
        }

        private static async Task<List<AppointmentDto>> History()
            => (await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<IAppointmentService>().GetPatientsAppointments(null, 0, 1000))).Data.content;

        private static async Task<IList<AppointmentDto>> Pending()
            => (await Platform.InvokeAsync(() => SimpleIoc.Default.GetInstance<IAppointmentService>().GetCurrentAppointments())).Data;
    }
}
