/*
 * Account data with personal details, PESEL, contact fields, password, a marketing consent flag
 * and a subaccount flag. It has no JSON attributes, so serialized keys match the property names as
 * written.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class Subaccount
    {
        public string address { get; set; }

        public string city { get; set; }

        public string email { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public bool marketing { get; set; }

        public string password { get; set; }

        public string pesel { get; set; }

        public string phone { get; set; }

        public string postcode { get; set; }

        public bool subaccount { get; set; }
    }
}
