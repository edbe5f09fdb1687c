/*
 * Adds numbers for bindings. The multi-value form sums all bound values. The single-value form
 * adds the converter parameter on the way to the target and subtracts it on the way back, so a
 * two-way binding round-trips. Every operand goes through decimal, and the result is converted to
 * the binding's target type.
 */
namespace MVVMHelpers
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class SumConverter : IMultiValueConverter, IValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // OfType skips nulls and values that are not IConvertible, so unset bindings drop out
            // and an empty set sums to zero. For example, 2, "3.5" and null with a double target
            // give 5.5 in a culture that uses '.' as the decimal separator.
            var sum = values.OfType<IConvertible>().Sum(n => n.ToDecimal(culture));

            var nullableTargetType = Nullable.GetUnderlyingType(targetType);
            // Convert.ChangeType cannot target a Nullable type, so the underlying type is used; a
            // target of int? receives a plain int.
            var result = nullableTargetType == null ? System.Convert.ChangeType(sum, targetType, culture) : System.Convert.ChangeType(sum, nullableTargetType, culture);

            return result;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var value1 = value as IConvertible;
            if (value1 == null) return Binding.DoNothing;
            var value2 = parameter as IConvertible;
            if (value2 == null) return Binding.DoNothing;

            var d1 = value1.ToDecimal(culture);
            var d2 = value2.ToDecimal(culture);
            var sum = d1 + d2;

            var nullableTargetType = Nullable.GetUnderlyingType(targetType);
            var result = nullableTargetType == null ? System.Convert.ChangeType(sum, targetType, culture) : System.Convert.ChangeType(sum, nullableTargetType, culture);

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var value1 = value as IConvertible;
            if (value1 == null) return Binding.DoNothing;
            var value2 = parameter as IConvertible;
            if (value2 == null) return Binding.DoNothing;

            var d1 = value1.ToDecimal(culture);
            var d2 = value2.ToDecimal(culture);
            // Undoes the single-value Convert: with parameter "5", editing the target to 20 writes
            // 15 back to the source.
            var diff = d1 - d2;

            var nullableTargetType = Nullable.GetUnderlyingType(targetType);
            var result = nullableTargetType == null ? System.Convert.ChangeType(diff, targetType, culture) : System.Convert.ChangeType(diff, nullableTargetType, culture);

            return result;
        }
    }
}
