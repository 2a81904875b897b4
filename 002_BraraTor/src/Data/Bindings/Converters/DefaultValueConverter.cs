/*
 * Xamarin.Forms binding converter that passes forward conversion to the Miracle TypeMapper for the
 * binding's target type and converts back by calling ToString on the value. The parameter and
 * culture are ignored.
 */
using System;
using System.Globalization;
using Miracle.Expressions.Types;
using Xamarin.Forms;

namespace BraraTor.Data.Bindings.Converters
{
    public class DefaultValueConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TypeMapper.ToType(value, targetType);
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
