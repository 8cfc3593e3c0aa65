/*
 * Inverts a boolean in both directions of a binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BELNEREN.Patient.Converters
{
    /// <summary>Turns true into false and false into true, both ways.</summary>
    public class NegativeBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Null or any non-bool value counts as false, so it converts to true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is bool flag && flag);

        /// <summary>
        /// Uses the same rule as Convert, so a two-way binding writes back the inverse.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => !(value is bool flag && flag);
    }
}
