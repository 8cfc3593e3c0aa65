/*
 * Turns a XAML markup use with a resource and key into a one-way binding to the Value property of
 * a newly built LocalizationData, so the bound text follows that object's changes. Both values
 * must be non-empty before ProvideValue runs.
 */
using BELNEREN.Patient.Models;
using System;
using Xamarin.Common.Testing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Localization
{
    [ExcludeFromCoverage]
    public class LocalizationExtension : IMarkupExtension<BindingBase>
	{
		public string Resource { get; set; }

		public string Key { get; set; }

		public LocalizationExtension()
		{}

		public LocalizationExtension(string resource, string key)
		{
			this.Resource = resource;
			this.Key = key;
		}

        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
		{
			if (string.IsNullOrEmpty(this.Resource))
			{
				throw new ArgumentException("The Resource property is not set", nameof(this.Resource));
			}

			if (string.IsNullOrEmpty(this.Key))
			{
				throw new ArgumentException("The Key property is not set", nameof(this.Key));
			}

            LocalizationData localizationData = new LocalizationData(this.Resource, this.Key);
            return new Binding("Value", BindingMode.OneWay, source: localizationData);
		}

        /// <summary>
        /// The non-generic entry point forwards to the typed one, so both interfaces share the same
        /// checks and each call builds its own source object.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ((IMarkupExtension<BindingBase>)this).ProvideValue(serviceProvider);
        }
    }
}
