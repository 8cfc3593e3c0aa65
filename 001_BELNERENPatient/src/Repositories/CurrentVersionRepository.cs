/*
 * Fetches the current app version as a plain string through the network client. The request path
 * is fixed and carries no profile data, so it needs no Pesel.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class CurrentVersionRepository : BaseRepository, ICurrentVersionRepository
    {
        public CurrentVersionRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
        {}

        /// <summary>
        /// Reads the file from its own host (ISettingService.VersionUrl), not from MobileUrl.
        /// Exceptions are not caught here.
        /// </summary>
        public async Task<Response<string>> GetCurrentAndroidVersion()
        {
            // The path is appended directly to VersionUrl, so a VersionUrl ending in a slash would
            // yield a double slash.
            var url = $"{settingsService.VersionUrl}/app/legacy/currentversion.txt";
#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<string>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
