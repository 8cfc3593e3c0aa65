/*
 * Account data returned by the server for a user: contact and address fields, PESEL, confirmation
 * flags for phone, payer, payment and NFZ, and the call's success flag and message. Only birthdate
 * has logic, putting a placeholder in place of a missing value.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class UserResponse
    {
        [JsonProperty(PropertyName = "address")]
        public string address { get; set; }
        [JsonProperty(PropertyName = "flat")]
        public string flat { get; set; }
        [JsonProperty(PropertyName = "house")]
        public string house { get; set; }

        private string _birthdate;
        [JsonProperty(PropertyName = "birthdate")]
        public string birthdate
        {
            get => _birthdate;
            // A null or empty incoming value is stored as the literal "dd/mm/yyyy", and
            // serializing the object sends that placeholder back. If the JSON has no birthdate
            // field, the setter never runs and the getter returns null.
            set
            {
                _birthdate = value;
                if (string.IsNullOrEmpty(_birthdate))
                {
                    _birthdate = "dd/mm/yyyy";
                }
            }
        }
        [JsonProperty(PropertyName = "city")]
        public string city { get; set; }
        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }
        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }
        [JsonProperty(PropertyName = "IsSucces")]
        public bool IsSucces { get; set; }
        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }
        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "nfzConfirmed")]
        public bool nfzConfirmed { get; set; }
        [JsonProperty(PropertyName = "payerConfirmed")]
        public bool payerConfirmed { get; set; }
        /// <summary>
        /// Unlike the integer payerId in AppointmentDto, payerId arrives here as a string.
        /// </summary>
        [JsonProperty(PropertyName = "payerId")]
        public string payerId { get; set; }
        [JsonProperty(PropertyName = "paymentConfirmed")]
        public bool paymentConfirmed { get; set; }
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
