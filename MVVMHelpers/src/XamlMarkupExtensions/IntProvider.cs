/*
 * Turns a XAML string into an Int32 value.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Windows.Markup;

    public class IntProvider : MarkupExtension
    {
        public IntProvider()
        {
            
        }

        public IntProvider(string value)
        {
            Value = value;
        }

        [ConstructorArgument("value")]
        public string Value { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Value gives 0; text that is not an integer throws FormatException while the
            // XAML loads.
            return Convert.ToInt32(Value);
        }
    }
}
