/*
 * Gives derived repositories a shared network client and settings service, and builds their
 * request URLs from the configured server address.
 */
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Services.Interfaces;

namespace BELNEREN.Patient.Repositories
{
    public class BaseRepository
    {
        protected readonly INetworkClient networkClient;
        protected readonly ISettingService settingsService;
        public BaseRepository(INetworkClient networkClient, ISettingService settingsService)
        {
            this.networkClient = networkClient;
            this.settingsService = settingsService;
        }

        protected string BaseUrl => settingsService.ServerUrl;
        protected string MobileEndpoint => "api/mobile";
        /// <summary>
        /// Reads ServerUrl on every access, so a changed setting applies at once; a server X gives
        /// X/api/mobile.
        /// </summary>
        protected string MobileUrl => $"{BaseUrl}/{MobileEndpoint}";
    }
}
