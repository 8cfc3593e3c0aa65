/*
 * Declares the account calls: logging in with a pesel and token, fetching a profile and its
 * subaccounts, and registering an account or subaccount. It also covers password reminders,
 * accepting terms of use and fetching the notification token. Each returns a Response.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface ILoginRepository
    {
        Task<Response<string>> GetNotificationToken();
        Task<Response<UserResponse>> GetProfile(string login);
        Task<Response<List<UserResponse>>> GetSubaccounts(string login);
        Task<Response<UserResponse>> Login(string pesel, string token);
        Task<Response<bool>> Register(RegistrationUser reg);
        Task<Response<bool>> RegisterSubaccount(RegistrationSubUser reg);
        Task<Response<bool>> RemindPassword(PeselEmailPair peselEmailPair);
        Task<Response<bool>> AcceptTermsOfUse(string username, string termsOfUseType);
    }
}
