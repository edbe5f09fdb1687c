/*
 * Tells WPF bindings whether a map view model holds ignition points. It finds the nearest type in
 * the value's inheritance chain that has exactly three generic arguments, then tests whether the
 * first of those arguments derives from PontoIgnicao or OperablePontoIgnicao. A null value, or a
 * chain with no such type, yields Binding.DoNothing, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ALMETO.Core;
using ALMETO.Infrastructure.Models;

namespace EFI_PRO.Mapa
{
    class IsPontoConverter : IValueConverter
    {
        static readonly Type PontoType = typeof (PontoIgnicao);
        static readonly Type OperablePontoType = typeof (OperablePontoIgnicao);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }
            Type type = value.GetType();
            Type[] typeArguments = type.GetGenericArguments();
            // Example: MapaIgnicaoSimplificadoViewModel has no generic arguments and its base
            // MapaRpmRpmViewModel<OperablePontoIgnicao> has one. The next base,
            // MapaViewModel<OperablePontoIgnicao, RPM, RPM>, has three, so the loop stops there
            // and the result is true.
            while (type != null && typeArguments.Length != 3)
            {
                Type typeBase = type.BaseType;
                if (typeBase == type)
                {
                    return Binding.DoNothing;
                }
                type = typeBase;
                typeArguments = (type != null) ? type.GetGenericArguments() : null;
            }
            if (typeArguments == null)
            {
                return Binding.DoNothing;
            }
            var valueType = typeArguments[0];
            return PontoType.IsAssignableFrom(valueType) || OperablePontoType.IsAssignableFrom(valueType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

 
}
