/*
 * A payer entry with code, company, name and id. It also has boolean flags read from the "kioski"
 * and "prescriptions" keys, which default to false when missing.
 */
using Newtonsoft.Json;

namespace BELNEREN.Patient.Models.APIModels
{
    public class KioskPayerDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("company")]
        public string Company { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("kioski")]
        public bool Kioski { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("prescriptions")]
        public bool Prescriptions { get; set; }
    }
}
