/*
 * Declares the asynchronous schedule queries a repository must answer, each wrapped in Response;
 * the two ordered queries page their results by page and offset alongside a dayOffset.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using NorneTra.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces {
    public interface IScheduleRepository {
        Task<Response<List<ScheduleAPI>>> GetSchedules(ScheduleRequest scheduleRequest);
        Task<Response<List<DoctorDto>>> GetSchedulesOrdered(int serviceOptionId, int facilityId, int dayOffset, int page, int offset);
        /// <summary>
        /// Unlike GetSchedulesOrdered, this takes a specific date and returns one
        /// DoctorShortContainer instead of a list.
        /// </summary>
        Task<Response<DoctorShortContainer>> GetAvailableSchedulesOrdered(int serviceOptionId, int facilityId, DateTime date, int dayOffset, int page, int offset);
    }
}
