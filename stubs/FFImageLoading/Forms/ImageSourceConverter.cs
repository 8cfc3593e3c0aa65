// Stand-in for FFImageLoading.Forms' ImageSourceConverter: turns a string into an ImageSource
// the way Xamarin.Forms does (an absolute non-file address, e.g. "resource://NorneTra.Resources.menu.svg",
// becomes a UriImageSource, anything else a FileImageSource).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
    }
}
