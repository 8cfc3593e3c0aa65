/*
 * Lists a profile's diets and downloads one as a PDF. GetUserDiets is a plain GET through
 * networkClient. DownloadDiet instead builds the download URL, takes the auth header from
 * networkClient, and passes both to an IDownloader resolved from the SimpleIoc default container
 * at call time, not injected through the constructor.
 */
using BELNEREN.Patient.Dependency;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class DietRepository : BaseRepository, IDietRepository
    {
        public DietRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
        {
        }

        /// <summary>
        /// Returns nothing, and every failure is only logged, including a null Diet or an
        /// unregistered IDownloader. The caller gets no signal either way.
        /// </summary>
        public async Task DownloadDiet(DietDto Diet)
        {
            try
            {
                // The id is cast to int before formatting, so an id of 12 gives
                // ".../diets/12/download".
                string url = $"{MobileUrl}/profile/{settingsService.Pesel}/diets/{(int)Diet.id}/download";

                // The download request is made by IDownloader, not networkClient, so the header is
                // taken here to give that request the same authorization.
                AuthenticationHeaderValue header = networkClient.GetAuthHeader();

                await SimpleIoc.Default.GetInstance<IDownloader>().DownloadAndShowPDF(url, header);
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
        }

        public async Task<Response<PageDto<DietDto>>> GetUserDiets()
        {
            Response<PageDto<DietDto>> toReturn = new Response<PageDto<DietDto>>();

            try
            {
                // Asks only for page 0 with size 50; no further pages are requested.
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/diets?page=0&size=50";
#pragma warning disable CS0618 // Type or member is obsolete
                return await networkClient.GetDataFromApi<PageDto<DietDto>>(url);
#pragma warning restore CS0618 // Type or member is obsolete
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }

            // Reached only after an exception has been logged, so the caller gets the empty
            // Response constructed at the top of the method.
            return toReturn;
        }
    }
}
