/*
 * A decimal spinner that shows OffString instead of the number when the value equals Minimum, and
 * parses that exact string back to Minimum, so the lowest value stands for an off state.
 */
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace ALMETO.Controls
{
    public class OffableDecimalUpDown : DecimalUpDown
    {
        public static readonly DependencyProperty IsOffableProperty = DependencyProperty.Register("IsOffable", typeof(bool), typeof(OffableDecimalUpDown), new PropertyMetadata(true));

        public static readonly DependencyProperty OffStringProperty = DependencyProperty.Register("OffString", typeof(string), typeof(OffableDecimalUpDown), new PropertyMetadata("Off"));

        public bool IsOffable
        {
            get { return (bool)GetValue(IsOffableProperty); }
            set { SetValue(IsOffableProperty, value); }
        }

        public string OffString
        {
            get { return (string)GetValue(OffStringProperty); }
            set { SetValue(OffStringProperty, value); }
        }

        protected override string ConvertValueToText()
        {
            // Only show the off string if exactly equal to minimum (not less than)
            // This ensures minimum-1 or less will show as numbers
            if (IsOffable && Value == Minimum)
            {
                // Lifted == also holds when Value and Minimum are both null, so an empty value
                // shows OffString when no Minimum is set.
                return OffString;
            }

            return base.ConvertValueToText();
        }

        protected override decimal? ConvertTextToValue(string text)
        {
            // This match ignores IsOffable and is case-sensitive. With Minimum 0 and the default
            // OffString, typing Off yields 0, while any other text goes to normal decimal parsing.
            if (text == OffString)
            {
                return Minimum;
            }

            return base.ConvertTextToValue(text);
        }
    }
}
