using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Declaration of functionality that allows to use services data.
    /// </summary>
    public interface IServiceDataApiService {
        /// <summary>
        /// Downloads list of services from the Core.
        /// </summary>
        Task<Response<List<ServiceDto>>> GetAllServices();

        /// <summary>
        /// Downloads list of service options from the Core.
        /// </summary>
        Task<Response<List<ServiceDto>>> GetAllServicesPerBranch(int branchId);

        /// <summary>
        /// Downloads list of available services provided by a specific doctor.
        /// </summary>
        Task<Response<List<ServiceDto>>> GetServiceByDoctor(int doctoriId);
    }
}
