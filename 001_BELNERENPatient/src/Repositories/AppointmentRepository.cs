/*
 * Wraps the appointment endpoints of the mobile API. Each method builds a URL under MobileUrl,
 * mostly under a profile path that uses settingsService.Pesel read at call time, and passes it to
 * networkClient: SendToApi when a body is posted, GetDataFromApi when nothing is sent. Three
 * methods take pesel as an argument instead of reading the setting. Error handling differs by
 * method: some return a new Response<bool> on exception, some also log it, GetPatientsAppointments
 * logs and returns null, and the rest have no try block, so exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;

namespace BELNEREN.Patient.Repositories
{
    public class AppointmentRepository : BaseRepository, IAppointmentRepository
    {
        public AppointmentRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
        {
        }

        public async Task<Response<bool>> CancelAppointment(AppointmentDto appointment)
        {
            try
            {
                // The whole appointment object is the request body. An exception is turned into a
                // freshly constructed Response<bool> and is not logged.
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/cancel/";
                return await networkClient.SendToApi<bool>(url, appointment, false, true);
            }catch
            {
                return new Response<bool>();
            }
        }

        public async Task<Response<bool>> ConfirmAppointment(int? icVisitId)
        {
            Response<bool> toReturn = new Response<bool>();

            try
            {
                // The endpoint takes an array, so the single id is wrapped: 42 becomes { 42 }. A
                // null id is still sent as a one-element array holding null.
                int?[] options = new int?[] { icVisitId };
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/confirm/";
                return await networkClient.SendToApi<bool>(url, options, false, true);
            }
            catch (Exception)
            {
                // toReturn is used only on this path. A successful call returns the network
                // client's response directly.
                return toReturn;
            }
        }

        public async Task<Response<int>> GetAppointmentsLeft(string pesel)
        {
            // Uses the pesel argument rather than settingsService.Pesel, and has no try block, so
            // a network exception propagates to the caller.
            string url = MobileUrl + $"/profile/{pesel}/appointments/left";
#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<int>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public async Task<Response<int>> GetAppointmentsLeftForService(string pesel, int serviceId)
        {
            // For serviceId 7 this gives
            // "{MobileUrl}/profile/{pesel}/appointments/left/service/7".
            string url = $"{MobileUrl}/profile/{pesel}/appointments/left/service/{serviceId}";

#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<int>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public async Task<Response<List<BannerDto>>> GetDashboardAds()
        {
            // Here the pesel goes in as a query parameter instead of a path segment. Its value is
            // appended exactly as stored.
            string url = MobileUrl + "/banners/patient?pesel=" + settingsService.Pesel;

#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<List<BannerDto>>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        /// <summary>
        /// With no arguments this asks for page 0 with up to 1000 appointments.
        /// </summary>
        public async Task<Response<PageDto<AppointmentDto>>> GetPatientsAppointments(HistoryRequest request = null, int page = 0, int size = 1000)
        {
            try
            {
                // A null request is replaced with one whose date and search are both null, so a
                // body is always posted.
                if (request == null)
                {
                    request = new HistoryRequest()
                    {
                        date = null,
                        search = null
                    };
                }

                var pesel = settingsService.Pesel;
                var url = $"{MobileUrl}/profile/{pesel}/appointments/list?page={page}&size={size}";
                return await networkClient.SendToApi<PageDto<AppointmentDto>>(url, request, true, true);
            }
            catch (Exception ex)
            {
                LogHelper.AddError(ex);
                // Unlike the Response<bool> methods, failure here yields null, so callers must
                // null-check the result before reading it.
                return null;
            }
        }

        public async Task<Response<List<PaymentMethodAPI>>> GetPaymentMethodsPerService(ServiceDto service, string pesel)
        {
            // The pesel comes from the argument. The service object is posted as the body, and
            // there is no try block.
            string url = MobileUrl + $"/profile/{pesel}/payments";

            return await networkClient.SendToApi<List<PaymentMethodAPI>>(url, service, true, true);
        }

        public async Task<Response<List<Document>>> GetRecommendations(int[] servicesID)
        {
            string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/recommendations/";
            // The array of service ids is the request body. Exceptions are not caught.
            return await networkClient.SendToApi<List<Document>>(url, servicesID, true, true);

        }

        public async Task<Response<PageDto<AppointmentDto>>> GetUpcomingAppointments()
        {
            // No page or size parameters are sent, unlike GetPatientsAppointments.
            string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/pending";

#pragma warning disable CS0618 // Type or member is obsolete
            return await networkClient.GetDataFromApi<PageDto<AppointmentDto>>(url);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public async Task<Response<bool>> RateAppointment(AppointmentDto appointment)
        {
            Response<bool> toReturn = new Response<bool>();

            try
            {
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/rate";
                return await networkClient.SendToApi<bool>(url, appointment, false, true);
            }
            catch
            {
                return toReturn;
            }
        }

        public async Task<Response<bool>> RegisterAppointment(AppointmentRegistrationDto app)
        {
            Response<bool> toReturn = new Response<bool>();

            try
            {
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments";
                return await networkClient.SendToApi<bool>(url, app, false, true);
            }
            catch (Exception e)
            {
                // The error is logged and control falls through to return the empty toReturn.
                LogHelper.AddError(e);
            }

            return toReturn;
        }

        /// <summary>
        /// Launches payment for appointment
        /// </summary>
        /// <param name="app"></param>
        /// <returns>server response for the payment request</returns>
        public async Task<Response<bool>> PayForAppointment(AppointmentDto app)
        {
            Response<bool> toReturn = new Response<bool>();

            try
            {
                // Posts the appointment to the new_payment endpoint. On exception the error is
                // logged and the empty toReturn below is returned.
                string url = MobileUrl + $"/profile/{settingsService.Pesel}/appointments/new_payment";

                return await networkClient.SendToApi<bool>(url, app, false, true);
            }
            catch (Exception e)
            {
                LogHelper.AddError(e);
            }

            return toReturn;
        }
    }
}
