/*
 * Serves doctor data through the doctor repository. Listing all doctors is done as a search with
 * every criterion left null, and the other calls are forwarded unchanged.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class DoctorService : IDoctorService
    {
        private readonly IDoctorRepository doctorRepository;

        public DoctorService(IDoctorRepository doctorRepository)
        {
            this.doctorRepository = doctorRepository;
        }

        /// <summary>
        /// Leaves all five search criteria null and passes paging straight through. By default it
        /// asks for page 0 with size 10000, so one large page is requested.
        /// </summary>
        public async Task<Response<PageDto<DoctorDto>>> GetAllDoctors(int page = 0, int size = 10000) 
        {
            DoctorSearchDto searchDto = new DoctorSearchDto
            {
                branch = null,
                key = null,
                maxPatientAge = null,
                minPatientAge = null,
                speciality = null
            };
            return await doctorRepository.SearchDoctors(searchDto, page, size);
        }

        public async Task<Response<DoctorDto>> GetDoctorProfile(long doctorId) => 
            await doctorRepository.GetDoctorProfile(doctorId);

        /// <summary>
        /// Forwards the request object and paging values to the repository as given.
        /// </summary>
        public async Task<Response<System.Collections.Generic.List<DoctorDto>>> GetDoctorsByBranchBySpeciality(EmployeeRequest employeeRequest, int page = 0, int size = 10000)
        {
            return await doctorRepository.GetDoctorsByBranchBySpeciality(employeeRequest, page, size);
        }
    }
}
