using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>
    /// A map that shows the branches as CustomPins and one route Polyline; IsNewPolyline tells the
    /// renderer that Polyline has been replaced.
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; } = new List<CustomPin>();

        public BaseViewModel Model { get; set; }

        public Polyline Polyline { get; set; }

        public bool IsNewPolyline { get; set; }
    }

    /// <summary>A map pin with the name of the branch it marks.</summary>
    public class CustomPin : Pin
    {
        public string Name { get; set; }
    }
}
