using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces {
    /// <summary>
    /// Repository-level access to the service catalogue; results come wrapped in Response.
    /// </summary>
    public interface IServiceRepository {
        Task<Response<List<ServiceDto>>> GetAllServices();


        /// <summary>
        /// Returns only the services offered at the given branch.
        /// </summary>
        Task<Response<List<ServiceDto>>> GetAllServicesPerBranch(int branchId);

        /// <summary>
        /// Downloads list of services from the Core by Id of the Doctor.
        /// </summary>
        Task<Response<List<ServiceDto>>> GetServiceByDoctor(int doctoriId);
    }
}
