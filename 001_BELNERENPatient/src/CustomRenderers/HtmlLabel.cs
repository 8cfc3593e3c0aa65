using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BELNEREN.Patient.CustomRenderers
{
    /// <summary>A label whose Text is HTML.</summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }

    /// <summary>Turns HTML into its plain text: tags dropped, entities decoded.</summary>
    public class HtmlLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is string html ? WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty)) : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
