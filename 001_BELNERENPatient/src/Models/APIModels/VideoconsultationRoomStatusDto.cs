/*
 * Maps a videoconsultation room's status from JSON, with Id read from the appointmentIcId key.
 */
using System;
using Newtonsoft.Json;

namespace BELNEREN.Patient.Models.APIModels
{
    public class VideoconsultationRoomStatusDto
    {
        [JsonProperty(PropertyName = "appointmentIcId")]
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable, so a key absent from the JSON leaves DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "doctorJoinDate")]
        public DateTime DoctorJoinDate { get; set; }
        [JsonProperty(PropertyName = "doctorLastJoinDate")]
        public DateTime DoctorLastJoinDate { get; set; }
        [JsonProperty(PropertyName = "doctorLeaveDate")]
        public DateTime DoctorLeaveDate { get; set; }
        [JsonProperty(PropertyName = "doctorLastLeaveDate")]
        public DateTime DoctorLastLeaveDate { get; set; }
        [JsonProperty(PropertyName = "doctorOnline")]
        public bool DoctorOnline { get; set; }
    }
}
