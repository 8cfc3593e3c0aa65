/*
 * Declares the appointment calls of the patient's account: listing past and upcoming visits,
 * counting the visits left, and fetching payment methods and recommendations per service. It also
 * covers dashboard banners and registering, confirming, cancelling, rating and paying for a visit.
 * Each result comes wrapped in a Response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;

namespace BELNEREN.Patient.Repositories.Interfaces
{
    public interface IAppointmentRepository
    {
        Task<Response<bool>> CancelAppointment(AppointmentDto appointment);
        Task<Response<bool>> ConfirmAppointment(int? icVisitId);
        Task<Response<int>> GetAppointmentsLeft(string pesel);
        Task<Response<int>> GetAppointmentsLeftForService(string pesel, int serviceId);
        Task<Response<List<BannerDto>>> GetDashboardAds();
        /// <summary>
        /// With no request and the defaults, this asks for the first page of up to 1000
        /// appointments.
        /// </summary>
        Task<Response<PageDto<AppointmentDto>>> GetPatientsAppointments(HistoryRequest request = null, int page = 0, int size = 1000);
        Task<Response<List<PaymentMethodAPI>>> GetPaymentMethodsPerService(ServiceDto service, string pesel);
        Task<Response<List<Document>>> GetRecommendations(int[] servicesID);
        Task<Response<PageDto<AppointmentDto>>> GetUpcomingAppointments();
        Task<Response<bool>> RateAppointment(AppointmentDto appointment);
        Task<Response<bool>> RegisterAppointment(AppointmentRegistrationDto app);
        Task<Response<bool>> PayForAppointment(AppointmentDto app);
    }
}
