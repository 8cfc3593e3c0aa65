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
}
