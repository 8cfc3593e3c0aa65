/*
 * A document attached to a patient, with title, path, size and date metadata and a string content
 * field.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class Document
    {
        /// <summary>
        /// All value-type fields here are nullable, so any of them can be absent in the JSON and
        /// code that reads them must handle null.
        /// </summary>
        [JsonProperty(PropertyName = "content")]
        public string content { get; set; }
        [JsonProperty(PropertyName = "date")]
        public DateTime? date { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long? id { get; set; }
        [JsonProperty(PropertyName = "path")]
        public string path { get; set; }
        [JsonProperty(PropertyName = "patientId")]
        public int? patientId { get; set; }
        [JsonProperty(PropertyName = "researchId")]
        public int? researchId { get; set; }
        [JsonProperty(PropertyName = "size")]
        public int? size { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string title { get; set; }
    }
}
