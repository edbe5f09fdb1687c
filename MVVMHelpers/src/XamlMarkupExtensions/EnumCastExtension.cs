// ReSharper disable RedundantUsingDirective

namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Windows.Markup;

    public class EnumCastExtension : MarkupExtension
    {
        public EnumCastExtension() { }
        public EnumCastExtension(string value, Type castType)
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
            // Enum.Parse is case-sensitive here. It accepts a member name, a numeric string or
            // comma-separated flag names such as "Read, Write". An unknown name throws
            // ArgumentException while the XAML loads.
            return Enum.Parse(CastType, Value);
        }
    }
}
