/*
 * Filter sent when searching for doctors: a free-text key plus an optional branch, speciality and
 * patient age bounds.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class DoctorSearchDto
    {
        /// <summary>
        /// Every filter except key is nullable, so an unset filter is serialized as null rather
        /// than 0.
        /// </summary>
        [JsonProperty(PropertyName = "branch")]
        public long? branch { get; set; }
        [JsonProperty(PropertyName = "key")]
        public string key { get; set; }
        [JsonProperty(PropertyName = "maxPatientAge")]
        public int? maxPatientAge { get; set; }
        [JsonProperty(PropertyName = "minPatientAge")]
        public int? minPatientAge { get; set; }
        [JsonProperty(PropertyName = "speciality")]
        public long? speciality { get; set; }
    }
}
