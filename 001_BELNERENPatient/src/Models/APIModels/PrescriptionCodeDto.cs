using Newtonsoft.Json;

namespace BELNEREN.Patient.Models.APIModels
{
    public class PrescriptionCodeDto
    {
        /// <summary>
        /// Database key (id of record in database) of the patient this prescription is concerning.
        /// </summary>
        [JsonIgnore]
        public int patientId { get; set; }

        /// <summary>
        /// Release date.
        /// </summary>
        [JsonProperty(PropertyName = "releaseDate")]
        public string releaseDate { get; set; }

        /// <summary>
        /// Code string.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string code { get; set; }

        /// <summary>
        /// Name of the drug. 
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        /// <summary>
        /// Dose of the drug.
        /// </summary>
        [JsonProperty(PropertyName = "dose")]
        public string dose { get; set; }

        /// <summary>
        /// Amount of drugs provided.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public int amount { get; set; }

        /// <summary>
        /// Id of the prescription that is to be amended with this code.
        /// </summary>
        [JsonIgnore]
        public int prescriptionKey { get; set; }
    }
}
