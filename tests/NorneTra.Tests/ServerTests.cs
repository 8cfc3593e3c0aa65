using System;
using System.Linq;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories;
using BELNEREN.Patient.Services.DataServices;
using Xunit;

namespace NorneTra.Tests
{
    /// <summary>The app's repositories and services with the real NetworkClient against the server stand-in.</summary>
    public class ServerTests
    {
        [Fact]
        public async Task Login_takes_the_right_password_and_refuses_a_wrong_one()
        {
            await using var server = StandInServer.Start();
            var login = new LoginRepository(server.Client, server.Settings);

            // The token is built from PESEL and password, so a wrong password gives a different
            // token.
            var right = await login.Login(StandInServer.Pesel, TokenHelper.GenerateToken(StandInServer.Pesel, StandInServer.Password));
            var wrong = await login.Login(StandInServer.Pesel, TokenHelper.GenerateToken(StandInServer.Pesel, "Zle123!"));

            Assert.True(right.IsCorrect);
            Assert.Equal(StandInServer.Pesel, right.Data.pesel);
            Assert.False(wrong.IsCorrect);
            // A wrong password comes back as HTTP 401 and is not treated as a correct response.
            Assert.Equal(401, wrong.StatusNumber);
        }

        [Fact]
        public async Task A_booked_slot_is_no_longer_offered()
        {
            await using var server = StandInServer.Start();
            server.LogIn();
            var schedules = new ScheduleService(new ScheduleRepository(server.Client, server.Settings));
            // The request asks for one employee, service option and location across the window
            // from tomorrow to 14 days ahead.
            var request = new ScheduleRequest { employeeId = 501, serviceOptionId = 11, locationId = 1, dateFrom = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), dateTo = DateTime.Today.AddDays(14).ToString("yyyy-MM-dd") };
            var before = await schedules.GetSchedules(request);
            // First throws if the window has no free slot, which fails the test.
            var slot = before.Data.First();

            // The slot returned by the schedule is booked as it is.
            var booking = await new AppointmentRepository(server.Client, server.Settings).RegisterAppointment(new AppointmentRegistrationDto
            {
                doctorId = 1, branchId = 1, paymentMethodId = 1, schedule = slot,
                speciality = new ServiceDto { optionId = 11 }
            });
            var after = await schedules.GetSchedules(request);

            Assert.True(booking.IsCorrect, booking.Message);
            Assert.Contains(before.Data, s => s.startTime == slot.startTime);
            // Before booking the slot is matched by start time alone. Afterwards, no slot may have
            // both its start time and its location, so another location's slot at that time does
            // not fail the test.
            Assert.DoesNotContain(after.Data, s => s.startTime == slot.startTime && s.locationId == slot.locationId);
        }

        [Fact]
        public async Task A_registered_child_appears_among_the_subaccounts()
        {
            await using var server = StandInServer.Start();
            server.LogIn();
            var login = new LoginRepository(server.Client, server.Settings);
            // The child's PESEL is built for a birth date five years before today.
            var childPesel = HelpersTests.Pesel(DateTime.Today.AddYears(-5), "0246");

            var added = await login.RegisterSubaccount(new RegistrationSubUser { firstName = "Ola", lastName = "Kowalska", pesel = childPesel });
            // Subaccounts are looked up by the parent's PESEL, the one the session holds.
            var children = await login.GetSubaccounts(StandInServer.Pesel);

            Assert.True(added.IsCorrect, added.Message);
            Assert.Contains(children.Data, c => c.pesel == childPesel);
        }
    }
}
