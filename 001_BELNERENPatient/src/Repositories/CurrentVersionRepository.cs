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
        /// Uses a fixed absolute URL, not MobileUrl, so it ignores the configured API host.
        /// Exceptions are not caught here.
        /// </summary>
        public async Task<Response<string>> GetCurrentAndroidVersion()
        {
            var url = "https://cdn.example/app/legacy/currentversion.txt";
#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<string>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
