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
            var castTypeConverter = TypeDescriptor.GetConverter(CastType);

            // A null Value, or a CastType whose converter reports it cannot read a string, makes
            // the extension supply null instead of throwing. XAML text is culture-invariant.
            if (Value != null && castTypeConverter.CanConvertFrom(typeof(string)))
            {
                return castTypeConverter.ConvertFromInvariantString(Value);
            }

            return null;
        }
    }
}
