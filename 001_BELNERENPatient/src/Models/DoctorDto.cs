using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BELNEREN.Patient.Models.APIModels;
using Newtonsoft.Json;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class DoctorDto
    {
        [JsonProperty(PropertyName = "branches")]
        public List<BranchAPI> branches { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "FirstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "schedules")]
        public List<ScheduleAPI> schedules { get; set; }

        [JsonIgnore]
        public string FullName
        {
            get
            {
                // Lowercases every word character that follows another word character, so only the
                // first letter of each word keeps its case: "ABC DEF" becomes "Abc Def" and
                // "AB-CD" becomes "Ab-Cd". A null part concatenates as empty.
                Regex RE = new Regex(@"(?<=\w)\w");
                return RE.Replace(FirstName + " " + LastName, m => m.Value.ToLowerInvariant());
            }
        }

        [JsonIgnore]
        public string FullSpecializations
        {
            get
            {
                // Each name is followed by a comma, the last one included, so specialities "A" and
                // "B" give "A,B,". A null list gives an empty string.
                var tmp = "";
                if (specialities != null)
                {
                    foreach (var spec in specialities)
                    {
                        tmp += spec.name + ",";
                    }
                }

                return tmp;
            }
        }

        [JsonProperty(PropertyName = "IcId")]
        public long? IcId { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "LastName")]
        public string LastName { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence, so this property is neither read from nor written to JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "LastSchedule")]
        public ScheduleAPI LastSchedule { get; set; }

        [JsonProperty(PropertyName = "MaxPatientAge")]
        public int? MaxPatientAge { get; set; }

        [JsonProperty(PropertyName = "MinPatientAge")]
        public int? MinPatientAge { get; set; }

        [JsonProperty(PropertyName = "NoSoonestScheduleText")]
        public bool NoSoonestScheduleText { get; set; }

        [JsonProperty(PropertyName = "paymentMethods")]
        public List<PaymentMethodAPI> paymentMethods { get; set; }

        private string photo;

        [JsonProperty(PropertyName = "Photo")]
        public string Photo
        {
            // Only null falls back to the "ic_doctor_empty" resource name; an empty string is
            // returned as is, and the fallback is also what gets serialized.
            get => photo ?? "ic_doctor_empty";
            set => photo = value;
        }

        [JsonIgnore]
        [JsonProperty(PropertyName = "SoonestScheduleVisibility")]
        public bool SoonestScheduleVisibility { get; set; }

        [JsonProperty(PropertyName = "specialities")]
        public List<SpecialityAPI> specialities { get; set; }

        /// <summary>
        /// True only for a present, non-negative Id. The empty setter lets the serialized flag be
        /// read back without effect.
        /// </summary>
        public bool IsCorrect
        {
            get => Id != null && Id >= 0;
            set { }
        }

        public DoctorAPI ToDoctorAPI()
        {
            // Casting the nullable Id, IcId, MaxPatientAge and MinPatientAge throws
            // InvalidOperationException when any of them is null, so all four must be set before
            // calling.
            var doc = new DoctorAPI
            {
                id = (long)Id,
                icId = (long)IcId,
                LastName = LastName,
                MaxPatientAge = (int)MaxPatientAge,
                MinPatientAge = (int)MinPatientAge,
                Photo = Photo,
                FirstName = FirstName,
                Description = Description
            };


            // branches must be non-null and every branch id must have a value. A null
            // paymentMethods or specialities list below just gives a null id list.
            doc.branches = branches.Select(x => x.id.Value).ToList();
        
            doc.paymentMethods = paymentMethods?.Select(s => s.id).ToList();

            doc.specialities = specialities?.Select(s => s.id).ToList();
            return doc;
        }
    }
}
