// Stand-in for Xamarin.Forms.Maps: the map view, its pins, route lines and regions. No map tiles
// are drawn here; the Map keeps its pins, elements and the region last moved to (VisibleRegion)
// for the renderer. Distances are great-circle distances on a sphere.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        private const double EarthRadiusMeters = 6371000;

        private Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);

        public static Distance BetweenPositions(Position position1, Position position2)
        {
            double lat1 = ToRadians(position1.Latitude), lat2 = ToRadians(position2.Latitude);
            double dLat = lat2 - lat1, dLon = ToRadians(position2.Longitude - position1.Longitude);
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return new Distance(EarthRadiusMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180;
    }

    public class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public enum PinType { Generic, Place }

    public enum MapType { Street }

    public class Pin : Element
    {
        public string Label { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }
    }

    public abstract class MapElement : Element
    {
    }

    public class Polyline : MapElement
    {
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public ObservableCollection<Position> Geopath { get; } = new ObservableCollection<Position>();
    }

    public class Map : View
    {
        public static readonly BindableProperty TrafficEnabledProperty =
            BindableProperty.Create(nameof(TrafficEnabled), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public bool TrafficEnabled
        {
            get => (bool)GetValue(TrafficEnabledProperty);
            set => SetValue(TrafficEnabledProperty, value);
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        /// <summary>
        /// A plain collection here: Xamarin.Forms.Maps throws an ArgumentException when a pin
        /// without a Label is added to Pins, while this stub accepts it.
        /// </summary>
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public ObservableCollection<MapElement> MapElements { get; } = new ObservableCollection<MapElement>();

        /// <summary>The region last moved to; null until the first MoveToRegion.</summary>
        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// Xamarin.Forms.Maps throws ArgumentNullException on a null span and only asks the
        /// renderer to move, so VisibleRegion changes when the renderer reports it; this stub
        /// stores the span at once, null included, and raises the change itself.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
