/*
 * Password change payload that carries the current and new passwords under "curPass" and
 * "newPass".
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class PassDto
    {
        [JsonProperty(PropertyName = "curPass")]
        public string curPass { get; set; }
        [JsonProperty(PropertyName = "newPass")]
        public string newPass { get; set; }

    }
}
