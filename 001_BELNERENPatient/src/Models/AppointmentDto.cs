/*
 * Holds one appointment as exchanged in JSON, with the branch, doctor and payment method as nested
 * objects. It also adds client-only values that are never serialized: display strings cut from
 * date, a confirmation flag read from status, and availability and service-mode flags the app sets
 * itself.
 */
using System;
using BELNEREN.Patient.Models.APIModels;
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class AppointmentDto
    {
        [JsonProperty(PropertyName = "branch")]
        public BranchAPI branch { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime date { get; set; }

        [JsonProperty(PropertyName = "doctor")]
        public DoctorDto doctor { get; set; }

        [JsonProperty(PropertyName = "feedback")]
        public string feedback { get; set; }

        [JsonProperty(PropertyName = "examinationId")]
        public string examinationId { get; set; }

        [JsonProperty(PropertyName = "optionId")]
        public int? optionId { get; set; }

        [JsonProperty(PropertyName = "roomId")]
        public string roomId { get; set; }

        [JsonProperty(PropertyName = "roomName")]
        public string roomName { get; set; }

        [JsonProperty(PropertyName = "icServiceId")]
        public int? icServiceId { get; set; }

        [JsonProperty(PropertyName = "icVisitId")]
        public int? icVisitId { get; set; }

        [JsonProperty(PropertyName = "payerId")]
        public int? payerId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int? id { get; set; }

        [JsonProperty(PropertyName = "payMethod")]
        public PaymentMethodAPI payMethod { get; set; }

        [JsonProperty(PropertyName = "rated")]
        public bool? rated { get; set; }

        [JsonProperty(PropertyName = "ratingDisabled")]
        public bool? ratingDisabled { get; set; }

        [JsonProperty(PropertyName = "waitingOnlinePayment")]
        public bool waitingOnlinePayment { get; set; }

        [JsonProperty(PropertyName = "rating")]
        public int? rating { get; set; }

        [JsonProperty(PropertyName = "serviceName")]
        public string serviceName { get; set; }

        [JsonIgnore]
        public bool IsNotAvailable { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }

        /// <summary>
        /// The "/" in this custom format is the current culture's date separator, so 5 March 2024
        /// gives "05/03/2024" only where that separator is a slash. AppointmentTime likewise gives
        /// "14:07" for 14:07, with ":" as the culture's time separator.
        /// </summary>
        [JsonIgnore]
        public string AppointmentDate => date.ToString("dd/MM/yyyy");

        [JsonIgnore]
        public string AppointmentTime => date.ToString("HH:mm");

        /// <summary>
        /// True only when status is exactly the string "8". status must not be null when this is
        /// read, since Equals is called on it, and the empty setter discards any assigned value.
        /// </summary>
        [JsonIgnore]
        public bool IsConfirmed
        {
            get
            {
                if (status.Equals("8")) return true;
                return false;
            }
            set { }
        }
        [JsonIgnore]
        public bool teleService { get; set; }
        /// <summary>
        /// Always the negation of teleService, so with teleService at its default false an
        /// appointment counts as on-premise.
        /// </summary>
        [JsonIgnore]
        public bool onPremiseService => !teleService;
    }
}
