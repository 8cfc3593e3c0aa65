/*
 * Markup extension that ignores its service provider and always yields an empty string.
 */
using System;
using Xamarin.Common.Testing;
using Xamarin.Forms.Xaml;

namespace BELNEREN.Patient.Markups
{
    [ExcludeFromCoverage]
    public class ServerConfigurationExtension : IMarkupExtension
	{
		public object ProvideValue(IServiceProvider serviceProvider)
		{
			return string.Empty;
		}
	}
}
