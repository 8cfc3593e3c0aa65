/*
 * Supplies the device's current culture to shared code through the Xamarin.Forms
 * DependencyService, built from the Java default locale.
 */
using System.Globalization;
using BELNEREN.Patient.Services.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(NorneTra.Droid.DependencyServices.Localize_Android))]

namespace NorneTra.Droid.DependencyServices
{
    /// <summary>The device's culture, from its locale.</summary>
    public class Localize_Android : ILocalizeService
    {
        /// <summary>
        /// The locale's language tag, such as pl-PL, is used directly as the CultureInfo name.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo() => new CultureInfo(Java.Util.Locale.Default.ToLanguageTag());
    }
}
