using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>The video chat surface; the platform renderer shows the call.</summary>
    public class VideoChatEx : View
    {
    }
}
