/*
 * Forwards medical-research requests to its repository. Three methods return paged lists of
 * documents (research, RTG and USG) filtered by a search key, and three download one document of
 * each kind. No argument is checked or changed here.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class MedicalResearchService : IMedicalResearchService
    {
        private readonly IMedicalResearchRepository medicalResearchRepository;
        public MedicalResearchService(IMedicalResearchRepository medicalResearchRepository)
        {
            this.medicalResearchRepository = medicalResearchRepository;
        }

        /// <summary>
        /// The three download methods return a plain Task; what they save or open is left to the
        /// repository.
        /// </summary>
        public async Task DownloadResearch(Document research) => 
            await medicalResearchRepository.DownloadResearch(research);

        public async Task DownloadRTG(Document research) =>
            await medicalResearchRepository.DownloadRTG(research);

        public async Task DownloadUSG(Document research) =>
            await medicalResearchRepository.DownloadUSG(research);

        /// <summary>
        /// Without paging arguments each list asks for page 0 with size 10000, so one large page is
        /// requested; searchKey goes to the repository as given.
        /// </summary>
        public async Task<Response<PageDto<Document>>> GetPatientsMedicalResearch(string searchKey, int page = 0, int size = 10000) =>
            await medicalResearchRepository.GetPatientsMedicalResearch(searchKey, page, size);

        public async Task<Response<PageDto<Document>>> GetPatientsRTGs(string searchKey, int page = 0, int size = 10000) =>
            await medicalResearchRepository.GetPatientsRTGs(searchKey, page, size);

        public async Task<Response<PageDto<Document>>> GetPatientsUSGs(string searchKey, int page = 0, int size = 10000) =>
            await medicalResearchRepository.GetPatientsUSGs(searchKey, page, size);
    }
}
