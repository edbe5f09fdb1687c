using System.Collections.Generic;
using System.Linq;

namespace ObjectExtensions
{
    /// <summary>
    /// Métodos de extensão para qualquer objeto.
    /// </summary>
    public static class ObjectExtensionMethods
    {
        /// <summary>
        /// Obtém uma sequência que contém apenas <paramref name="item" />.
        /// </summary>
        public static IEnumerable<T> ToIEnumerable<T>(this T item)
        {
            return new[] { item };
        }

        /// <summary>
        /// Indica se <paramref name="value" /> é igual a algum dos <paramref name="values" />.
        /// </summary>
        public static bool IsIn<T>(this T value, IEqualityComparer<T> comparer, params T[] values)
        {
            return values.Contains(value, comparer);
        }

        /// <summary>
        /// Indica se o objeto possui uma propriedade pública com o nome informado.
        /// </summary>
        public static bool HasProperty(this object source, string propertyName)
        {
            return source.GetType().GetProperty(propertyName) != null;
        }

        /// <summary>
        /// Atribui <paramref name="value" /> à propriedade de nome <paramref name="propertyName" />.
        /// </summary>
        public static void SetPropertyValue<T>(this object source, string propertyName, T value)
        {
            source.GetType().GetProperty(propertyName).SetValue(source, value, null);
        }

        /// <summary>
        /// Obtém o valor da propriedade de nome <paramref name="propertyName" />, ou o valor padrão de
        /// <typeparamref name="T" /> quando o objeto é nulo ou não possui a propriedade.
        /// </summary>
        public static T GetPropertyValueOrDefault<T>(this object source, string propertyName)
        {
            var property = source == null ? null : source.GetType().GetProperty(propertyName);
            return property == null ? default(T) : (T)property.GetValue(source, null);
        }
    }
}
