using System.Globalization;

namespace BELNEREN.Patient.Services.Interfaces {
    /// <summary>
    /// Supplies the culture used for localized formatting and resources.
    /// </summary>
    public interface ILocalizeService {
        /// <summary>
        /// Gets the current culture info.
        /// </summary>
        /// <returns>The current culture info.</returns>
        CultureInfo GetCurrentCultureInfo();
    }
}
