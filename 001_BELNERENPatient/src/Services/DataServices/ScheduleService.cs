/*
 * Passes schedule queries from callers to the schedule repository and returns its responses
 * unchanged. Most methods only forward their arguments. GetSchedulesByDoctor instead builds a
 * ScheduleRequest from an appointment registration and a date range, then calls the same
 * repository query that GetSchedules uses.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using NorneTra.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class ScheduleService : IScheduleService
    {
        private readonly IScheduleRepository scheduleRepository;

        public ScheduleService(IScheduleRepository scheduleRepository)
        {
            this.scheduleRepository = scheduleRepository;
        }
        public async Task<Response<List<ScheduleAPI>>> GetSchedules(ScheduleRequest scheduleRequest)
        {
            LogHelper.AddInfo("In service");
            return await scheduleRepository.GetSchedules(scheduleRequest);
        }
        public async Task<Response<List<DoctorDto>>> GetSchedulesOrdered(int serviceOptionId, int facilityId, int dayOffset, int page, int offset)
        {
            return await scheduleRepository.GetSchedulesOrdered(serviceOptionId,facilityId,dayOffset,page,offset);
        }
        public async Task<Response<DoctorShortContainer>> GetAvailableSchedulesOrdered(int serviceOptionId, int facilityId, DateTime dateTime, int dayOffset, int page, int offset)
        {
            return await scheduleRepository.GetAvailableSchedulesOrdered(serviceOptionId, facilityId, dateTime, dayOffset, page, offset);
        }
        /// <summary>
        /// Any exception while building the request or querying is swallowed, and a new empty
        /// Response is returned instead of a result. This covers a registration with no doctor, or
        /// a specific branch with no branchId.
        /// </summary>
        public async Task<Response<List<ScheduleAPI>>> GetSchedulesByDoctor(AppointmentRegistrationDto app, DateTime dateFrom, DateTime dateTo)
        {
            Response<List<ScheduleAPI>> toReturn = new Response<List<ScheduleAPI>>();
            try
            {
                ScheduleRequest scheduleRequest = new ScheduleRequest();
                scheduleRequest.employeeId = (int?)app.Doctor.icId;
                // Dates are sent as yyyy-MM-dd text with the time part dropped; the 00:00–23:59
                // hour window set below keeps every slot of those days.
                scheduleRequest.dateFrom = dateFrom.ToString("yyyy-MM-dd");
                scheduleRequest.dateTo = dateTo.ToString("yyyy-MM-dd");
                // A specific branch limits the request to its location and facility; any branch
                // leaves both null, so no place filter is sent.
                if (!app.IsAnyBranch)
                {
                    scheduleRequest.locationId = (int?)app.branchId.Value;
                    scheduleRequest.facilityId = app.Branch?.facilityId;
                }
                else
                {
                    //filters for any branch -- dont limit
                    scheduleRequest.facilityId = null;
                    scheduleRequest.locationId = null;
                }
                scheduleRequest.hourFrom = "00:00";
                scheduleRequest.hourTo = "23:59";
                // The payment method name is upper-cased before the check, so Nfz also counts; a
                // missing payment method gives false.
                scheduleRequest.nfz = (app.PaymentMethod?.name.ToUpper() == "NFZ" ? true : false);
                scheduleRequest.personId = null;
                scheduleRequest.serviceOptionId = app.speciality.optionId;

                return await scheduleRepository.GetSchedules(scheduleRequest);
            }
            catch (Exception)
            {
            }
            return toReturn;
        }
    }
}
