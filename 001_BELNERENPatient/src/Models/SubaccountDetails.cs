/*
 * Display details of a subaccount. Every field, including the birth date, is a string, so no date
 * parsing or formatting happens here.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class SubaccountDetails
    {
        public string Address { get; set; }
        public string Brithday { get; set; }
        public string City { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Pesel { get; set; }

    }
}
