using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Describes the required functionality for the settings data service providing.
    /// </summary>
    public interface ISettingsDataService {
        /// <summary>
        /// Change the email address.
        /// </summary>
        /// <returns>The email.</returns>
        /// <param name="emailChangeDto">Email change dto.</param>
        Task<Response<bool>> ChangeEmail(EmailChangeDto emailChangeDto, string pesel);

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <returns>The password.</returns>
        /// <param name="passDto">Pass dto.</param>
        Task<Response<bool>> ChangePassword(PassDto passDto, string pesel);

        /// <summary>
        /// Changes the phone number.
        /// </summary>
        /// <returns>The phone.</returns>
        /// <param name="phone">Phone.</param>
        Task<Response<MessageDTO>> ChangePhone(string phone, string pesel);

        /// <summary>
        /// Changes the phone number using it's token.
        /// </summary>
        /// <returns>The phone with sms token.</returns>
        /// <param name="login">Login.</param>
        /// <param name="phoneToken">Phone token.</param>
        Task<Response<bool>> ChangePhoneWithSmsToken(string login, string phoneToken);

        /// <summary>
        /// Confirms the changed email address.
        /// </summary>
        /// <returns>The email by sms.</returns>
        /// <param name="login">Login.</param>
        /// <param name="token">Token.</param>
        Task<Response<bool>> ConfirmEmailBySms(string login, string token);

        /// <summary>
        /// Confirms the changed phone number.
        /// </summary>
        /// <returns>The phone by sms.</returns>
        /// <param name="login">Login.</param>
        Task<Response<bool>> ConfirmPhoneBySms(string login);

        /// <summary>
        /// Downloads list of payers.
        /// </summary>
        /// <returns>The payers.</returns>
        /// <param name="login">Login.</param>
        Task<Response<List<PayerContractDto>>> GetPayers(string login);


        /// <summary>
        /// Sends the mail about the application error.
        /// </summary>
        /// <returns>The contact mail.</returns>
        /// <param name="item">Item.</param>
        Task<Response<bool>> SendContactMail(ContactEmailDto item);

        /// <summary>
        /// Updates the user data <see cref="UserDto"/>.
        /// </summary>
        /// <returns>The user.</returns>
        /// <param name="userDto">User dto.</param>
        Task<Response<MessageDTO>> UpdateUser(UserDto userDto, string pesel);


    }
}
