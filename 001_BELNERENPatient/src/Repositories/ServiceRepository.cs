/*
 * Reads service lists with GET calls under the inherited MobileUrl: every service, the services of
 * one branch, or the services of one employee. Ids go straight into the route, and the network
 * client's Response is returned unchanged with no exception handling.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;

namespace BELNEREN.Patient.Repositories
{
    public class ServiceRepository : BaseRepository, IServiceRepository
    {
		public ServiceRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<List<ServiceDto>>> GetAllServices()
        {
            var url = MobileUrl  + "/services";
            return await networkClient.GetDataFromApi<List<ServiceDto>>(url);
        }

        public async Task<Response<List<ServiceDto>>> GetAllServicesPerBranch(int branchId)
        {
            var url = $"{MobileUrl}/branches/{branchId}/services";
            return await networkClient.GetDataFromApi<List<ServiceDto>>(url);
        }

        public async Task<Response<List<ServiceDto>>> GetServiceByDoctor(int doctoriId)
        {
            // The doctoriId argument fills the employee segment of the route, not a doctors path.
            var url = $"{MobileUrl}/employee/{doctoriId}/services";
            return await networkClient.GetDataFromApi<List<ServiceDto>>(url);
        }
    }
}
