// ReSharper disable RedundantUsingDirective

namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.ComponentModel;
    using System.Windows.Markup;

    public class CastExtension : MarkupExtension
    {
        public CastExtension() { }
        /// <summary>
        /// Positional XAML arguments land here; the ConstructorArgument attributes tie them back to
        /// Value and CastType.
        /// </summary>
        public CastExtension(string value, Type castType)
        {
            Value = value;
            CastType = castType;
        }

        [ConstructorArgument("value")]
        public string Value { get; set; }

        [ConstructorArgument("castType")]
        public Type CastType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var stringConverter  = StringTypeConverter;

            // A null Value, or a CastType the string converter reports it cannot produce, makes
            // the extension supply null instead of throwing.
            if (Value != null && stringConverter.CanConvertTo(CastType))
            {
                return stringConverter.ConvertTo(Value, CastType);
            }

            return null;
        }

        /// <summary>
        /// Looked up once and shared by every instance.
        /// </summary>
        private static readonly TypeConverter StringTypeConverter = TypeDescriptor.GetConverter(typeof(string));
    }
}
