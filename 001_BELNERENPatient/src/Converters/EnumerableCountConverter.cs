using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BELNEREN.Patient.Converters
{
    /// <summary>
    /// The number of items in a collection (none counts as 0), as text unless a number is asked
    /// for, so that triggers can compare it with Value="0".
    /// </summary>
    public class EnumerableCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = (value as IEnumerable)?.Cast<object>().Count() ?? 0;
            return targetType == typeof(int) ? (object)count : count.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
