/*
 * A prescription request and its outcome: the user and branch, requested drugs, order date,
 * partial flag, reply, rejection code and status. Several [JsonIgnore] members turn these into
 * Polish display text. Partial gives yes or no, rejectionReasonString maps the rejection code,
 * StatusString maps the status, and OrderDateTime parses the order date. regulations and
 * lastTimeIWasAtDoctorOfficeAgreed are also ignored by JSON, so their values exist only in the
 * app.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class PrescriptionDto
    {
        [JsonProperty(PropertyName = "branch")]
        public BranchAPI branch { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }
        [JsonProperty(PropertyName = "drugs")]
        public string[] drugs { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long id { get; set; }
        /// <summary>
        /// orderDate travels as raw text, and OrderDateTime below is its parsed view.
        /// </summary>
        [JsonProperty(PropertyName = "orderDate")]
        public string orderDate { get; set; }
        /// <summary>
        /// Parses on every read with the current culture; null orderDate throws
        /// ArgumentNullException and malformed text throws FormatException. It is kept only in the
        /// app and never sent.
        /// </summary>
        [JsonIgnore]
        public DateTime OrderDateTime { get { return DateTime.Parse(orderDate); } }
        [JsonProperty(PropertyName = "partial")]
        public bool partial { get; set; }
        /// <summary>
        /// [JsonIgnore] keeps these agreement flags out of any request or response body, so setting
        /// them changes nothing that is sent.
        /// </summary>
        [JsonIgnore]
        public bool regulations { get; set; }
        [JsonIgnore]
        public bool lastTimeIWasAtDoctorOfficeAgreed { get; set; }
        /// <summary>
        /// Display form of partial: "Tak" when true and "Nie" when false.
        /// </summary>
        [JsonIgnore]
        public string Partial { get { return (partial ? "Tak" : "Nie"); } }
        [JsonProperty(PropertyName = "reply")]
        public string reply { get; set; }
        [JsonProperty(PropertyName = "rejectionReason")]
        public string rejectionReason { get; set; }
        [JsonIgnore]
        public string rejectionReasonString {
            get
            {
                // A null code returns null, while a non-null code not in the table returns an
                // empty string, so an absent reason can be told apart from an unknown one.
                if (rejectionReason == null) return null;
                switch (rejectionReason)
                {
                    case "DATE_EXPIRED":
                        return "Data ostatniej wizyty przekracza 12 miesięcy";
                    case "NO_MEDICINE_IN_DESCRIPTION":
                        return "Brak leku w dokumentacji medycznej";
                    case "ASSIGNING_IS_POSSIBLE_DURING_VISIT":
                        return "Ze względów medycznych, wypisanie leku możliwe jest podczas wizyty u lekarza";
                    case "NO_CONFIRMATION_FROM_SPECIALIST":
                        return "Brak zaświadczenia od specjalisty (niezbędne do wypisania leku refundowanego)";
                    case "WRONG_MEDICINE_NAME":
                        return "Niepoprawne wypełnienie nazw i dawek leków";
                    case "WRONG_ORDERING_ACCOUNT":
                        return "Nastąpiła próba zamówienia leku z konta nienależącego do pacjenta (np. zamówienie mleka dla niemowląt z konta rodzica)";
                    case "OTHER":
                        return "Inna";
                    // Codes are matched case-sensitively, so "date_expired" falls through to the
                    // empty string.
                    default:
                        return string.Empty;
                }
            }
        }
        [JsonProperty(PropertyName = "status")]
        public PrescriptionStatus status { get; set; }
        [JsonProperty(PropertyName = "statusChanged")]
        public bool statusChanged { get; set; }
        /// <summary>
        /// Maps each of the six listed PrescriptionStatus values to a lowercase Polish label. Any
        /// other enum value returns an empty string, so a new status shows blank until a case is
        /// added.
        /// </summary>
        [JsonIgnore]
        public string StatusString { get { switch (status) {
                case PrescriptionStatus.NEW: return "nowy";
                case PrescriptionStatus.PENDING: return "oczekuje";
                case PrescriptionStatus.REJECTED: return "odrzucona";
                case PrescriptionStatus.READY: return "gotowa";
                case PrescriptionStatus.TAKEN: return "odebrana";
                case PrescriptionStatus.ACCEPTED: return "weryfikacja";
                default: return string.Empty;
            } } }
        [JsonProperty(PropertyName = "title")]
        public string title { get; set; }
        [JsonProperty(PropertyName = "user")]
        public UserDto user { get; set; }
    }
}
