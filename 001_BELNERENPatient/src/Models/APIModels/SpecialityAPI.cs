/*
 * JSON-mapped pair of a long id and a name, read from the keys id and name.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class SpecialityAPI
    {
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
