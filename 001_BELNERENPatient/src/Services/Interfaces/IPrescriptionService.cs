using System.Collections.Generic;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Prescription history, ordering, and prescription codes.
    /// </summary>
    public interface IPrescriptionService {
        /// <summary>
        /// Uses no pesel, unlike GetPatientsPrescriptionCodes.
        /// </summary>
        Task<Response<PageDto<PrescriptionDto>>> GetPatientsPrescriptions();

        /// <summary>
        /// Sends the order for the prescription.
        /// </summary>
        Task<Response<bool>> OrderPrescription(PrescriptionDto presc);

        /// <summary>
        /// Downloads prescription codes connected to patient.
        /// </summary>
        Task<Response<List<PrescriptionCodeDto>>> GetPatientsPrescriptionCodes(string pesel);
    }
}
