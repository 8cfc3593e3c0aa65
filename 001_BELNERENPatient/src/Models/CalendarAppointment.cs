/*
 * Plain holder for a calendar entry: start and end times, title, note and location, with no JSON
 * mapping or logic.
 */
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class CalendarAppointment
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
        public string Location { get; set; }
    }
}
