namespace ControlExtensions
{
	using System.Diagnostics;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Navigation;

	/// <summary>
	///     Öffnet die Ziel-URI eines Hyperlinks über den Standardprozess des Systems.
	/// </summary>
	public class HyperlinkExtensions : DependencyObject
	{
		#region IsProcessNavigationProperty

		/// <summary>
		///     Identifiziert die IsProcessNavigation -Abhangigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte IsProcessNavigation -Abhangigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty IsProcessNavigationProperty = DependencyProperty.RegisterAttached(
			"IsProcessNavigation",
			typeof (bool),
			typeof (HyperlinkExtensions),
			new PropertyMetadata(false, OnIsProcessNavigationPropertyChanged));

		/// <summary>
		///     Behandelt die Änderungen der IsProcessNavigation -Abhangigeigenschaft.
		/// </summary>
		/// <param name="d">
		/// Das
		///     DependencyObject ändern, das DependencyPropertyChangedEventArgs erhält.
		/// </param>
		/// <param name="e">
		/// Das Objekt,
		///     das Argumentdaten für alle eventuell geänderte Eigenschaften enthält.
		/// </param>
		private static void OnIsProcessNavigationPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var link = d as Hyperlink;

			if (!(e.NewValue is bool))
			{
				return;
			}

			if ((bool) e.NewValue)
			{
				link.RequestNavigate += OnRequestNavigate;
			}
			else
			{
				link.RequestNavigate -= OnRequestNavigate;
			}
		}

		/// <summary>
		///     Behandelt das RequestNavigate Ereignis des Hyperlink Steuerelements.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die
		///     ereignisbezogenen Daten.
		/// </param>
		private static void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		/// <summary>
		///     Ruft den Wert der IsProcessNavigation-Abhangigeigenschaft ab.
		/// </summary>
		/// <param name="target">
		/// Die zu
		///     untersuchende Eigenschaft.
		/// </param>
		/// <returns>
		/// Der IsProcessNavigation-Eigenschaftswert.
		/// </returns>
		public static bool GetIsProcessNavigation(Hyperlink target)
		{
			return (bool) target.GetValue(IsProcessNavigationProperty);
		}

		/// <summary>
		///     Legt den Wert der IsProcessNavigation-Abhangigeigenschaft fest.
		/// </summary>
		/// <param name="target">
		/// Die festzulegende
		///     Eigenschaft.
		/// </param>
		/// <param name="value">
		/// Der IsProcessNavigation-Eigenschaftswert.
		/// </param>
		public static void SetIsProcessNavigation(Hyperlink target, bool value)
		{
			target.SetValue(IsProcessNavigationProperty, value);
		}

		#endregion
	}
}
