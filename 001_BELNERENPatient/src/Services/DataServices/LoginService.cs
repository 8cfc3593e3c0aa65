/*
 * Wraps the login repository for account operations: logging in, registering accounts and
 * subaccounts, reminding passwords, accepting terms and reading profiles. Every call except
 * GetSubaccountDetails passes straight through. That one reads the profile and reshapes it into a
 * SubaccountDetails.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class LoginService : ILoginService
    {
        private readonly ILoginRepository loginRepository;

        public LoginService(ILoginRepository loginRepository)
        {
            this.loginRepository = loginRepository;
        }

        public async Task<Response<UserResponse>> GetAccountDetails(string login) => 
            await loginRepository.GetProfile(login);

        public async Task<Response<string>> GetNotificationToken() => 
            await loginRepository.GetNotificationToken();

        /// <summary>
        /// Name is the first name, one space, then the last name. Only Data is set on the response,
        /// so IsCorrect and Message are not filled here, and the profile response's own status is
        /// not carried over. Any exception, including one from a null profile Data, makes the
        /// method return null instead of a Response, so callers must check for null.
        /// </summary>
        public async Task<Response<SubaccountDetails>> GetSubaccountDetails(string login) 
        {
            try
            {
                var result = await loginRepository.GetProfile(login);
                return new Response<SubaccountDetails>
                {
                    Data = new SubaccountDetails
                    {
                        Name = result.Data.firstName + " " + result.Data.lastName,
                        Pesel = result.Data.pesel,
                        Address = result.Data.address,
                        City = result.Data.city,
                        Brithday = result.Data.birthdate,
                        Email = result.Data.email
                    }
                };
            } 
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Response<bool>> AcceptTermsOfUse(string username, string termsOfUseType) =>
                    await loginRepository.AcceptTermsOfUse(username, termsOfUseType);

        public async Task<Response<List<UserResponse>>> GetSubaccounts(string login) =>
            await loginRepository.GetSubaccounts(login);

        /// <summary>
        /// Passes pesel and token to the repository unchanged.
        /// </summary>
        public async Task<Response<UserResponse>> Login(string pesel, string token) => 
            await loginRepository.Login(pesel, token);

        public async Task<Response<bool>> Register(RegistrationUser reg) => 
            await loginRepository.Register(reg);

        public async Task<Response<bool>> RegisterSubaccount(RegistrationSubUser reg) => 
            await loginRepository.RegisterSubaccount(reg);

        public async Task<Response<bool>> RemindPassword(PeselEmailPair pair) => 
            await loginRepository.RemindPassword(pair);
    }
}
