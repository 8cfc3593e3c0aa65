/*
 * Form model for a sub-account registration whose values go through the base SetProperty. Only
 * first name, last name and PESEL carry Required, so email, password and the address fields are
 * not checked here. BindingContext is kept out of JSON, so the serialized body holds only the form
 * values, under their own names.
 */
using Newtonsoft.Json;
using BELNEREN.Patient.Validation;
using System.ComponentModel.DataAnnotations;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [JsonObject]
    [ExcludeFromCoverage]
    public class RegistrationSubUser : ValidatableBase
    {
        [JsonIgnore]
        public object BindingContext { get; set; }

        private string _email;
        public string email { get => _email; set => SetProperty(ref _email, value); }

        private string _firstName;
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string firstName { get => _firstName; set => SetProperty(ref _firstName, value); }

        private string _lastName;
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string lastName { get => _lastName; set => SetProperty(ref _lastName, value); }

        private string _password;
        public string password { get => _password; set => SetProperty(ref _password, value); }

        private string _pesel;
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string pesel { get => _pesel; set => SetProperty(ref _pesel, value); }

        private string _postcode;
        public string postcode { get => _postcode; set => SetProperty(ref _postcode, value); }

        private string _city;
        public string city { get => _city; set => SetProperty(ref _city, value); }

        private string _address;
        public string address { get => _address; set => SetProperty(ref _address, value); }

        private string _phone;
        public string phone { get => _phone; set => SetProperty(ref _phone, value); }

        private bool _marketing;
        public bool marketing { get => _marketing; set => SetProperty(ref _marketing, value); }

        private bool _subaccount;
        public bool subaccount { get => _subaccount; set => SetProperty(ref _subaccount, value); }

        /// <summary>
        /// Resets every field, subaccount included. The text fields become empty strings rather
        /// than null, which Required treats as missing, so a cleared form fails validation until
        /// first name, last name and PESEL are filled again.
        /// </summary>
        public void Clear()
        {
            email = "";
            firstName = "";
            lastName = "";
            password = "";
            pesel = "";
            postcode = "";
            city = "";
            address = "";
            phone = "";
            marketing = false;
            subaccount = false;
        }
    }
}
