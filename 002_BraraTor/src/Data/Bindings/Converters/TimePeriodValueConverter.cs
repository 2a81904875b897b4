/*
 * Formats a DateTime as a relative age, optionally prefixed by the converter parameter and a
 * space. Values that are not a DateTime count as never set. Recent times read as moments, minutes
 * or hours ago, times within a week as a weekday name, times within a year as day and month, and
 * older ones in the theme's medium date format.
 */
using System;
using System.Globalization;
using BraraTor.UI.Theme;
using Xamarin.Forms;

namespace BraraTor.Data.Bindings.Converters
{
    // Used for datetime values stored as UTC, with default used for DateTime.MinValue
    public class TimePeriodValueConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ParmBefore = parameter != null ? parameter + " " : "";

            DateTime dataValue = (value is DateTime ? (DateTime)value : DateTime.MinValue).ToLocalTime();
            TimeSpan span = DateTime.Now.ToLocalTime() - dataValue.ToLocalTime();

            // DateTime.MinValue is compared after the same ToLocalTime conversion, so the sentinel
            // is detected.
            if (dataValue == DateTime.MinValue.ToLocalTime())
            {
                return string.Format("{0}Never", ParmBefore);
            }
            if (TimeSpan.FromHours(24) > span)
            {
                if (TimeSpan.FromSeconds(60) > span) return string.Format("{0}Moments ago", ParmBefore);
                if (TimeSpan.FromMinutes(60) > span) return string.Format("{1}{0:mm} minute(s) ago", span, ParmBefore);
                // The TimeSpan hh and mm formats print only that component, zero-padded: a span of
                // 3h05m prints "03 hour(s) ago", and 7m20s prints "07 minute(s) ago".
                return string.Format("{1}{0:hh} hour(s) ago", span, ParmBefore);
            }
            if (TimeSpan.FromDays(7) > span)
            {
                return string.Format("{1}{0:ddd}", dataValue, ParmBefore);
            }
            if (TimeSpan.FromDays(365) > span) return string.Format("{1}{0:dd MMM}", dataValue, ParmBefore);

            return string.Format("{1}{0:" + UI.Theme.AppTheme.Current.MediumDateFormat + "}", dataValue, ParmBefore);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
