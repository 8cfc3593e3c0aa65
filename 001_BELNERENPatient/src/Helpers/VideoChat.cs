namespace BELNEREN.Patient.Helpers
{
    /// <summary>The video room that the next video chat joins.</summary>
    public static class VideoRoomGenerator
    {
        public static string RoomNumber { get; set; }
    }

    /// <summary>Starts the platform's video chat activity.</summary>
    public interface ILaunchVideoChatActivity
    {
        void launchActivity();
    }

    /// <summary>Opens the VideoChat page, whose VideoChatEx joins VideoRoomGenerator.RoomNumber.</summary>
    public class LaunchVideoChatActivity : ILaunchVideoChatActivity
    {
        public void launchActivity()
        {
            App.Nav.NavigateTo(AppPages.VideoChat);
        }
    }
}
