/*
 * Hands a visit to the device's calendar app as an insert intent on its events URI, with start and
 * end as Unix milliseconds plus title and location; the calendar app, not this code, saves the
 * event.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using BELNEREN.Patient.Dependency;
using BELNEREN.Patient.Models;
using Xamarin.Forms;

namespace NorneTra.Droid.DependencyServices
{
    /// <summary>Opens the device calendar's new event, filled with the visit.</summary>
    public class CalendarAppointment_Android : ICalendarAppointment
    {
        public Task AddAppointment(CalendarAppointment appointment)
        {
            // A DateTime whose Kind is Utc is sent as is; any other Kind is read with the phone's
            // local offset.
            var intent = new Intent(Intent.ActionInsert)
                .SetData(CalendarContract.Events.ContentUri)
                .PutExtra(CalendarContract.ExtraEventBeginTime, ToMilliseconds(appointment.StartDate))
                .PutExtra(CalendarContract.ExtraEventEndTime, ToMilliseconds(appointment.EndDate))
                .PutExtra(CalendarContract.EventsColumns.Title, appointment.Title)
                .PutExtra(CalendarContract.EventsColumns.EventLocation, appointment.Location);
            // Forms.Context is the activity passed to Forms.Init, so Init must run first; with no
            // app for the intent, this throws ActivityNotFoundException.
            Forms.Context.StartActivity(intent);
            // The returned task is already complete, so awaiting it does not wait for the user to
            // save the event.
            return Task.CompletedTask;
        }

        // Android takes milliseconds since 1970 (UTC); the visit's times are the phone's local time.
        private static long ToMilliseconds(DateTime time) => new DateTimeOffset(time).ToUnixTimeMilliseconds();
    }
}
