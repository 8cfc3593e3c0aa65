/*
 * Forwards prescription requests to the prescription repository: the patient's prescriptions as a
 * page, the electronic prescription codes for a pesel, and ordering a prescription.
 */
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.Models;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace BELNEREN.Patient.Services.DataServices
{
    public class PrescriptionService : IPrescriptionService
    {
        private readonly IPrescriptionRepository prescriptionRepository;

        public PrescriptionService(IPrescriptionRepository prescriptionRepository)
        {
            this.prescriptionRepository = prescriptionRepository;
        }

        public async Task<Response<PageDto<PrescriptionDto>>> GetPatientsPrescriptions() => await prescriptionRepository.GetPatientsPrescriptions();

        /// <summary>
        /// Calls the repository's GetElectronicPrescriptions, so the service and repository names
        /// differ; the pesel is passed unchanged.
        /// </summary>
        public async Task<Response<List<PrescriptionCodeDto>>> GetPatientsPrescriptionCodes(string pesel) => await prescriptionRepository.GetElectronicPrescriptions(pesel);

        public async Task<Response<bool>> OrderPrescription(PrescriptionDto presc) => await prescriptionRepository.OrderPrescription(presc);
    }
}
