/*
 * Declares the branch lookups: all branches, the configured ones, one by id, and those for the
 * given service option ids, each wrapped in a Response.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IBranchRepository
    {
        Task<Response<List<BranchAPI>>> GetAllBranches();
        Task<Response<List<BranchAPI>>> GetConfiguredBranches();
        Task<Response<BranchAPI>> GetBranchById(int branchId);
        Task<Response<List<BranchAPI>>> GetBranchesPerService(int[] servicesOptionsIdsInts);
    }
}
