/*
 * Generic wrapper that pairs a payload of type T with a success flag, a message, and a status code
 * in both string and numeric form.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class Response<T>
    {
        public T Data { get; set; }

        public bool IsCorrect { get; set; }

        public string Message { get; set; }

        public string StatusCode { get; set; }

        public int StatusNumber { get; set; }
    }
}
