/*
 * Generic page of results from a JSON response: the items in content, the page number and size,
 * and the total element count, held as a long.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class PageDto<T>
    {
        [JsonProperty(PropertyName = "content")]
        public List<T> content { get; set; }
        [JsonProperty(PropertyName = "number")]
        public int number { get; set; }
        [JsonProperty(PropertyName = "Size")]
        public int Size { get; set; }
        [JsonProperty(PropertyName = "totalElements")]
        public long totalElements { get; set; }
    }
}
