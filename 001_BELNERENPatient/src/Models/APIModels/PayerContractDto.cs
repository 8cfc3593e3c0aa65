/*
 * An insurance payer contract that can be listed and chosen, as AppointmentRegistrationDto does
 * with its payer fields.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class PayerContractDto
    {
        [JsonProperty(PropertyName = "company")]
        public string company { get; set; }
        [JsonProperty(PropertyName = "disabled")]
        public bool disabled { get; set; }
        /// <summary>
        /// Display label in the form "company - name". Null parts become empty, so company "X" with
        /// a null name gives "X - ".
        /// </summary>
        [JsonIgnore]
        public string FullName { get { return company + " - " + name; } }
        [JsonProperty(PropertyName = "id")]
        public int id { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
