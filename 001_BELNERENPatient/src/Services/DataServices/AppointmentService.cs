/*
 * Exposes appointment operations to the app, mostly by passing each call to the appointment
 * repository and returning its response unchanged. The two GetCurrentAppointments overloads do
 * more. Each fetches upcoming appointments plus the kiosk payers and kiosk services, and keeps
 * only payers and services whose Kioski flag is set. It then marks an appointment IsNotAvailable
 * when its payment method, payer or service option cannot be matched against those lists. The
 * appointment objects are flagged in place and returned in a new list.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Services.DataServices
{
    public class AppointmentService : IAppointmentService
    {
        /// <summary>
        /// Used by every method here, including both GetCurrentAppointments overloads, which read
        /// the upcoming appointments from it.
        /// </summary>
        private readonly IAppointmentRepository appointmentRepository;
        /// <summary>
        /// Read only by the two GetCurrentAppointments overloads, for the payer and service lists
        /// that decide availability.
        /// </summary>
        private readonly IKioskRepository kioskRepository;

        public AppointmentService(IAppointmentRepository appointmentRepository,
                                  IKioskRepository kioskRepository)
        {
            this.appointmentRepository = appointmentRepository;
            this.kioskRepository = kioskRepository;
        }

        /// <summary>
        /// This and the next three methods pass their arguments straight to the repository and
        /// return its response as is; nothing is checked or changed here.
        /// </summary>
        public async Task<Response<bool>> CancelAppointment(AppointmentDto appointment) => 
            await appointmentRepository.CancelAppointment(appointment);

        public async Task<Response<bool>> ConfirmAppointment(int? icVisitId) => 
            await appointmentRepository.ConfirmAppointment(icVisitId);

        public async Task<Response<int>> GetAppointmentsLeft(string pesel) =>
            await appointmentRepository.GetAppointmentsLeft(pesel);

        public async Task<Response<int>> GetAppointmentsLeftForService(string pesel, int serviceId) => 
            await appointmentRepository.GetAppointmentsLeftForService(pesel, serviceId);

        /// <summary>
        /// Keeps upcoming appointments whose branch name equals branchName exactly and that start
        /// within one hour or carry status "8". For example, at 10:00 a visit at 10:45 gives 45
        /// minutes and passes, while one at 11:30 gives 90 minutes and is dropped unless its status
        /// is "8".
        /// </summary>
        public async Task<Response<IList<AppointmentDto>>> GetCurrentAppointments(String branchName)
        {
            TimeSpan timeBeforeVisit = TimeSpan.FromHours(1);
            // All three requests start before any is awaited, so they run at the same time; each
            // result is awaited only where it is first needed.
            var getAppointmentsTask = appointmentRepository.GetUpcomingAppointments();
            var getAllKioskPayersTask = kioskRepository.GetAllKioskPayers();
            var getAllKioskServicesTask = kioskRepository.GetAllKioskServices();

            // The filter is applied once, so the loop flags exactly the appointments that are
            // returned. A past appointment gives a negative difference, so it also passes the
            // one-hour test. A failed request returns a failed response.
            var appointments = (await getAppointmentsTask).Data?.content.Where(x => x.branch.name == branchName).Where(x => (x.date - DateTime.Now <= timeBeforeVisit || x.status.Equals("8"))).ToList();
            if (appointments == null)
            {
                return new Response<IList<AppointmentDto>> { IsCorrect = false };
            }
            // Only entries with Kioski set count, so a payer or service that exists but lacks the
            // flag makes an appointment unavailable just as a missing one would. Where is
            // deferred, so this filter runs again on each Any call in the loop.
            var payers = (await getAllKioskPayersTask).Data.Where(x => x.Kioski);
            var services = (await getAllKioskServicesTask).Data.Where(x => x.Kioski);

            // The flag is only ever set to true here and never cleared, so an appointment that
            // arrives flagged stays flagged. The branch taken depends on payMethod.name, compared
            // as an exact string.
            foreach (var appointment in appointments)
            {

                // With no payment method, the appointment needs both a kiosk payer and a kiosk
                // service option. A missing payerId or optionId, or a failed lookup of either,
                // flags it.
                if (appointment.payMethod == null)
                {
                    if (appointment.payerId != null)
                    {
                        if(!payers.Any(x=> x.Id == appointment.payerId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                        if (appointment.optionId != null)
                        {
                            if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                            {
                                appointment.IsNotAvailable = true;
                            }
                        }
                        else
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }
                }
                else if (appointment.payMethod.name == "Gotówka" || appointment.payMethod.name == "Płatność online")
                {
                    appointment.IsNotAvailable = true;
                }
                else if (appointment.payMethod.name == "NFZ")
                {
                    if (appointment.optionId != null)
                    {
                        if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }
                }
                else if (appointment.payMethod.name == "Abonament / Inne Ubezpieczenie")
                {
                    if (appointment.payerId != null)
                    {
                        if (!payers.Any(x => x.Id == appointment.payerId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                        if (appointment.optionId != null)
                        {
                            if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                            {
                                appointment.IsNotAvailable = true;
                            }
                        }
                        else
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }
                }
                else
                {
                    appointment.IsNotAvailable = true;
                }
            }

            // IsCorrect is true even when the filters left nothing; the caller then gets an empty
            // list.
            return new Response<IList<AppointmentDto>>
            {
                IsCorrect = true,
                Data = appointments.ToList()
            };
        }

        /// <summary>
        /// Returns every upcoming appointment, with no branch or time filter, flagged by the same
        /// rules as the branch overload.
        /// </summary>
        public async Task<Response<IList<AppointmentDto>>> GetCurrentAppointments()
        {
            var result = await appointmentRepository.GetUpcomingAppointments();
            // A failed request returns a failed response.
            if (result.Data == null)
            {
                return new Response<IList<AppointmentDto>> { IsCorrect = false };
            }
            // Unlike the branch overload, these two requests start only after the appointments
            // have arrived and passed the null check. A failed appointment fetch therefore makes
            // no kiosk requests. The two still run at the same time as each other.
            var getAllKioskPayersTask = kioskRepository.GetAllKioskPayers();
            var getAllKioskServicesTask = kioskRepository.GetAllKioskServices();
            var appointments = result.Data.content;

            var payers = (await getAllKioskPayersTask).Data.Where(x => x.Kioski);
            var services = (await getAllKioskServicesTask).Data.Where(x => x.Kioski);

            // Same rules as the branch overload's loop: the flag only goes from unset to true, and
            // the payment method name decides which of payer and option must match the kiosk
            // lists.
            foreach (var appointment in appointments)
            {

                if (appointment.payMethod == null)
                {
                    if(appointment.payerId != null)
                    {
                        if (!payers.Any(x => x.Id == appointment.payerId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                        if (appointment.optionId != null)
                        {
                            if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                            {
                                appointment.IsNotAvailable = true;
                            }
                        }
                        else
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }    
                }
                else if (appointment.payMethod.name == "Gotówka" || appointment.payMethod.name == "Płatność online")
                {
                    appointment.IsNotAvailable = true;
                }
                else if (appointment.payMethod.name == "NFZ")
                {
                    if(appointment.optionId != null)
                    {
                        if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }
                }
                else if (appointment.payMethod.name == "Abonament / Inne Ubezpieczenie")
                {
                    if (appointment.payerId != null)
                    {
                        if (!payers.Any(x => x.Id == appointment.payerId.Value))
                        {
                            appointment.IsNotAvailable = true;
                        }
                        if (appointment.optionId != null)
                        {
                            if (!services.Any(x => x.OptionId == appointment.optionId.Value))
                            {
                                appointment.IsNotAvailable = true;
                            }
                        }
                        else
                        {
                            appointment.IsNotAvailable = true;
                        }
                    }
                    else
                    {
                        appointment.IsNotAvailable = true;
                    }
                }
                else
                {
                    appointment.IsNotAvailable = true;
                }
            }

            // ToList puts the repository's appointment objects, now flagged, into a new list.
            return new Response<IList<AppointmentDto>>
            {
                IsCorrect = true,
                Data = appointments.ToList()
            };
        }

        /// <summary>
        /// The remaining methods forward to the appointment repository unchanged.
        /// </summary>
        public async Task<Response<List<BannerDto>>> GetDashboardAds() =>
            await appointmentRepository.GetDashboardAds();

        /// <summary>
        /// With no arguments the request is null and page 0 with up to 1000 appointments is asked
        /// for; all three values go to the repository as given.
        /// </summary>
        public async Task<Response<PageDto<AppointmentDto>>> GetPatientsAppointments(HistoryRequest request = null, int page = 0, int size = 1000) =>
            await appointmentRepository.GetPatientsAppointments(request, page, size);

        public async Task<Response<List<PaymentMethodAPI>>> GetPaymentMethodsPerService(ServiceDto service, string pesel) =>
            await appointmentRepository.GetPaymentMethodsPerService(service, pesel);

        public async Task<Response<List<Document>>> GetRecommendations(int[] servicesID) => 
            await appointmentRepository.GetRecommendations(servicesID);

        public async Task<Response<bool>> RateAppointment(AppointmentDto appointment) => 
            await appointmentRepository.RateAppointment(appointment);

        public async Task<Response<bool>> RegisterAppointment(AppointmentRegistrationDto app) => 
            await appointmentRepository.RegisterAppointment(app);

        public async Task<Response<bool>> PayForAppointment(AppointmentDto app) => 
            await appointmentRepository.PayForAppointment(app);
    }
}
