/*
 * Reads the video room status for one appointment of a user with a single GET under the inherited
 * MobileUrl. The network client's Response is returned as it is, and exceptions are not caught.
 */
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Repositories
{
    public class VideoChatStatusRepository : BaseRepository, IVideoChatStatusRepository
    {
		public VideoChatStatusRepository(INetworkClient networkClient, ISettingService settingsService) :base(networkClient, settingsService)
		{
		}

        public async Task<Response<VideoconsultationRoomStatusDto>> getStatus(string username, int appointmentId)
        {
            var url = $"{MobileUrl}/profile/{username}/appointments/{appointmentId}/video-room/status";
            return await networkClient.GetDataFromApi<VideoconsultationRoomStatusDto>(url);
        }
    }
}
