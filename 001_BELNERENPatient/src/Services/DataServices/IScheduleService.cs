/*
 * Declares the schedule operations at service level, each wrapped in Response. Three methods
 * repeat IScheduleRepository's signatures.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using NorneTra.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices {
    public interface IScheduleService {

        Task<Response<List<ScheduleAPI>>> GetSchedules(ScheduleRequest scheduleRequest);

        /// <summary>
        /// The only method with no repository counterpart: it looks schedules up from an
        /// AppointmentRegistrationDto over a dateFrom to dateTo range rather than a
        /// ScheduleRequest.
        /// </summary>
        Task<Response<List<ScheduleAPI>>> GetSchedulesByDoctor(AppointmentRegistrationDto app, DateTime dateFrom, DateTime dateTo);
        Task<Response<List<DoctorDto>>> GetSchedulesOrdered(int serviceOptionId, int facilityId, int dayOffset, int page, int offset);
        Task<Response<DoctorShortContainer>> GetAvailableSchedulesOrdered(int serviceOptionId, int facilityId, DateTime dateTime, int dayOffset, int page, int offset);
    }
}
