/*
 * Body of a contact email, with the sender's name and address, the message text, a target contact
 * id and a captcha response.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class ContactEmailDto
    {
        [JsonProperty(PropertyName = "captchaResponse")]
        public string captchaResponse { get; set; }
        [JsonProperty(PropertyName = "contactId")]
        public int contactId { get; set; }
        [JsonProperty(PropertyName = "emailFrom")]
        public string emailFrom { get; set; }
        [JsonProperty(PropertyName = "nameFrom")]
        public string nameFrom { get; set; }
        [JsonProperty(PropertyName = "text")]
        public string text { get; set; }
        /// <summary>
        /// [JsonIgnore] overrides the property name, so title is never sent or filled from JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "title")]
        public string title { get; set; }
    }
}
