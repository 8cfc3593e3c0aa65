/*
 * Describes a branch as read from the API, with two derived address strings for display and map
 * links that are not serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class BranchAPI
    {
        [JsonProperty(PropertyName = "address")]
        public string address { get; set; }
        [JsonProperty(PropertyName = "city")]
        public string city { get; set; }
        [JsonProperty(PropertyName = "facilityId")]
        public int? facilityId { get; set; }
        [JsonProperty(PropertyName = "facilityName")]
        public string facilityName { get; set; }
        /// <summary>
        /// Joins address and city with ", ", so "Main 5" and "Town" give "Main 5, Town". An empty
        /// city gives "Main 5 " with a trailing space, and a null address gives "" even when city
        /// is set.
        /// </summary>
        [JsonIgnore]
        public string FullAddress { get { string separator = string.IsNullOrEmpty(city) ? "" : ","; return (address != null ? address + separator + " " + city : ""); } }
        /// <summary>
        /// Does the same join for map URLs: spaces in address become '+' and the city is joined
        /// with ",+", so "Main 5" and "Town" give "Main+5,+Town". Spaces inside city are not
        /// replaced.
        /// </summary>
        [JsonIgnore]
        public string GMapsIosFormat { get { string separator = string.IsNullOrEmpty(city) ? "" : ",+"; return (address != null ? address.Replace(' ', '+') + separator + city : ""); } }
        [JsonProperty(PropertyName = "id")]
        public long? id { get; set; }
        [JsonProperty(PropertyName = "latitude")]
        public double? latitude { get; set; }
        [JsonProperty(PropertyName = "longitude")]
        public double? longitude { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        [JsonProperty(PropertyName = "paymentMethods")]
        public List<long> paymentMethods { get; set; }
        [JsonProperty(PropertyName = "specialities")]
        public List<long> specialities { get; set; }
        /// <summary>
        /// Is false only for a negative id. A null id makes the lifted &lt; comparison false, so a
        /// null id also counts as correct. The setter discards any value.
        /// </summary>
        [JsonIgnore]
        public bool IsCorrect { get { return !(id < 0); } set { } }
    }
}
