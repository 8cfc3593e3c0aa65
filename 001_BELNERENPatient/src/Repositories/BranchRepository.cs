/*
 * Reads branch data from MobileUrl endpoints that take no profile segment. The list,
 * configured-list and single-branch lookups use GetDataFromApi, while the per-service lookup posts
 * an array of option ids through SendToApi. All four methods catch any exception and return null
 * without logging, so a null result is the only failure signal a caller gets.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class BranchRepository : BaseRepository, IBranchRepository
    {
        public BranchRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
        {
        }

        public async Task<Response<List<BranchAPI>>> GetAllBranches()
        {
            try
            {
                string url = MobileUrl + "/branches";

#pragma warning disable CS0618 // Type or member is obsolete
                // Returns every branch, whereas GetConfiguredBranches hits "/branches/configured"
                // for a narrower list.
                return await networkClient.GetDataFromApi<List<BranchAPI>>(url);
#pragma warning restore CS0618 // Type or member is obsolete
            }
            catch (Exception)
            {
                // Returns null instead of an empty Response, and the exception is discarded
                // without logging.
                return null;
            }
        }

        public async Task<Response<List<BranchAPI>>> GetConfiguredBranches()
        {
            try
            {
                string url = MobileUrl + "/branches/configured";

#pragma warning disable CS0618 // Type or member is obsolete
                return await networkClient.GetDataFromApi<List<BranchAPI>>(url);
#pragma warning restore CS0618 // Type or member is obsolete
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Response<BranchAPI>> GetBranchById(int branchId)
        {
            try
            {
                // The id is a path segment, so branchId 3 gives "{MobileUrl}/branches/3".
                string url = $"{MobileUrl}/branches/{branchId}";

#pragma warning disable CS0618 // Type or member is obsolete
                return await networkClient.GetDataFromApi<BranchAPI>(url);
#pragma warning restore CS0618 // Type or member is obsolete
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Response<List<BranchAPI>>> GetBranchesPerService(int[] servicesOptionsIdsInts)
        {
            try
            {
                string url = MobileUrl + "/services/branches";

                // The ids travel in the posted body, not in the URL, so the path is the same for
                // every query.
                return await networkClient.SendToApi<List<BranchAPI>>(url, servicesOptionsIdsInts, true, true);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
