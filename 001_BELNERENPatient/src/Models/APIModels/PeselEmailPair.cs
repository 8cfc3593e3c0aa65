/*
 * Pairs a PESEL number with an email address, serialized under the "pesel" and "email" keys.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class PeselEmailPair
    {
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }
        [JsonProperty(PropertyName = "pesel")]
        public string pesel { get; set; }
    }
}
