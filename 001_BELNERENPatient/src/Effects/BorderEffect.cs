using Xamarin.Forms;

namespace BELNEREN.Patient.Effects
{
    /// <summary>Marks a view whose value has errors; the platform draws its border.</summary>
    public class BorderEffect : RoutingEffect
    {
        public BorderEffect() : base("NorneTra.BorderEffect")
        {
        }
    }
}
