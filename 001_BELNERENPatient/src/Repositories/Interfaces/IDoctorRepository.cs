/*
 * Declares the doctor lookups: one profile by id, the doctors of a branch and speciality, and a
 * paged search. The large default sizes (10000, 1000) ask for big first pages.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using NorneTra.Models.APIModels;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IDoctorRepository
    {
        Task<Response<DoctorDto>> GetDoctorProfile(long doctorId);
        Task<Response<List<DoctorDto>>> GetDoctorsByBranchBySpeciality(EmployeeRequest employeeRequest, int page = 0, int size = 10000);
        Task<Response<PageDto<DoctorDto>>> SearchDoctors(DoctorSearchDto doc, int page = 0, int size = 1000);
    }
}
