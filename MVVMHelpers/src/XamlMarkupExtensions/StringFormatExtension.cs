/*
 * Formats one value with a composite format string when the XAML loads, optionally converting the
 * value first.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Globalization;
    using System.Windows.Markup;

    public class StringFormatExtension : MarkupExtension
    {
        public StringFormatExtension()
        {
            
        }

        public StringFormatExtension(string format, object value, Type valueType)
        {
            Format = format;
            Value = value;
            ValueType = valueType;
        }

        [ConstructorArgument("format")]
        public string Format { get; set; }

        [ConstructorArgument("value")]
        public object Value { get; set; }

        public Type ValueType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // XAML values arrive as strings, so the conversion matters. With Format "{0:F2}",
            // Value "3.14159" and ValueType double, the result is "3.14"; without ValueType the
            // string is printed unchanged. XAML text is culture-invariant, so it is read that way.
            var formatValue = ValueType != null ? Convert.ChangeType(Value, ValueType, CultureInfo.InvariantCulture) : Value;
            return string.Format(Format, formatValue);
        }
    }
}
