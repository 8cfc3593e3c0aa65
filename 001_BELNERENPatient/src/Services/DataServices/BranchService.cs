/*
 * Gives the app branch data from the branch repository, mostly by forwarding calls. Two methods
 * add logic. GetBranchByFacilityId searches the full branch list for a facility id.
 * GetNearestBranch compares the device's current position with the configured branches'
 * coordinates to find one within 200 metres.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GeoCoordinatePortable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class BranchService : IBranchService
    {
        private readonly IBranchRepository branchRepository;

        public BranchService(IBranchRepository branchRepository)
        {
            this.branchRepository = branchRepository;
        }

        public async Task<Response<List<BranchAPI>>> GetAllBranches() => 
            await branchRepository.GetAllBranches();

        /// <summary>
        /// Loads every branch and returns the first whose facilityId matches; no match still gives
        /// IsCorrect true with null Data. Any exception is caught and its message returned with
        /// IsCorrect false, whether it comes from the repository call or from reading its Data.
        /// </summary>
        public async Task<Response<BranchAPI>> GetBranchByFacilityId(int facilityId)
        {
            Response<BranchAPI> toReturn = new Response<BranchAPI>();
            try
            {
                var branches = await branchRepository.GetAllBranches();
                toReturn.IsCorrect = true;
                toReturn.Data = branches.Data.FirstOrDefault(s => s.facilityId == facilityId);
                return toReturn;
            }
            catch (Exception e)
            {
                toReturn.IsCorrect = false;
                toReturn.Message = e.Message;
                return toReturn;
            }
        }

        /// <summary>
        /// This and the next method forward their ids to the repository as given.
        /// </summary>
        public async Task<Response<BranchAPI>> GetBranchById(int branchId) =>
            await branchRepository.GetBranchById(branchId);

        public async Task<Response<List<BranchAPI>>> GetBranchesPerService(int[] servicesOptionsIdsInts) =>
            await branchRepository.GetBranchesPerService(servicesOptionsIdsInts);

        /// <summary>
        /// Returns the first configured branch within 200 m of the device, in list order, not the
        /// closest one. If none is in range, it returns success with a null Branch. A failed
        /// branch fetch or a location failure returns IsCorrect false.
        /// </summary>
        public async Task<BranchGeoResponse> GetNearestBranch()
        {
            var configBranches = await branchRepository.GetConfiguredBranches();

            List<BranchAPI> branches = configBranches?.Data;
            if (branches == null)
            {
                return new BranchGeoResponse()
                {
                    IsCorrect = false
                };
            }

            // The position is requested only after the branch list is known to exist, so a failed
            // branch fetch asks for no location.
            var response = await Helpers.LocationHelper.GetCurrentPosition();
            if (!response.IsCorrect)
            {
                return new BranchGeoResponse()
                {
                    IsCorrect = false
                };
            }

            foreach (BranchAPI branch in branches)
            {
                // Null entries are skipped. GetDistanceTo gives metres and the test is strictly
                // less than 200. A branch 150 m away is therefore returned, while one exactly 200
                // m away is not.
                if (branch != null)
                {
                    GeoCoordinate devicePosition = new GeoCoordinate(response.Data.Latitude, response.Data.Longitude);

                    // The branch coordinates are cast to double because GeoCoordinate takes
                    // doubles.
                    GeoCoordinate branchPosition = new GeoCoordinate((double)branch.latitude, (double)branch.longitude);

                    if (devicePosition.GetDistanceTo(branchPosition) < 200d)
                    {
                        return new BranchGeoResponse()
                        {
                            Branch = branch,
                            IsCorrect = true
                        };
                    }
                }
            }

            return new BranchGeoResponse()
            {
                IsCorrect = true
            };
        }
    }
}
