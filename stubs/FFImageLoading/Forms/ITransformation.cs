// Stand-in for FFImageLoading's ITransformation (FFImageLoading.Work): what
// CachedImage.Transformations holds. No bitmap is transformed here.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
