/*
 * A request to change a user's email. It holds the old and new addresses, a token, and its status
 * and confirmation type as enums.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class EmailChangeDto
    {
        /// <summary>
        /// No converter is attached here, so under default Newtonsoft.Json settings these enums are
        /// written as numbers.
        /// </summary>
        [JsonProperty(PropertyName = "confirmationType")]
        public EmailChangeConfirmationType confirmationType { get; set; }
        /// <summary>
        /// date is kept as a string, not a DateTime, so its text passes through without being
        /// parsed.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public String date { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }
        [JsonProperty(PropertyName = "newEmail")]
        public String newEmail { get; set; }
        [JsonProperty(PropertyName = "oldEmail")]
        public String oldEmail { get; set; }
        [JsonProperty(PropertyName = "status")]
        public EmailChangeStatus status { get; set; }
        [JsonProperty(PropertyName = "token")]
        public String token { get; set; }
        [JsonProperty(PropertyName = "userId")]
        public long userId { get; set; }
    }
}
