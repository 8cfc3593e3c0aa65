using System.Collections.Generic;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Doctor lookups; list methods default to page 0 with size 10000.
    /// </summary>
    public interface IDoctorService {

        /// <summary>
        /// Downloads a list of all doctors registered in the database.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="size">Size.</param>
        Task<Response<PageDto<DoctorDto>>> GetAllDoctors(int page = 0, int size = 10000);

        /// <summary>
        /// Downloads doctor data for doctor profile
        /// </summary>
        Task<Response<DoctorDto>> GetDoctorProfile(long doctorId);

        /// <summary>
        /// Downloads list of doctors by Branch id and Specilaity id.
        /// </summary>
        Task<Response<List<DoctorDto>>> GetDoctorsByBranchBySpeciality(EmployeeRequest employeeRequest, int page = 0, int size = 10000);
    }
}
