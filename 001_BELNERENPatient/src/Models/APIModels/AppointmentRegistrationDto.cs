/*
 * Holds the choices made while booking an appointment. Only branchId, doctorId, payerId,
 * paymentMethodId, schedule and speciality are serialized. The selected branch, doctor, payer
 * list, chosen payer, payment method, facility id and any-branch flag carry [JsonIgnore].
 * Newtonsoft.Json applies [JsonIgnore] over [JsonProperty], so these stay in memory only and are
 * neither written nor read.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class AppointmentRegistrationDto
    {
        /// <summary>
        /// branchId is nullable, so a request can be sent with a null branch. The full BranchAPI
        /// object here is never sent.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "Branch")]
        public BranchAPI Branch { get; set; }
        [JsonProperty(PropertyName = "branchId")]
        public long? branchId { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "Doctor")]
        public DoctorAPI Doctor { get; set; }
        /// <summary>
        /// doctorId is not nullable, so an unset doctorId is sent as 0.
        /// </summary>
        [JsonProperty(PropertyName = "doctorId")]
        public long doctorId { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "facilityId")]
        public long facilityId { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "InsurancePayers")]
        public List<PayerContractDto> InsurancePayers { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "InsurancePayerSelected")]
        public PayerContractDto InsurancePayerSelected { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "IsAnyBranch")]
        public bool IsAnyBranch { get; set; }
        [JsonProperty(PropertyName = "payerId")]
        public string payerId { get; set; }
        [JsonIgnore]
        [JsonProperty(PropertyName = "PaymentMethod")]
        public PaymentMethodAPI PaymentMethod { get; set; }
        [JsonProperty(PropertyName = "paymentMethodId")]
        public long paymentMethodId { get; set; }
        [JsonProperty(PropertyName = "schedule")]
        public ScheduleAPI schedule { get; set; }
        [JsonProperty(PropertyName = "speciality")]
        public ServiceDto speciality { get; set; }
    }
}
