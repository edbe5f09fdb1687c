namespace ControlExtensions
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Erweiterungen der <see cref="TextBox"/>.
	/// </summary>
	/// <seealso cref="System.Windows.DependencyObject"/>
	public class TextBoxExtensions : DependencyObject
	{
		#region SelectAllOnFocus

		public static readonly DependencyProperty SelectAllOnFocusProperty =
			DependencyProperty.RegisterAttached(
				"SelectAllOnFocus", typeof (bool), typeof (TextBoxExtensions),
				new FrameworkPropertyMetadata(false, OnSelectAllOnFocusChanged));

		private static void OnSelectAllOnFocusChanged(DependencyObject target,
			DependencyPropertyChangedEventArgs args)
		{
			if ((bool) args.NewValue)
			{
				((TextBox) target).GotFocus += OnTextBoxGotFocus;
			}
			else
			{
				((TextBox) target).GotFocus -= OnTextBoxGotFocus;
			}
		}

		private static void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			var textBox = (TextBox) sender;
			textBox.SelectAll();
		}

		public static bool GetSelectAllOnFocus(TextBox target)
		{
			return (bool) target.GetValue(SelectAllOnFocusProperty);
		}

		public static void SetSelectAllOnFocus(TextBox target, bool value)
		{
			target.SetValue(SelectAllOnFocusProperty, value);
		}

		#endregion

		#region WhenVisibleGetFocus

		public static readonly DependencyProperty WhenVisibleGetFocusProperty =
			DependencyProperty.RegisterAttached(
				"WhenVisibleGetFocus", typeof (bool), typeof (TextBoxExtensions),
				new FrameworkPropertyMetadata(false, OnWhenVisibleGetFocusChanged));

		private static void OnWhenVisibleGetFocusChanged(DependencyObject target,
			DependencyPropertyChangedEventArgs args)
		{
			if ((bool) args.NewValue)
			{
				((TextBox) target).IsVisibleChanged += OnTextBoxVisible;
			}
			else
			{
				((TextBox) target).IsVisibleChanged -= OnTextBoxVisible;
			}
		}

		private static void OnTextBoxVisible(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (((TextBox) sender).Visibility == Visibility.Visible)
			{
				((TextBox) sender).Focus();
			}
		}

		public static bool GetWhenVisibleGetFocus(TextBox target)
		{
			return (bool) target.GetValue(WhenVisibleGetFocusProperty);
		}

		public static void SetWhenVisibleGetFocus(TextBox target, bool value)
		{
			target.SetValue(WhenVisibleGetFocusProperty, value);
		}

		#endregion

		#region CarretAtLastPositionOnFocus

		/// <summary>
		///     Identifiziert die CarretAtLastPositionOnFocus -Abhangigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte CarretAtLastPositionOnFocus -Abhangigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty CarretAtLastPositionOnFocusProperty =
			DependencyProperty.RegisterAttached(
				"CarretAtLastPositionOnFocus",
				typeof (bool),
				typeof (TextBoxExtensions),
				new FrameworkPropertyMetadata(false, OnCarretAtLastPositionOnFocusChanged));

		/// <summary>
		///     Behandelt die Änderungen der CarretAtLastPositionOnFocus -Abhangigeigenschaft.
		/// </summary>
		/// <param name="d">
		/// Das
		///     DependencyObject ändern, das DependencyPropertyChangedEventArgs erhält.
		/// </param>
		/// <param name="e">
		/// Das Objekt,
		///     das Argumentdaten für alle eventuell geänderte Eigenschaften enthält.
		/// </param>
		private static void OnCarretAtLastPositionOnFocusChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			if ((bool) e.NewValue)
			{
				((TextBox) d).Loaded += OnTextBoxLoaded;
			}
			else
			{
				((TextBox) d).Loaded -= OnTextBoxLoaded;
			}
		}

		/// <summary>
		///     Behandelt das Loaded Ereignis der TextBox und setzt den Cursor an das Textende.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die ereignisbezogenen Daten.
		/// </param>
		private static void OnTextBoxLoaded(object sender, RoutedEventArgs e)
		{
			var box = (TextBox) sender;
			box.SelectionStart = box.Text.Length;
		}

		/// <summary>
		///     Ruft den Wert der CarretAtLastPositionOnFocus-Abhangigeigenschaft ab.
		/// </summary>
		/// <param name="target">
		/// Die zu
		///     untersuchende Eigenschaft.
		/// </param>
		/// <returns>
		/// Der CarretAtLastPositionOnFocus-Eigenschaftswert.
		/// </returns>
		public static bool GetCarretAtLastPositionOnFocus(TextBox target)
		{
			return (bool) target.GetValue(CarretAtLastPositionOnFocusProperty);
		}

		/// <summary>
		///     Legt den Wert der CarretAtLastPositionOnFocus-Abhangigeigenschaft fest.
		/// </summary>
		/// <param name="target">
		/// Die festzulegende
		///     Eigenschaft.
		/// </param>
		/// <param name="value">
		/// Der CarretAtLastPositionOnFocus-Eigenschaftswert.
		/// </param>
		public static void SetCarretAtLastPositionOnFocus(TextBox target, bool value)
		{
			target.SetValue(CarretAtLastPositionOnFocusProperty, value);
		}

		#endregion
	}
}
