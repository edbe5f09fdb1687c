/*
 * WPF binding converters that turn external sensor settings and raw readings into panel display
 * text. The label converters add a bracketed description of the selected sensor mode to a
 * localized base label. The multi-value converters take a raw decimal reading and a mode, scale
 * the reading, and format it with two decimals. They show "----" when a binding is unset or the
 * mode is not handled. The unit converter picks a pressure unit string from the application
 * settings, and no converter here supports ConvertBack.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using EFI_PRO.Model;
using EFI_PRO.Resources.Strings;
using EFI_PRO.Settings;
using Almeto.Wpf.Graph;
using ObjectExtensions;

namespace EFI_PRO.Painel
{
    internal class SensorExternoUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a SensorTarget. Only Pto
            // and Ptc follow the pressure unit setting; every other target, and any other setting
            // value, falls through to "bar".
            if (((SensorTarget)value).IsIn(EqualityComparer<SensorTarget>.Default, SensorTarget.Pto, SensorTarget.Ptc))
            {
                if (EFISettings.Default.PressureUnit == PressureUnits.Kpa)
                    return "KPa";
                
                if (EFISettings.Default.PressureUnit == PressureUnits.Psi)
                    return "psi";
            }
            return "bar";
        }

        /// <summary>
        /// Bindings using this converter must be one-way, because any write back from the target
        /// reaches this throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    internal class SensorExterno1LabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or wrongly typed value becomes the enum's zero value instead of throwing. If
            // no case matches, the result is the base label with its trailing space and no
            // brackets.
            var sensor1Choice = value as SensorExterno1Choice? ?? default(SensorExterno1Choice);
            var sensorLabel = PainelStrings.SensorExterno1Label + " ";

            switch (sensor1Choice)
            {
                case SensorExterno1Choice.MapExterno:
                    sensorLabel += "(" + PainelStrings.MapExternoLabel + ")";
                    break;
                case SensorExterno1Choice.PressaoDeOleo:
                    sensorLabel += "(" + PainelStrings.PressaoOleoLabel + ")";
                    break;
            }
            return sensorLabel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SensorExterno1ValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // While any source binding is unresolved, this returns placeholder text before the
            // casts below can fail on UnsetValue.
            if (values.Any(n => n == DependencyProperty.UnsetValue))
                return "----";

            // This is an unboxing cast, so values[0] must hold a boxed decimal exactly; an int or
            // double source throws here.
            var value = (decimal) values[0];

            var sensor1 = (SensorExterno1Choice)values[1];

            switch (sensor1)
            {
                case SensorExterno1Choice.MapExterno:
                    // The reading is offset by 110 and then scaled by 100, so a raw 210 gives 1.00
                    // and a raw 110 gives 0.00. Readings below 110 give negative values.
                    value = (value - 110) / 100m;
                    break;
                case SensorExterno1Choice.PressaoDeOleo:
                    // A raw 35 becomes 3.50.
                    value = value / 10m;
                    break;
                default:
                    return "----";
            }

            // Interpolation formats with the current thread culture, not the culture argument, so
            // the decimal separator follows the thread.
            return $"{value:0.00}";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


    public class SensorExterno2LabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As in the first label converter, a null or mismatched value falls back to the enum's
            // zero value.
            var sensor2Choice = value as SensorExterno2Choice? ?? default(SensorExterno2Choice);
            var sensorLabel = PainelStrings.SensorExterno2Label + " ";

            switch (sensor2Choice)
            {
                case SensorExterno2Choice.Voltagem:
                    {
                        sensorLabel += "(" + PainelStrings.VoltagemLabel + ")";
                        break;
                    }
                case SensorExterno2Choice.PressaoDeCombustivel:
                    {
                        sensorLabel += "(" + PainelStrings.PressaoCombustivelLabel + ")";
                        break;
                    }
            }
            return sensorLabel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SensorExterno3LabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or mismatched value falls back to the zero value, which yields only the base
            // label when no case below matches it.
            var sensor3Choice = value as SensorExterno3Choice? ?? default(SensorExterno3Choice);
            var sensorLabel = PainelStrings.SensorExterno3Label + " ";

            switch (sensor3Choice)
            {
                case SensorExterno3Choice.Voltagem:
                    {
                        sensorLabel += "(" + PainelStrings.VoltagemLabel + ")";
                        break;
                    }
                case SensorExterno3Choice.Pressao:
                    {
                        sensorLabel += "(" + PainelStrings.Pressao3Label + ")";
                        break;
                    }
            }
            return sensorLabel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SensorExternoValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(n => n == DependencyProperty.UnsetValue))
                return "----";


            var value = (decimal) values[0];
            

            // Unlike the explicit cast in the first value converter, a mismatched mode here
            // becomes the zero value and produces dashes rather than an exception.
            var sensorType = values[1] as SensorExterno2Choice? ?? default(SensorExterno2Choice);


            // The enum's zero value is treated like an unset binding.
            if (sensorType == default(SensorExterno2Choice))
                return "----";

            // Both units share the same divide-by-10 scaling: a raw 125 becomes "12.50", which
            // gives "12.50 V" in voltage mode.
            var frmt = $"{(value / 10m):0.00}";

            string valueType;
            switch (sensorType)
            {
                case SensorExterno2Choice.Voltagem:
                    valueType = " V";
                    break;
                case SensorExterno2Choice.PressaoDeCombustivel:
                    valueType = " bar";
                    break;
                // Any other non-zero mode gets the scaled number with no unit suffix.
                default:
                    valueType = string.Empty;
                    break;
            }

            return $"{frmt}{valueType}";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
