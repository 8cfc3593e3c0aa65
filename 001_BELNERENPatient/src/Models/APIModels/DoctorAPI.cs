/*
 * A doctor record from the API: names, photo, description, the patient age range served, and id
 * lists that link the doctor to branches, payment methods and specialities.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class DoctorAPI
    {
        /// <summary>
        /// These lists hold ids, not embedded objects, so the caller must match them to branch,
        /// payment method or speciality records.
        /// </summary>
        [JsonProperty(PropertyName = "branches")]
        public List<long> branches { get; set; }
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }
        [JsonProperty(PropertyName = "icId")]
        public long icId { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }
        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }
        /// <summary>
        /// Both ages are non-nullable ints, so a missing key deserializes as 0.
        /// </summary>
        [JsonProperty(PropertyName = "MaxPatientAge")]
        public int MaxPatientAge { get; set; }
        [JsonProperty(PropertyName = "MinPatientAge")]
        public int MinPatientAge { get; set; }
        [JsonProperty(PropertyName = "paymentMethods")]
        public List<long> paymentMethods { get; set; }
        [JsonProperty(PropertyName = "Photo")]
        public string Photo { get; set; }
        [JsonProperty(PropertyName = "specialities")]
        public List<long> specialities { get; set; }
    }
}
