/*
 * Queries doctor schedules, either by posting a ScheduleRequest or by building GET URLs for a
 * service option with an optional facility filter and paging. A facilityId of 0 leaves the
 * facility parameter out of the query.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using NorneTra.Models.APIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class ScheduleRepository : BaseRepository, IScheduleRepository
    {
        public ScheduleRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        public async Task<Response<List<ScheduleAPI>>> GetSchedules(ScheduleRequest scheduleRequest)
        {
            var url = MobileUrl + "/schedules";
            LogHelper.AddInfo("In repo");
            return await networkClient.SendToApi<List<ScheduleAPI>>(url, scheduleRequest, true);
        }

        public async Task<Response<List<DoctorDto>>> GetSchedulesOrdered(int serviceOptionId, int facilityId, int dayOffset, int page, int offset)
        {
            // For example, serviceOptionId 5, facilityId 0, dayOffset 7, page 1 and offset 20 give
            // .../doctors/services/5/schedules?dayOffset=7&page=1&offset=20. A facilityId of 3
            // would insert facilityId=3& before dayOffset.
            var facilityInfo = facilityId != 0 ? $"facilityId={facilityId}&" : "" ;
            var url = $"{MobileUrl}/doctors/services/{serviceOptionId}/schedules?" + facilityInfo + $"dayOffset={dayOffset}&page={page}&offset={offset}";
            return await networkClient.GetDataFromApi<List<DoctorDto>>(url);
        }

        public async Task<Response<DoctorShortContainer>> GetAvailableSchedulesOrdered(int serviceOptionId, int facilityId, DateTime date, int dayOffset, int page, int offset)
        {
            var facilityInfo = facilityId != 0 ? $"facilityId={facilityId}&" : "";
            // The date becomes milliseconds since the Unix epoch, and the cast to long drops any
            // fraction. DateTime subtraction ignores Kind, so the date's ticks are used as given;
            // a date one day after the epoch yields 86400000.
            long dateMsTimestamp = (long)(date - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // In this URL, dayOffset is sent as days and offset is sent as size.
            var url = $"{MobileUrl}/doctors/services/{serviceOptionId}/available?" + facilityInfo + $"dateFrom={dateMsTimestamp}&days={dayOffset}&page={page}&size={offset}";

            return await networkClient.GetDataFromApi<DoctorShortContainer>(url);
        }
    }
}
