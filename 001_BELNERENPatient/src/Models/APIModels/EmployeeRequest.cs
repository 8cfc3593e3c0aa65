/*
 * Query for employees who offer a service option, optionally narrowed to a facility and location.
 * serviceOptionId is not nullable and defaults to 0.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class EmployeeRequest
    {
        [JsonProperty(PropertyName = "facilityId")]
        public int? facilityId { get; set; }
        [JsonProperty(PropertyName = "locationId")]
        public int? locationId { get; set; }
        [JsonProperty(PropertyName = "serviceOptionId")]
        public int serviceOptionId { get; set; }
    }
}
