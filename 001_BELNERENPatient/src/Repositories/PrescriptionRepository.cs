/*
 * Reads and orders prescriptions for the account whose Pesel is stored in settings, and lists
 * electronic prescription codes for any given pesel. The two profile methods log exceptions
 * through LogHelper and return a pre-built default Response. GetElectronicPrescriptions returns
 * null on failure without logging.
 */
using System;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Collections.Generic;

namespace BELNEREN.Patient.Repositories
{
    public class PrescriptionRepository : BaseRepository, IPrescriptionRepository
    {
		public PrescriptionRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<PageDto<PrescriptionDto>>> GetPatientsPrescriptions()
        {
            var toReturn = new Response<PageDto<PrescriptionDto>>();
            try
            {
                // Page and size are fixed in the URL, so at most 500 prescriptions come back, all
                // from page 0.
                var url = MobileUrl + "/profile/" + settingsService.Pesel + "/prescriptions?page=0&size=500";
                toReturn = await networkClient.GetDataFromApi<PageDto<PrescriptionDto>>(url);
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }
            return toReturn;
        }

        /// <summary>
        /// Exceptions are logged, and the caller gets a default Response&lt;bool&gt;.
        /// </summary>
        public async Task<Response<bool>> OrderPrescription(PrescriptionDto presc)
        {
            var toReturn = new Response<bool>();
            try
            {
                var url = MobileUrl + "/profile/" + settingsService.Pesel + "/prescriptions";
                // The whole PrescriptionDto is posted as the body to the same prescriptions path
                // that is used for reading.
                toReturn = await networkClient.SendToApi<bool>(url, presc);
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }

            return toReturn;
        }

        public async Task<Response<List<PrescriptionCodeDto>>> GetElectronicPrescriptions(string pesel)
        {
            try
            {
                // This uses the pesel argument and a /patients/ route instead of the stored Pesel
                // under /profile/.
                var url = MobileUrl + "/patients/" + pesel + "/eprescriptions";
                return await networkClient.GetDataFromApi<List<PrescriptionCodeDto>>(url);
            }
            catch (Exception e)
            { 
                // Callers must check for null here, not only for an unsuccessful Response.
                return null; 
            }    
        }
    }
}
