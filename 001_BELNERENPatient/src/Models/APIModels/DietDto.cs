/*
 * Metadata for a diet file uploaded for a user, as read from the API, plus a display name for the
 * doctor who uploaded it.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class DietDto
    {
        [JsonProperty(PropertyName = "doctorFirstName")]
        public string doctorFirstName { get; set; }
        [JsonProperty(PropertyName = "doctorLastName")]
        public string doctorLastName { get; set; }
        [JsonProperty(PropertyName = "downloaded")]
        public bool downloaded { get; set; }
        /// <summary>
        /// Concatenates first and last name with one space. A null part becomes empty, so two null
        /// names give " ". Writes are ignored, and the value is not serialized.
        /// </summary>
        [JsonIgnore]
        public string FullName { get { return doctorFirstName + " " + doctorLastName; } set { } }
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }
        [JsonProperty(PropertyName = "uploadDate")]
        public DateTime uploadDate { get; set; }
        [JsonProperty(PropertyName = "uploaderId")]
        public long uploaderId { get; set; }
        [JsonProperty(PropertyName = "userId")]
        public long userId { get; set; }
    }
}
