/*
 * Holds one schedule slot deserialized from JSON by Newtonsoft, together with display values
 * computed from it. Attributes and TextColor are view state whose setters call
 * RaisePropertyChanged from the base view model. The other properties are plain auto-properties
 * filled from matching JSON keys. The computed strings read nullable date and time values
 * directly, so those values must be set before the strings are read.
 */
using System;

using Newtonsoft.Json;
using Xamarin.Common.Testing;
using BELNEREN.Patient.Services.Interfaces;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace BELNEREN.Patient.Models.APIModels
{
    [ExcludeFromCoverage]
    public class ScheduleAPI : BaseViewModel
    {
        private FontAttributes attributes;
        private string textColor;

        public ScheduleAPI(IDeviceService deviceService, INavigationService navigationService, IUserDialogs userDialogs) : base(deviceService, navigationService, userDialogs)
        {
        }

        /// <summary>
        /// Still serialized under the key Attributes, unlike TextColor, so font state round-trips
        /// through JSON.
        /// </summary>
        [JsonProperty(PropertyName = "Attributes")]
        public FontAttributes Attributes
        {
            get { return attributes; }
            set
            {
                attributes = value;
                RaisePropertyChanged(nameof(Attributes));
            }
        }

        [JsonProperty(PropertyName = "date")]
        public DateTime? date { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

        [JsonProperty(PropertyName = "discount")]
        public int? discount { get; set; }

        [JsonProperty(PropertyName = "employeeId")]
        public int? employeeId { get; set; }

        [JsonProperty(PropertyName = "employeeName")]
        public string employeeName { get; set; }

        [JsonProperty(PropertyName = "endTime")]
        public DateTime? endTime { get; set; }

        [JsonProperty(PropertyName = "facilityId")]
        public int? facilityId { get; set; }

        [JsonProperty(PropertyName = "facilityName")]
        public string facilityName { get; set; }

        [JsonProperty(PropertyName = "level")]
        public int? level { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public int? locationId { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string locationName { get; set; }

        /// <summary>
        /// Nullable, so a missing key stays null instead of becoming false.
        /// </summary>
        [JsonProperty(PropertyName = "nfzRefundable")]
        public bool? nfzRefundable { get; set; }

        /// <summary>
        /// The price arrives as text and is not parsed here.
        /// </summary>
        [JsonProperty(PropertyName = "price")]
        public string price { get; set; }

        [JsonProperty(PropertyName = "referralNeeded")]
        public bool? referralNeeded { get; set; }

        [JsonProperty(PropertyName = "roomId")]
        public int? roomId { get; set; }

        [JsonProperty(PropertyName = "roomLabel")]
        public string roomLabel { get; set; }

        [JsonProperty(PropertyName = "roomName")]
        public string roomName { get; set; }

        [JsonProperty(PropertyName = "serviceDuration")]
        public int? serviceDuration { get; set; }

        [JsonProperty(PropertyName = "shortTime")]
        public bool? shortTime { get; set; }

        [JsonProperty(PropertyName = "slotDuration")]
        public int? slotDuration { get; set; }

        [JsonProperty(PropertyName = "startTime")]
        public DateTime? startTime { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "TextColor")]
        //text color is not on json config
        public string TextColor
        {
            get
            {
                // Falls back to the hex color #212121 until a color is assigned, and setting null
                // restores that default.
                return this.textColor ?? "#212121";
            }
            set
            {
                textColor = value;
                RaisePropertyChanged(nameof(TextColor));
            }
        }

        /// <summary>
        /// Adds the time offset to date, so a time of 09:30 gives "dd-MM-yyyy 09:30" in 24-hour
        /// form. It throws InvalidOperationException when date or time has no value.
        /// </summary>
        [JsonIgnore]
        public string fullDate
        {
            get
            {
                return string.Format("{0:dd-MM-yyyy HH:mm}", this.date.Value.Add(this.time.Value));
            }
        }

        [JsonProperty(PropertyName = "time")]
        public TimeSpan? time { get; set; }

        /// <summary>
        /// Joins start and end as hours and minutes, so 09:00 and 09:30 give "09:00-09:30". Both
        /// must have values, and the empty setter drops any write from a binding.
        /// </summary>
        [JsonIgnore]
        public string TimeIntervalText { get { return startTime.Value.ToString("HH:mm") + "-" + endTime.Value.ToString("HH:mm"); } set { } }

        [JsonProperty(PropertyName = "title")]
        public string title { get; set; }
    }
}
