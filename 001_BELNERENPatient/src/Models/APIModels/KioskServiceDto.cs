/*
 * A selectable service entry: its option id, name, group name, category ids, message and
 * availability flags.
 */
using Newtonsoft.Json;

namespace BELNEREN.Patient.Models.APIModels
{
    public class KioskServiceDto
    {
        [JsonProperty("categories")]
        public long[] Categories { get; set; }

        /// <summary>
        /// Disabled and DisabledFromSelection come from separate keys. Each defaults to false when
        /// its key is missing from the JSON.
        /// </summary>
        [JsonProperty("disabled")]
        public bool Disabled { get; set; }

        [JsonProperty("disabledFromSelection")]
        public bool DisabledFromSelection { get; set; }

        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        [JsonProperty("kioski")]
        public bool Kioski { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("optionId")]
        public long OptionId { get; set; }
    }
}
