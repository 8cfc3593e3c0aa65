/*
 * Declares, for each of three document kinds (research, RTG, USG), a paged search by searchKey and
 * a download of one Document.
 */
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Services.Interfaces {
    public interface IMedicalResearchService {
        Task DownloadResearch(Document Research);
        Task DownloadRTG(Document Research);
        Task DownloadUSG(Document research);
        /// <summary>
        /// page defaults to 0 and size to 10000, as in the RTG and USG searches.
        /// </summary>
        Task<Response<PageDto<Document>>> GetPatientsMedicalResearch(string searchKey, int page = 0, int size = 10000);
        Task<Response<PageDto<Document>>> GetPatientsRTGs(string searchKey, int page = 0, int size = 10000);
        Task<Response<PageDto<Document>>> GetPatientsUSGs(string searchKey, int page = 0, int size = 10000);
    }
}
