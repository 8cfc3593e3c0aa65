/*
 * Describes a promotional banner as received in JSON, with its active flag, date range, targeting
 * by age, gender, disease codes and payers, display slot and redirect target. Only the image
 * address is computed on the client.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class BannerDto
    {
        [JsonProperty(PropertyName = "active")]
        public bool active { get; set; }
        /// <summary>
        /// The date bounds stay as raw strings, and nothing here parses or compares them.
        /// </summary>
        [JsonProperty(PropertyName = "dateFrom")]
        public string dateFrom { get; set; }
        [JsonProperty(PropertyName = "dateTo")]
        public string dateTo { get; set; }
        [JsonProperty(PropertyName = "diseaseCodes")]
        public string diseaseCodes { get; set; }
        [JsonProperty(PropertyName = "id")]
        public int id { get; set; }
        [JsonProperty(PropertyName = "imageFileName")]
        public string imageFileName { get; set; }
        /// <summary>
        /// Appends imageFileName to a fixed banner base address without escaping; a null name
        /// interpolates as empty, leaving just the base path.
        /// </summary>
        [JsonIgnore]
        public string ImageFileName => $"https://portal.clinic.example/assets/banners/{imageFileName}";
        [JsonProperty(PropertyName = "maxAge")]
        public int? maxAge { get; set; }
        [JsonProperty(PropertyName = "minAge")]
        public int? minAge { get; set; }
        [JsonProperty(PropertyName = "payers")]
        public List<object> payers { get; set; }
        [JsonProperty(PropertyName = "redirectUrl")]
        public string redirectUrl { get; set; }
        [JsonProperty(PropertyName = "slot")]
        public string slot { get; set; }
        [JsonProperty(PropertyName = "targetGender")]
        public string targetGender { get; set; }
    }
}
