/*
 * Filter for a history lookup: an optional date and a search text, both sent as null when unset.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class HistoryRequest
    {
        [JsonProperty(PropertyName = "date")]
        public DateTime? date { get; set; }
        [JsonProperty(PropertyName = "search")]
        public string search { get; set; }
 
    }
}
