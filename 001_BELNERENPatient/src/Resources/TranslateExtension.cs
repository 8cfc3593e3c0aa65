/*
 * XAML markup extension that turns the resource key in Text into the localized string from
 * AppResources, using a culture that is fixed when the extension is constructed.
 */
using System;
using System.Globalization;
using System.Resources;
using BELNEREN.Patient.Resources;
using BELNEREN.Patient.Services.Interfaces;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Resources
{
    [ContentProperty("Text")]
    [ExcludeFromCoverage]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo _cultureInfo;

        public TranslateExtension()
        {
            // Falls back to pl-PL when no ILocalizeService is registered; the culture is not
            // looked up again later for this instance.
            var lang = DependencyService.Get<ILocalizeService>();
            if (lang != null)
                _cultureInfo = lang.GetCurrentCultureInfo();
            else
                _cultureInfo = new CultureInfo("pl-PL");
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return null;

            // ResourceManager returns null for a key that is missing from the resources.
            return AppResources.ResourceManager.GetString(Text, _cultureInfo);
        }
    }
        
}
