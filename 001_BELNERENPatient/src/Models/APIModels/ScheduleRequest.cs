/*
 * Carries filter values for a schedule search as JSON. Dates and hours are plain strings passed
 * through without formatting, and under Newtonsoft's default settings any unset nullable filter is
 * written as JSON null.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class ScheduleRequest
	{
        [JsonProperty(PropertyName = "dateFrom")]
        public string dateFrom { get; set; }

        [JsonProperty(PropertyName = "dateTo")]
        public string dateTo { get; set; }

        [JsonProperty(PropertyName = "employeeId")]
        public int? employeeId { get; set; }

        [JsonProperty(PropertyName = "facilityId")]
        public int? facilityId { get; set; }

        [JsonProperty(PropertyName = "hourFrom")]
        public string hourFrom { get; set; }

        [JsonProperty(PropertyName = "hourTo")]
        public string hourTo { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public int? locationId { get; set; }

        [JsonProperty(PropertyName = "nfz")]
        public bool? nfz { get; set; }

        [JsonProperty(PropertyName = "personId")]
        public int? personId { get; set; }

        [JsonProperty(PropertyName = "serviceOptionId")]
        public int? serviceOptionId { get; set; }

        /// <summary>
        /// Display text only, kept out of the JSON. It joins the two date strings with a dash,
        /// giving just "-" when neither is set.
        /// </summary>
        [JsonIgnore]
        public string TimeIntervalText { get { return dateFrom + "-" + dateTo; } }
    }
}
