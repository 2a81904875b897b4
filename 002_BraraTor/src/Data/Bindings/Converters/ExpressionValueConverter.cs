/*
 * Binding converter that evaluates the bound value through ExpressionEngine, taking an
 * ExpressionData from the converter parameter, and then usually coerces the result to the target
 * type through the base converter. Evaluation errors are logged and do not reach the binding.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Miracle.Expressions;
using System.Globalization;
using Miracle.Expressions.Types;
using BraraTor.Logging;
using BraraTor.BL;

namespace BraraTor.Data.Bindings.Converters
{
    public class ExpressionValueConverter : DefaultValueConverter
    {
        private static Logger log = Logger.GetInstance("ExpressionValueConverter");

        public override object Convert(object value, Type targetType, object expressionData, CultureInfo culture)
        {
            try
            {
                ExpressionData data = expressionData as ExpressionData;
                var evalResult = ExpressionEngine.Eval(value, data, targetType, null);
                // Only an ExpressionData with ConvertType false skips coercion. A missing
                // parameter, or one that is not an ExpressionData, still goes through base
                // conversion.
                return data != null && !data.ConvertType ? evalResult : base.Convert(evalResult, targetType, null, culture);
            }
            catch (Exception ex)
            {
                log.error("Error evaluating expression", ex);
            }
            // Reached only after an exception, and yields what the mapper gives for null in the
            // target type.
            return TypeMapper.ToType(null, targetType);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
