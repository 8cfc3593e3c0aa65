/*
 * Declares the lists and downloads of three kinds of patient documents: research, RTG and USG.
 * Each list is paged and filtered by a search key, and each download takes one Document and
 * returns no result.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IMedicalResearchRepository
    {
        Task DownloadResearch(Document research);
        Task DownloadRTG(Document rtg);
        Task DownloadUSG(Document usg);
        Task<Response<PageDto<Document>>> GetPatientsMedicalResearch(string searchKey, int page = 0, int size = 10000);
        Task<Response<PageDto<Document>>> GetPatientsRTGs(string searchKey, int page = 0, int size = 10000);
        Task<Response<PageDto<Document>>> GetPatientsUSGs(string searchKey, int page = 0, int size = 10000);
    }
}
