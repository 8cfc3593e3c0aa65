/*
 * A payment method record with an id, a name, a comment and a disabled flag.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class PaymentMethodAPI
    {
        [JsonProperty(PropertyName = "comment")]
        public string comment { get; set; }
        [JsonProperty(PropertyName = "disabled")]
        public bool disabled { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        /// <summary>
        /// Puts a fixed Polish label before the name for display and is not serialized. A null name
        /// leaves only the label.
        /// </summary>
        [JsonIgnore]
        public string FullName { get { return "Płatnik: " + name; } }
    }
}
