using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BELNEREN.Patient.Services;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;

namespace NorneTra.Helpers
{
    /// <summary>Asks the directions service (Google's API, at ISettingService.DirectionsUrl) for a route.</summary>
    public class GoogleMapsApiService
    {
        private const string ApiKey = "";

        public async Task<GoogleDirection> GetDirections(string originLatitude, string originLongitude, string destinationLatitude, string destinationLongitude)
        {
            var settings = SimpleIoc.Default.IsRegistered<ISettingService>()
                ? SimpleIoc.Default.GetInstance<ISettingService>()
                : new SettingService();
            var url = $"{settings.DirectionsUrl}/maps/api/directions/json?origin={originLatitude},{originLongitude}&destination={destinationLatitude},{destinationLongitude}&key={ApiKey}";
            using (var client = new HttpClient())
            {
                var json = await client.GetStringAsync(url).ConfigureAwait(false);
                return JsonConvert.DeserializeObject<GoogleDirection>(json);
            }
        }
    }

    public class GoogleDirection
    {
        [JsonProperty("routes")]
        public List<GoogleRoute> Routes { get; set; }
    }

    public class GoogleRoute
    {
        [JsonProperty("overview_polyline")]
        public GoogleOverviewPolyline OverviewPolyline { get; set; }
    }

    public class GoogleOverviewPolyline
    {
        [JsonProperty("points")]
        public string Points { get; set; }
    }
}
