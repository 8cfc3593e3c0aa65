// Stand-in for FFImageLoading.Transformations' RoundedTransformation: rounds an image's corners
// by Radius. Only the radius is kept here; no bitmap is drawn.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class RoundedTransformation : ITransformation
    {
        public double Radius { get; set; }
    }
}
