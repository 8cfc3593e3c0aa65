/*
 * Pairs a branch with an IsCorrect flag, both serialized under their property names as they stand.
 */
using BELNEREN.Patient.Models.APIModels;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Models
{
    public class BranchGeoResponse
    {
        public BranchAPI Branch { get; set; }
        public bool IsCorrect { get; set; }
    }
}
