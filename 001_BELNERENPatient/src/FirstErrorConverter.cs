/*
 * Xamarin.Forms value converter that shows only the first string of a collection, such as one
 * message out of an error list, and works in one direction only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BELNEREN.Patient.Services;
using Xamarin.Common.Testing;
using Xamarin.Forms;

namespace BELNEREN.Patient
{
    [ExcludeFromCoverage]
    public class FirstErrorConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // A null, non-collection or empty value gives null; ["Required", "Too short"] gives
            // "Required".
            var collection = value as ICollection<string>;
            if (collection is {Count: > 0})
                return collection.ElementAt(0);
        
            return null;
        }
    
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
