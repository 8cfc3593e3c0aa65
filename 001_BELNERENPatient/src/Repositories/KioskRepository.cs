/*
 * Fetches the kiosk payer list and the kiosk service list with plain GET calls under the inherited
 * MobileUrl, each returning the network client's Response unchanged. Nothing is cached and no
 * exception is caught, so errors from the network client reach the caller.
 */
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
    public class KioskRepository : BaseRepository, IKioskRepository
    {
		public KioskRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<List<KioskPayerDto>>> GetAllKioskPayers()
        {
            var url = MobileUrl + "/kioski/payers";
            return await networkClient.GetDataFromApi<List<KioskPayerDto>>(url);
        }

        public async Task<Response<List<KioskServiceDto>>> GetAllKioskServices()
        {
            var url = MobileUrl + "/kioski/services";
            return await networkClient.GetDataFromApi<List<KioskServiceDto>>(url);
        }
    }
}
