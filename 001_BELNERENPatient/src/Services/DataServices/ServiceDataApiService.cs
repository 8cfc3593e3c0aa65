/*
 * Thin service layer over the service repository. Each method awaits the matching repository call
 * and returns its Response as is, with no caching, validation or error handling, so failures and
 * empty results reach callers exactly as the repository reports them.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.Generic;
using System.Dynamic;

namespace BELNEREN.Patient.Services.DataServices
{
    public class ServiceDataApiService : IServiceDataApiService
    {
        private readonly IServiceRepository serviceRepository;
        public ServiceDataApiService(IServiceRepository serviceRepository)
        {
            this.serviceRepository = serviceRepository;
        }

        public async System.Threading.Tasks.Task<Response<List<ServiceDto>>> GetAllServices()
        {
            return await serviceRepository.GetAllServices();
        }

        public async System.Threading.Tasks.Task<Response<List<ServiceDto>>> GetAllServicesPerBranch(int branchId)
        {
            return await serviceRepository.GetAllServicesPerBranch(branchId);
        }

        /// <summary>
        /// The doctor id is handed to the repository lookup unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task<Response<List<ServiceDto>>> GetServiceByDoctor(int doctoriId)
        {
            return await serviceRepository.GetServiceByDoctor(doctoriId);
        }
    }
}
