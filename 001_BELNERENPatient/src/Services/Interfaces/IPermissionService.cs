/*
 * Declares asynchronous storage and location permission checks, each yielding a bool.
 */
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    public interface IPermissionService {
        Task<bool> VerifyStoragePermission();

        Task<bool> VerifyLocationPermission();
    }
}
