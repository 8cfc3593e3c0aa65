/*
 * Changes and confirms account settings (email, password and phone), reads insurance payers, sends
 * contact mail and updates the user profile. Each method appends a login or pesel argument to the
 * inherited MobileUrl and calls the network client; the settings service is not read here. Only
 * GetPayers catches exceptions, and it returns null when it does.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.Generic;

namespace BELNEREN.Patient.Repositories
{
    public class SettingRepository : BaseRepository, ISettingsRepository
    {
		public SettingRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<bool>> ChangeEmail(EmailChangeDto emailChangeDto, string pesel)
        {
			var url = MobileUrl + "/profile/" + pesel + "/email";
			// This is the only PUT in this class; every other change is posted with SendToApi.
			return await networkClient.PutToApi<bool>(url, emailChangeDto, false);
        }

        public async Task<Response<bool>> ChangePassword(PassDto passDto, string pesel)
        {
			var url = MobileUrl + "/profile/" + pesel + "/password";
			return await networkClient.SendToApi<bool>(url, passDto);
        }

        public async Task<Response<MessageDTO>> ChangePhone(string phone, string pesel)
        {
			var url = MobileUrl + "/profile/" + pesel + "/phone";
			// The phone number string itself is the body, and the reply is a MessageDTO rather
			// than a bool.
			return await networkClient.SendToApi<MessageDTO>(url, phone);
        }

        public async Task<Response<bool>> ChangePhoneWithSmsToken(string login, string phoneToken)
        {
			var url = MobileUrl + "/profile/" + login + "/phone/confirm";
			// This posts the SMS token to the same confirm URL that ConfirmPhoneBySms reads with a
			// GET.
			return await networkClient.SendToApi<bool>(url, phoneToken);
        }

        public async Task<Response<bool>> ConfirmEmailBySms(string login, string token)
        {
			// The login and token travel as query parameters and are appended as given.
			var url = MobileUrl + "/confirmation/email-change/by-sms?username=" + login + "&token="+token;
			return await networkClient.GetDataFromApi<bool>(url);
        }

        public async Task<Response<bool>> ConfirmPhoneBySms(string login)
        {
			var url = MobileUrl + "/profile/" + login + "/phone/confirm";
			return await networkClient.GetDataFromApi<bool>(url);
        }

        public async Task<Response<List<PayerContractDto>>> GetPayers(string login)
        {
            try
            {
                var url = MobileUrl + "/profile/" + login + "/insurance_payers";
                return await networkClient.GetDataFromApi<List<PayerContractDto>>(url); 
            }
            catch (Exception e)
            { 
                // A failure yields null rather than a Response, so callers must check for it.
                return null;
            }
            
        }

        public async Task<Response<bool>> SendContactMail(ContactEmailDto item)
        {
            var url = MobileUrl + "/contact";
            return await networkClient.SendToApi<bool>(url, item);
        }

        public async Task<Response<MessageDTO>> UpdateUser(UserDto userDto, string pesel)
        {
            var url = MobileUrl + "/profile/" + pesel;
            // The whole UserDto is posted to the profile URL for that pesel.
            return await networkClient.SendToApi<MessageDTO>(url, userDto, true);
        }
    }
}
