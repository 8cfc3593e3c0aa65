using System;
using System.Globalization;
using Xamarin.Forms;

namespace BELNEREN.Patient.Converters
{
    /// <summary>Shows a date the Polish way, e.g. 05.03.2024.</summary>
    public class CorrectDateFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => DateValue.From(value)?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>Shows the Polish name of a date's weekday, e.g. "środa".</summary>
    public class DateToDayOfWeekConverter : IValueConverter
    {
        private static readonly string[] DayNames =
            { "niedziela", "poniedziałek", "wtorek", "środa", "czwartek", "piątek", "sobota" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = DateValue.From(value);
            return date.HasValue ? DayNames[(int)date.Value.DayOfWeek] : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>Shows how many days are left until a date, counted in calendar days from today.</summary>
    public class StringDaysToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = DateValue.From(value);
            return date.HasValue ? DateValue.DaysLeft(date.Value).ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    /// <summary>The word that follows the number of days left until a visit: "dzień" for one, otherwise "dni".</summary>
    public class VisitDayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var date = DateValue.From(value);
            if (!date.HasValue)
                return string.Empty;
            return DateValue.DaysLeft(date.Value) == 1 ? "dzień" : "dni";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    internal static class DateValue
    {
        /// <summary>A DateTime, a nullable one or a date string; anything else gives null.</summary>
        public static DateTime? From(object value)
        {
            switch (value)
            {
                case DateTime date:
                    return date;
                case string text when DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed):
                    return parsed;
                default:
                    return null;
            }
        }

        public static int DaysLeft(DateTime date) => Math.Max(0, (date.Date - DateTime.Today).Days);
    }
}
