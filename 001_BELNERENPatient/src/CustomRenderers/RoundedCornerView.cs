using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>A grid with rounded corners; the platform renderer clips them.</summary>
    public class RoundedCornerView : Grid
    {
    }
}
