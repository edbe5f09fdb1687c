/*
 * Supplies every value of an enum type, for example as a list's items source.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Windows.Markup;

    public class EnumValuesExtension : MarkupExtension
    {
        public EnumValuesExtension() { }
        public EnumValuesExtension(Type enumType)
        {
            EnumType = enumType;
        }

        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing type gives null; a type that is not an enum throws ArgumentException.
            return EnumType != null ? Enum.GetValues(EnumType) : null;
        }
    }
}
