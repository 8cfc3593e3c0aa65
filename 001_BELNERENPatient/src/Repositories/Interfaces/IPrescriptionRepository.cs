/*
 * Declares listing the patient's prescriptions as a page, ordering one, and fetching the
 * electronic prescription codes for a pesel, each wrapped in a Response.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IPrescriptionRepository
    {
        Task<Response<PageDto<PrescriptionDto>>> GetPatientsPrescriptions();
        Task<Response<bool>> OrderPrescription(PrescriptionDto presc);
        Task<Response<List<PrescriptionCodeDto>>> GetElectronicPrescriptions(string pesel);
    }
}
