// Stand-in for FFImageLoading.Svg.Forms' SvgCachedImage: a CachedImage whose Source names an
// SVG (here an embedded "resource://NorneTra.Resources.*.svg"). The SVG is not rasterised here.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
