using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Branch lookups; GetNearestBranch returns its own response type instead of the Response
    /// wrapper.
    /// </summary>
    public interface IBranchService {
        Task<Response<List<BranchAPI>>> GetAllBranches();
        /// <summary>
        /// Takes no coordinates.
        /// </summary>
        Task<BranchGeoResponse> GetNearestBranch();
		/// <summary>
		/// Looks a branch up by facility id, which is a separate key from the branch id used by
		/// GetBranchById.
		/// </summary>
		Task<Response<BranchAPI>> GetBranchByFacilityId(int facilityId);

		/// <summary>
		/// Downloads a branch by its id.
		/// </summary>
		/// <returns>The branch by identifier.</returns>
		/// <param name="branchId">Branch identifier.</param>
		Task<Response<BranchAPI>> GetBranchById(int branchId);

		/// <summary>
		/// Downloads a list of available branches connected to service options, which were pointed by their ids.
		/// </summary>
		/// <param name="servicesOptionsIdsInts">Services options identifiers ints.</param>
		Task<Response<List<BranchAPI>>> GetBranchesPerService(int[] servicesOptionsIdsInts);

    }
}
