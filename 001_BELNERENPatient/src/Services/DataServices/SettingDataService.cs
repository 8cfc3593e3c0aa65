/*
 * Forwards account-setting operations to the settings repository, awaiting each call and returning
 * its Response unchanged. These cover email, password and phone changes, SMS confirmations, payer
 * lookup, contact mail and user updates. The pesel or login argument is passed along with each
 * request. No checks or error handling happen here, so exceptions from the repository reach the
 * caller.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.Generic;
using System.Net.Mail;

namespace BELNEREN.Patient.Services.DataServices
{
    public class SettingDataService : ISettingsDataService
    {
        private readonly ISettingsRepository settingRepository;

        public SettingDataService(ISettingsRepository settingRepository)
        {
            this.settingRepository = settingRepository;
        }

        public async System.Threading.Tasks.Task<Response<bool>> ChangeEmail(EmailChangeDto emailChangeDto, string pesel)
        {
            return await settingRepository.ChangeEmail(emailChangeDto, pesel);
        }

        public async System.Threading.Tasks.Task<Response<bool>> ChangePassword(PassDto passDto, string pesel)
        {
            return await settingRepository.ChangePassword(passDto, pesel);
        }

        /// <summary>
        /// Unlike the email and password changes, this returns a MessageDTO response rather than a
        /// bool, so callers receive the repository's message object.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<MessageDTO>> ChangePhone(string phone, string pesel)
        {
            return await settingRepository.ChangePhone(phone, pesel);
        }

        /// <summary>
        /// Keyed by login plus an SMS token rather than by pesel, like ConfirmEmailBySms.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<bool>> ChangePhoneWithSmsToken(string login, string phoneToken)
        {
            return await settingRepository.ChangePhoneWithSmsToken(login, phoneToken);
        }

        public async System.Threading.Tasks.Task<Response<bool>> ConfirmEmailBySms(string login, string token)
        {
            return await settingRepository.ConfirmEmailBySms(login, token);
        }

        public async System.Threading.Tasks.Task<Response<bool>> ConfirmPhoneBySms(string login)
        {
            return await settingRepository.ConfirmPhoneBySms(login);
        }

        public async System.Threading.Tasks.Task<Response<List<PayerContractDto>>> GetPayers(string login)
        {
            return await settingRepository.GetPayers(login);
        }

        public async System.Threading.Tasks.Task<Response<bool>> SendContactMail(ContactEmailDto item)
        {
            return await settingRepository.SendContactMail(item);
        }

        /// <summary>
        /// Like ChangePhone, this returns a MessageDTO response instead of a bool.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<MessageDTO>> UpdateUser(UserDto userDto, string pesel)
        {
            return await settingRepository.UpdateUser(userDto, pesel);
        }
    }
}
