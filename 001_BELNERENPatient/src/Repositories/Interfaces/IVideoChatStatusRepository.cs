/*
 * Declares one asynchronous lookup of a videoconsultation room status by username and appointment
 * id.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories.Interfaces {
    public interface IVideoChatStatusRepository {
        Task<Response<VideoconsultationRoomStatusDto>> getStatus(string username, int appointmentId);
    }
}
