/*
 * Form model for full account registration, validated through DataAnnotations attributes on each
 * property and set through the base SetProperty. Most fields are required, and email, password,
 * postcode and phone also carry format or length rules. passwordRepeated and BindingContext are
 * excluded from JSON, so the repeated password stays on the client.
 */
using Newtonsoft.Json;

using System.ComponentModel.DataAnnotations;

using BELNEREN.Patient.Validation;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [JsonObject]
    [ExcludeFromCoverage]
    public class RegistrationUser : ValidatableBase
    {
        /// <summary>
        /// A password needs an uppercase letter, a lowercase letter, a digit and a non-word
        /// character, no whitespace and at least 8 characters. "Abcdef1!" passes, and "abcdef1!"
        /// fails for lack of an uppercase letter. An underscore does not count as the special
        /// character, because \W excludes it.
        /// </summary>
        private const string PASSWORDREGEXPATTERN = @"^(?=.*?[A-Z])(?=(.*[a-z]){1,})(?=(.*[\d]){1,})(?=(.*[\W]){1,})(?!.*\s).{8,}$";
        /// <summary>
        /// An email needs a local part of word characters, dots or hyphens, one domain label, then
        /// one or more suffixes of 2 or 3 word characters each. A two-part suffix like .co.uk
        /// passes, while a single four-letter suffix like .info fails.
        /// </summary>
        private const string MAILREGEXPATTERN = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$";
        /// <summary>
        /// The pattern is unanchored, but RegularExpressionAttribute only accepts a match covering
        /// the whole value. Together with the length rule, exactly five digits pass: "12345" is
        /// valid, "12-345" is not.
        /// </summary>
        private const string POSTCODEXPATTERN = @"[0-9]{5}";


        [JsonIgnore]
        public object BindingContext { get; set; }

        private string _email;

        [Required(ErrorMessage = "Pole jest wymagane")]
        [RegularExpression(MAILREGEXPATTERN, ErrorMessage = "Błędny adres e-mail.")]
        public string email { get => _email; set => SetProperty(ref _email, value); }


        private string _firstName;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string firstName { get => _firstName; set => SetProperty(ref _firstName, value); }

        private string _lastName;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string lastName { get => _lastName; set => SetProperty(ref _lastName, value); }

        private string _password;

        [Required(ErrorMessage = "Pole jest wymagane")]
        [RegularExpression(PASSWORDREGEXPATTERN, ErrorMessage =
            "Hasło powinnno zawierać co najmniej 8 liter, w tym duże i małe litery alfabetu łacińskiego i znaki specjalne.")]
        public string password { get => _password; set => SetProperty(ref _password, value); }

        private string _passwordRepeated;

        [Required(ErrorMessage = "Pole jest wymagane")]
        [JsonIgnore]
        public string passwordRepeated { get => _passwordRepeated; set => SetProperty(ref _passwordRepeated, value); }

        private string _pesel;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string pesel { get => _pesel; set => SetProperty(ref _pesel, value); }


        private string _postcode;

        [Required(ErrorMessage = "Pole jest wymagane")]
        [StringLength(5, MinimumLength = 5, ErrorMessage = "Nieprawidłowy kod pocztowy")]
        [RegularExpression(POSTCODEXPATTERN, ErrorMessage = "Nieprawidłowy kod pocztowy. Akceptowany format to XXXXX")]
        public string postcode { get => _postcode; set => SetProperty(ref _postcode, value); }

        private string _city;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string city { get => _city; set => SetProperty(ref _city, value); }

        private string _address;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string address { get => _address; set => SetProperty(ref _address, value); }

        private string _house;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public string house { get => _house; set => SetProperty(ref _house, value); }

        private string _flat;

        public string flat { get => _flat; set => SetProperty(ref _flat, value); }

        private string _phone;

        /// <summary>
        /// Only the length is checked: exactly 9 characters of any kind.
        /// </summary>
        [Required(ErrorMessage = "Pole jest wymagane")]
        [StringLength(9, MinimumLength = 9, ErrorMessage = "Nieprawidłowy numer telefonu")]
        public string phone { get => _phone; set => SetProperty(ref _phone, value); }

        private bool _marketing;

        [Required(ErrorMessage = "Pole jest wymagane")]
        public bool marketing { get => _marketing; set => SetProperty(ref _marketing, value); }

        private bool _subaccount;
        public bool subaccount { get => _subaccount; set => SetProperty(ref _subaccount, value); }

        /// <summary>
        /// Empty strings count as missing for Required, so a cleared form fails validation until
        /// refilled. subaccount is not reset here.
        /// </summary>
        public void Clear()
        {
            email = "";
            firstName = "";
            lastName = "";
            password = "";
            passwordRepeated = "";
            pesel = "";
            postcode = "";
            city = "";
            address = "";
            phone = "";
            house = "";
            flat = "";
            marketing = false;
        }
    }
}
