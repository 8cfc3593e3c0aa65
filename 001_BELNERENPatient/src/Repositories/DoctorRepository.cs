/*
 * Wraps the doctor endpoints under the inherited MobileUrl. GetDoctorProfile reads one doctor by
 * id with a GET. The two list calls post a request object to a paged URL through
 * networkClient.SendToApi. The network client and settings service given to the constructor go
 * straight to BaseRepository.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.Generic;
using NorneTra.Models.APIModels;

namespace BELNEREN.Patient.Repositories
{
    public class DoctorRepository : BaseRepository, IDoctorRepository
    {
		public DoctorRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<DoctorDto>> GetDoctorProfile(long doctorId)
        {
            // Any exception from building the URL or making the call becomes a null result instead
            // of a Response, so callers need a null check. The list methods below have no try
            // block, so their exceptions reach the caller.
            try
            {
                var url = $"{MobileUrl}/doctors/{doctorId}";
                return await networkClient.GetDataFromApi<DoctorDto>(url);
            }
            catch (Exception e) 
            { 
                return null; 
            }
        }

        /// <summary>
        /// Page and size go into the query string, with defaults of 0 and 10000; the
        /// EmployeeRequest is sent as the body.
        /// </summary>
        public async Task<Response<List<DoctorDto>>> GetDoctorsByBranchBySpeciality(EmployeeRequest employeeRequest, int page = 0, int size = 10000)
        {
            var uri = $"{MobileUrl}/doctors?page={page}&size={size}";
            return await networkClient.SendToApi<List<DoctorDto>>(uri, employeeRequest, true);
        }

        public async Task<Response<PageDto<DoctorDto>>> SearchDoctors(DoctorSearchDto doc, int page = 0, int size = 1000)
        {
            var uri = $"{MobileUrl}/doctors/search?page={page}&size={size}";
            return await networkClient.SendToApi<PageDto<DoctorDto>>(uri, doc, true);
        }
    }
}
