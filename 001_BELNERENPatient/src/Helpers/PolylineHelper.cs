using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace NorneTra.Helpers
{
    public static class PolylineHelper
    {
        /// <summary>
        /// Decodes a route in Google's encoded polyline format: each coordinate is the difference
        /// from the previous one, in 1e-5 degrees, zig-zag signed and written in 5-bit groups
        /// offset by 63.
        /// </summary>
        public static IEnumerable<Position> Decode(string encodedPoints)
        {
            var index = 0;
            var latitude = 0;
            var longitude = 0;
            while (index < encodedPoints.Length)
            {
                latitude += NextValue(encodedPoints, ref index);
                longitude += NextValue(encodedPoints, ref index);
                yield return new Position(latitude / 1E5, longitude / 1E5);
            }
        }

        private static int NextValue(string encodedPoints, ref int index)
        {
            var result = 0;
            var shift = 0;
            int chunk;
            do
            {
                chunk = encodedPoints[index++] - 63;
                result |= (chunk & 0x1f) << shift;
                shift += 5;
            } while (chunk >= 0x20);
            return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
        }
    }
}
