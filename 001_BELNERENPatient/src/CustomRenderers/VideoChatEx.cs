using BELNEREN.Patient.Helpers;
using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>The video chat surface for the room VideoRoomGenerator.RoomNumber; the platform renderer shows the call.</summary>
    public class VideoChatEx : ContentView
    {
        public VideoChatEx()
        {
            Content = new Label { Text = VideoRoomGenerator.RoomNumber };
        }
    }
}
