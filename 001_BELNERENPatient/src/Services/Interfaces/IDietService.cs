/*
 * Declares listing the user's diets as a paged result and downloading one DietDto.
 */
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Services.Interfaces {
    public interface IDietService {
        Task DownloadDiet(DietDto Diet);
        Task<Response<PageDto<DietDto>>> GetUserDiets();
    }
}
