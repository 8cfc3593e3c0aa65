using System.Reflection;
using System.Resources;

namespace BELNEREN.Patient.Models
{
    /// <summary>A text of the app's resources (e.g. "NorneTra.Resources.AppResources") by key.</summary>
    public class LocalizationData
    {
        public LocalizationData(string resource, string key)
        {
            Value = new ResourceManager(resource, typeof(LocalizationData).GetTypeInfo().Assembly).GetString(key);
        }

        public string Value { get; }
    }
}
