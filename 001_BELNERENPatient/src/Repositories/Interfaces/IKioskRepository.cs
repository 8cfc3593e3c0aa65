/*
 * Declares fetching the full lists of kiosk payers and kiosk services, each wrapped in a Response.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IKioskRepository
    {
        Task<Response<List<KioskPayerDto>>> GetAllKioskPayers();
        Task<Response<List<KioskServiceDto>>> GetAllKioskServices();
    }
}
