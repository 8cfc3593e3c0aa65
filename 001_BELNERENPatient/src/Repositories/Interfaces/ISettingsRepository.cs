using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces {
    /// <summary>
    /// Interface ensures that every settings repository contain required methods.
    /// </summary>
    public interface ISettingsRepository {
        /// <summary>
        /// Sends an mail about update of the email.
        /// </summary>
        Task<Response<bool>> ChangeEmail(EmailChangeDto emailChangeDto, string pesel);

        /// <summary>
        /// Changes the password of the user.
        /// </summary>
        Task<Response<bool>> ChangePassword(PassDto passDto, string pesel);


        /// <summary>
        /// Changes the phone number of the logged <see cref="UserDto"/>.
        /// </summary>
        Task<Response<MessageDTO>> ChangePhone(string phone, string pesel);
        /// <summary>
        /// Changes the phone number of the logged <see cref="UserDto"/> while they had no authorization.
        /// </summary>
        Task<Response<bool>> ChangePhoneWithSmsToken(string login, string phoneToken);
        /// <summary>
        /// Submit confirmation of the email after changing it.
        /// </summary>
        Task<Response<bool>> ConfirmEmailBySms(string login, string token);

        /// <summary>
        /// Submit confirmation of the phone number after changing it.
        /// </summary>
        Task<Response<bool>> ConfirmPhoneBySms(string login);

        /// <summary>
        /// Downloads all payers for the <see cref="UserDto"/>
        /// </summary>
        Task<Response<List<PayerContractDto>>> GetPayers(string login);

        /// <summary>
        /// Sends an mail about error, which should be send to the support.
        /// </summary>
        Task<Response<bool>> SendContactMail(ContactEmailDto item);

        /// <summary>
        /// Sends an update made in the profile.
        /// </summary>
        Task<Response<MessageDTO>> UpdateUser(UserDto userDto, string pesel);
    }
}
