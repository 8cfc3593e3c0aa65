/*
 * Account data for a user: email, names, password, PESEL, and an address split into postcode,
 * city, street address, house and flat. It also has a phone number and marketing and subaccount
 * flags. Each public property reads and writes its own private backing field with no checks or
 * change notification, so it behaves like an auto-property. Compared with Subaccount, it adds
 * house and flat.
 */
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class User
    {
        /// <summary>
        /// Backing fields: the strings start as null and the two flags as false until set.
        /// </summary>
        private string _email, _firstName, _lastName, _password, _pesel, _postcode, _city, _address, _house, _flat, _phone;
        private bool _marketing, _subaccount;
        /// <summary>
        /// Setters store the value as given, so null, empty or untrimmed text is kept unchanged.
        /// </summary>
        public string email {
            get {
                return _email;
            }
            set {
                _email = value;
            }
        }

        public string firstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }

        public string lastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
            }
        }

        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// pesel is stored as a string, so leading zeros survive. No format or checksum check is
        /// made here.
        /// </summary>
        public string pesel
        {
            get
            {
                return _pesel;
            }
            set
            {
                _pesel = value;
            }
        }

        public string postcode
        {
            get
            {
                return _postcode;
            }
            set
            {
                _postcode = value;
            }
        }

        public string city
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }

        public string address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        /// <summary>
        /// house and flat are kept apart from address, so a full street line has to be assembled
        /// wherever it is shown or sent.
        /// </summary>
        public string house
        {
            get
            {
                return _house;
            }
            set
            {
                _house = value;
            }
        }

        public string flat
        {
            get
            {
                return _flat;
            }
            set
            {
                _flat = value;
            }
        }

        public string phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
            }
        }

        /// <summary>
        /// The class has no JSON attributes, so a default Newtonsoft.Json serializer would use
        /// these lowercase property names as keys.
        /// </summary>
        public bool marketing
        {
            get
            {
                return _marketing;
            }
            set
            {
                _marketing = value;
            }
        }

        public bool subaccount
        {
            get
            {
                return _subaccount;
            }
            set
            {
                _subaccount = value;
            }
        }
    }
}
