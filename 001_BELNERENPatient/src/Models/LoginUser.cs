/*
 * Holds the login form's PESEL and password, each set through the base SetProperty and marked
 * Required so that validation rejects a missing value.
 */
using BELNEREN.Patient.Validation;
using System.ComponentModel.DataAnnotations;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    [ExcludeFromCoverage]
    public class LoginUser : ValidatableBase
    {
        private string _pesel;
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Pesel { get => _pesel; set => SetProperty(ref _pesel, value); }

        private string _password;
        [Required(ErrorMessage = "Pole jest wymagane")]
        public string Password { get => _password; set => SetProperty(ref _password, value); }

    }
}
