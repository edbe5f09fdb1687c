namespace ControlExtensions
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Data;

	/// <summary>
	///     Ein <see cref="IMultiValueConverter" />, um freizulegen, LOOK UPABLE Aspekte der Typen.
	/// </summary>
	/// <see cref="IValueConverter" />
	internal class IndexerConverter : IMultiValueConverter
	{
		/// <summary>
		///     Konvertiert die Quelldaten in Zieldaten in der angegebenen Kultur.
		/// </summary>
		/// <param name="values">
		/// Die
		///     array der Werte erzeugt von der Bindung Quellen.
		/// </param>
		/// <param name="targetType">
		/// Der type der
		///     Ziel-Eigenschaft, wie die type dargestellt, die Ziel-Eigenschaft.
		/// </param>
		/// <param name="parameter">
		/// Der
		///     konverter Parameter verwendet.
		/// </param>
		/// <param name="culture">
		/// Die kultur des
		///     Zielkonverter.
		/// </param>
		/// <returns>
		/// Ein konvertierte Wert.
		///     Wenn die Methode <c>den</c>
		///     Wert null zurückgibt, wird der gültige Null-Wert verwendet.Dies repräsentiert <see
		///         cref="F:System.Windows.DependencyProperty.UnsetValue" />
		///     , kann zurückgegeben werden
		///     von einem Bindungselement, wobei dieser Fall der Ziel-Eigenschaft nicht aktualisieren.Dieser Wert
		///     gelten nicht für die Verwendung.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var source = values[0];
			if (source == null)
			{
				return null;
			}

			foreach (var def in source.GetType().GetProperties())
			{
				if (values.Length > 1 && def.GetIndexParameters().Length == values.Length - 1)
				{
					return def.GetGetMethod().Invoke(source,
						values.Skip(1).ToArray());
				}
			}

			return source;
		}

		/// <summary>
		///     Konvertiert den Zielwert zurück auf die Quellenwerte. Wird nicht unterstützt.
		/// </summary>
		/// <param name="value">
		/// Der Wert, den das Bindungsziel erzeugt.
		/// </param>
		/// <param name="targetTypes">
		/// Die Typen der Quellwerte.
		/// </param>
		/// <param name="parameter">
		/// Der
		///     konverter Parameter verwendet.
		/// </param>
		/// <param name="culture">
		/// Die kultur des
		///     Zielkonverter.
		/// </param>
		/// <returns>
		/// Kein Rückgabewert.
		/// </returns>
		/// <exception cref="T:System.NotSupportedException">
		/// Diese Methode wird nicht unterstützt
		/// </exception>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
