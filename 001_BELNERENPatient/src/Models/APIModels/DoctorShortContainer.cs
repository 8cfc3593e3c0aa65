using System.Collections.Generic;
using BELNEREN.Patient.Models.APIModels;
using Newtonsoft.Json;

namespace NorneTra.Models.APIModels
{
    /// <summary>A page of doctors, each with the free slots found for the days asked.</summary>
    public class DoctorShortContainer
    {
        [JsonProperty(PropertyName = "content")]
        public List<DoctorShort> Content { get; set; } = new List<DoctorShort>();
    }

    public class DoctorShort
    {
        [JsonProperty(PropertyName = "doctorId")]
        public long? DoctorId { get; set; }

        [JsonProperty(PropertyName = "schedules")]
        public List<ScheduleAPI> Schedules { get; set; } = new List<ScheduleAPI>();
    }
}
