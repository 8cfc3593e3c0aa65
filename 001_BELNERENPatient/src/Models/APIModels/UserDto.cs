/*
 * Maps a user's profile from JSON: address and identity fields as strings, and account-state flags
 * as non-nullable booleans. Nothing is parsed or validated here, so birthdate and postcode stay in
 * whatever text form the server sends.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class UserDto
    {
        [JsonProperty(PropertyName = "address")]
        public string address { get; set; }

        [JsonProperty(PropertyName = "flat")]
        public string flat { get; set; }

        [JsonProperty(PropertyName = "house")]
        public string house { get; set; }

        /// <summary>
        /// Kept as a string, so any date conversion has to happen where the value is used.
        /// </summary>
        [JsonProperty(PropertyName = "birthdate")]
        public string birthdate { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string city { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }

        /// <summary>
        /// These are non-nullable bools, so when the JSON omits one of these keys, deserialization
        /// leaves it false.
        /// </summary>
        [JsonProperty(PropertyName = "nfzConfirmed")]
        public bool nfzConfirmed { get; set; }

        [JsonProperty(PropertyName = "pesel")]
        public string pesel { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string phone { get; set; }

        [JsonProperty(PropertyName = "phoneConfirmed")]
        public bool phoneConfirmed { get; set; }

        [JsonProperty(PropertyName = "postcode")]
        public string postcode { get; set; }

        [JsonProperty(PropertyName = "subaccount")]
        public bool subaccount { get; set; }

        [JsonProperty(PropertyName = "tempPassword")]
        public bool tempPassword { get; set; }

        [JsonProperty(PropertyName = "verified")]
        public bool verified { get; set; }
    }
}
