/*
 * Declares the one call that fetches the current Android app version as a string.
 */
using BELNEREN.Patient.Models;
using System;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface ICurrentVersionRepository
    {
        Task<Response<string>> GetCurrentAndroidVersion();
    }
}
