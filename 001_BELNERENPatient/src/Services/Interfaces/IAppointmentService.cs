/*
 * Declares the appointment operations, each returned asynchronously inside a Response: listing,
 * registering, confirming, cancelling, rating and paying for appointments, plus counts of
 * remaining appointments, payment methods per service, recommendations and dashboard banners.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.Interfaces {
    public interface IAppointmentService {
        Task<Response<bool>> CancelAppointment(AppointmentDto appointment);
        /// <summary>
        /// icVisitId is a nullable int, so callers may pass null.
        /// </summary>
        Task<Response<bool>> ConfirmAppointment(int? icVisitId);
        Task<Response<int>> GetAppointmentsLeft(string pesel);
        Task<Response<int>> GetAppointmentsLeftForService(string pesel, int serviceId);
        /// <summary>
        /// Overloaded with the parameterless GetCurrentAppointments below; this form takes a branch
        /// name.
        /// </summary>
        Task<Response<IList<AppointmentDto>>> GetCurrentAppointments(string branchName);
        /// <summary>
        /// Every parameter is optional, so a bare call asks for page 0 of size 1000 with a null
        /// HistoryRequest.
        /// </summary>
        Task<Response<PageDto<AppointmentDto>>> GetPatientsAppointments(HistoryRequest request = null, int page = 0, int size = 1000);
        Task<Response<List<PaymentMethodAPI>>> GetPaymentMethodsPerService(ServiceDto service, string pesel);
        Task<Response<List<Document>>> GetRecommendations(int[] servicesID);
        Task<Response<bool>> RateAppointment(AppointmentDto appointment);
        Task<Response<bool>> RegisterAppointment(AppointmentRegistrationDto app);
        Task<Response<bool>> PayForAppointment(AppointmentDto app);
        Task<Response<IList<AppointmentDto>>> GetCurrentAppointments();
        Task<Response<List<BannerDto>>> GetDashboardAds();
    }
}
