/*
 * Declares listing the user's diets as a page and downloading one diet, which returns no result.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IDietRepository
    {
        Task DownloadDiet(DietDto Diet);
        Task<Response<PageDto<DietDto>>> GetUserDiets();
    }
}
