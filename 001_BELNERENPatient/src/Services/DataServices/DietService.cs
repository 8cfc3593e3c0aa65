/*
 * Forwards diet requests to the diet repository: listing the user's diets as a page, and
 * downloading one diet, with no logic of its own.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class DietService : IDietService
    {
        private readonly IDietRepository dietRepository;
        public DietService(IDietRepository dietRepository)
        {
            this.dietRepository = dietRepository;
        }
        /// <summary>
        /// Returns a plain Task, so whatever the download produces is handled inside the
        /// repository.
        /// </summary>
        public async Task DownloadDiet(DietDto diet) =>
            await dietRepository.DownloadDiet(diet);

        public async Task<Response<PageDto<DietDto>>> GetUserDiets() => 
            await dietRepository.GetUserDiets();
    }
}
