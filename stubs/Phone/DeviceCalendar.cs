// Stand-in for the phone's calendar: the app's ICalendarAppointment, which a phone implements with
// the device calendar. Adding a visit prints the entry that the calendar would hold.
using System.Threading.Tasks;
using BELNEREN.Patient.Dependency;
using BELNEREN.Patient.Models;

namespace Phone
{
    public sealed class DeviceCalendar : ICalendarAppointment
    {
        public Task AddAppointment(CalendarAppointment appointment)
        {
            Platform.Print($"[calendar] {appointment.Title}: {appointment.StartDate:yyyy-MM-dd HH:mm}-{appointment.EndDate:HH:mm}, {appointment.Location}");
            return Task.CompletedTask;
        }
    }
}
