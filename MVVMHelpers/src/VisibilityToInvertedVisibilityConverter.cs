/*
 * Flips visibility in both binding directions: Collapsed or Hidden becomes Visible, and Visible
 * becomes Collapsed or the Visibility given as the converter parameter.
 */
namespace MVVMHelpers
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class VisibilityToInvertedVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, parameter);
        }

        public object Invert(object value, object parameter)
        {
            try
            {
                var visibility = (Visibility)value;
                if (visibility == Visibility.Collapsed || visibility == Visibility.Hidden)
                    return Visibility.Visible;

                // The parameter must be an actual Visibility value, for example from x:Static; the
                // plain string "Hidden" does not match and gives Collapsed.
                if (parameter is Visibility)
                    return parameter;

                return Visibility.Collapsed;
            }
            catch (InvalidCastException)
            {
                return Binding.DoNothing;
            }
        }
    }
}
