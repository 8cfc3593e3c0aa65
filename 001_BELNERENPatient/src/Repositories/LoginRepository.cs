/*
 * Covers account calls: reading profiles and subaccounts, logging in, registering users and
 * subaccounts, password reminders and accepting terms. Each method builds a URL from the inherited
 * MobileUrl or BaseUrl and hands it to the network client. The registration methods first copy the
 * form model into the DTO that is sent. RegisterSubaccount reads the current account's Pesel from
 * the settings service, so a main account must already be stored there. No method here catches
 * exceptions.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class LoginRepository : BaseRepository, ILoginRepository
    {
		public LoginRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<string>> GetNotificationToken()
        {
			var url = MobileUrl + "/notifications/token";
			return await networkClient.GetDataFromApi<string>(url);
        }

        public async Task<Response<UserResponse>> GetProfile(string login)
        {
			var url = MobileUrl + "/profile/" + login;
			return await networkClient.GetDataFromApi<UserResponse>(url);
        }

        public async Task<Response<List<UserResponse>>> GetSubaccounts(string login)
        {
            // Unlike the other calls in this class, this URL is built from BaseUrl plus an
            // /api/profile path instead of MobileUrl.
            var url = BaseUrl + "/api/profile/" + login + "/subaccounts";
            return await networkClient.GetDataFromApi<List<UserResponse>>(url);
        }

        public async Task<Response<UserResponse>> Login(string pesel, string token)
        {
			// This is the same profile URL as GetProfile, but the given token is passed to
			// GetDataFromApi along with it.
			var url = MobileUrl + "/profile/" + pesel;
			return await networkClient.GetDataFromApi<UserResponse>(url, token);
        }

        public async Task<Response<bool>> Register(RegistrationUser reg)
        {
            // Only the listed fields are copied, and the password passes through
            // PasswordCodeHelper.Base64Encode before it goes into the body.
            var user = new User
            {
                address = reg.address,
                flat = reg.flat,
                house = reg.house,
                city = reg.city,
                email = reg.email,
                firstName = reg.firstName,
                lastName = reg.lastName,
                marketing = reg.marketing,
                password = PasswordCodeHelper.Base64Encode(reg.password),
                pesel = reg.pesel,
                phone = reg.phone,
                postcode = reg.postcode,
            };
			var url = MobileUrl + "/registration";
			// Both flags are passed as false here, as they are in RemindPassword.
			return await networkClient.SendToApi<bool>(url, user, false, false);
        }

        public async Task<Response<bool>> RegisterSubaccount(RegistrationSubUser reg)
        {
            var sub = new Subaccount
            {
                address = reg.address,
                city = reg.city,
                email = reg.email,
                firstName = reg.firstName,
                lastName = reg.lastName,
                pesel = reg.pesel,
                phone = reg.phone,
                postcode = reg.postcode,
                subaccount = reg.subaccount
            };
			// The new subaccount is filed under the Pesel held in settings, not under any value
			// taken from reg.
			var url = MobileUrl + "/profile/" + settingsService.Pesel + "/subaccounts/registration";
            return await networkClient.SendToApi<bool>(url, sub);
        }

        public async Task<Response<bool>> RemindPassword(PeselEmailPair peselEmailPair)
        {
            var context = new
            {
                email = peselEmailPair.email,
                pesel = peselEmailPair.pesel
            };
			var url = MobileUrl + "/authentication/reset_password";
			return await networkClient.SendToApi<bool>(url, context, false, false);
        }

        public async Task<Response<bool>> AcceptTermsOfUse(string username, string termsOfUseType)
        {
			// An empty object is posted as the body; the user and the terms type travel only in
			// the route.
			var jsonObject = new
			{
			};
			var url = MobileUrl + "/profile/" + username + "/terms-of-services/" + termsOfUseType + "/accept";
			return await networkClient.SendToApi<bool>(url, jsonObject, false);
        }
    }
}
