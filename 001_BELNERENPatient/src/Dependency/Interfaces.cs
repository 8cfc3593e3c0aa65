using System.Net.Http.Headers;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;

namespace BELNEREN.Patient.Dependency
{
    /// <summary>Fetches a PDF with the given authorization and shows it.</summary>
    public interface IDownloader
    {
        Task DownloadAndShowPDF(string url, AuthenticationHeaderValue header);
    }

    /// <summary>Adds a visit to the device's calendar.</summary>
    public interface ICalendarAppointment
    {
        Task AddAppointment(CalendarAppointment appointment);
    }
}
