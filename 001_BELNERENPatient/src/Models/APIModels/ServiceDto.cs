/*
 * Maps a service entry from JSON and derives display values from it: a name normalized to its
 * first character plus lowercase, a group-prefixed label, and flags computed from id and
 * teleconsultation.
 */
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class ServiceDto
    {
        [JsonProperty(PropertyName = "marginalDate")]
        public int? MarginalDate { get; set; }

        [JsonProperty(PropertyName = "branchId")]
        public long? branchId { get; set; }

        private string _name;

        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string groupName { get; set; }

        [JsonProperty(PropertyName = "teleconsultation")]
        public bool teleconsultation { get; set; }

        [JsonIgnore]
        public bool cashPaymentAllowed
        {
            // Cash payment is offered exactly when the service is not a teleconsultation.
            get { return !teleconsultation; }
        }

        [JsonIgnore]
        public string nameWithGroup
        {
            get
            {
                // The prefix is skipped when the group equals the name ignoring case and outer
                // spaces. For example, group "Usg" with name "USG" gives "Usg", while group "Lab"
                // gives "Lab/Usg".
                if (groupName != null
                    && !groupName.ToLower().Trim().Equals(name.ToLower().Trim()))
                {
                    return groupName + "/" + name;
                }

                return name;
            }
        }

        [JsonProperty(PropertyName = "name")]
        public string name
        {
            get
            {
                // The first character is kept as received and the rest is lowercased. With no
                // name, both parts are null and the result is an empty string.
                return _name?.Substring(0, 1) + _name?.Substring(1).ToLower();
            }

            set
            {
                _name = value;
            }
        }

        [JsonProperty(PropertyName = "optionId")]
        public int optionId { get; set; }

        public bool IsCorrect
        {
            get
            {
                return id >= 0;
            }
            set
            {}
        }
    }
}
