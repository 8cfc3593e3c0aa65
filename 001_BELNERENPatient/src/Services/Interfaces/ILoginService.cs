using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Account, subaccount and registration operations for the portal user.
    /// </summary>
    public interface ILoginService {
        /// <summary>
        /// Downloads details data of the logged account.
        /// </summary>
        Task<Response<UserResponse>> GetAccountDetails(string login);

        /// <summary>
        /// Downloads unique token of the device.
        /// </summary>
        Task<Response<string>> GetNotificationToken();

        /// <summary>
        /// Downloads details data of the logged subaccount.
        /// </summary>
        Task<Response<SubaccountDetails>> GetSubaccountDetails(string login);

        /// <summary>
        /// Downloads accounts bound on the user account. 
        /// </summary>
        Task<Response<List<UserResponse>>> GetSubaccounts(string login);

        /// <summary>
        /// Logs in with the pesel and a token and returns the account data on success.
        /// </summary>
        Task<Response<UserResponse>> Login(string pesel, string token);


        /// <summary>
        /// Returns information about the success of registering the new user.
        /// </summary>
        /// <param name="reg">Registration.</param>
        Task<Response<bool>> Register(RegistrationUser reg);

        /// <summary>
        /// Registers the subaccount.
        /// </summary>
        Task<Response<bool>> RegisterSubaccount(RegistrationSubUser reg);

        /// <summary>
        /// Remind the password.
        /// </summary>
        Task<Response<bool>> RemindPassword(PeselEmailPair pair);


        /// <summary>
        /// Declaration of acceptance of the terms of use of the application.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="termsOfUseType">Terms of use type.</param>
        Task<Response<bool>> AcceptTermsOfUse(string username, string termsOfUseType);

    }
}
