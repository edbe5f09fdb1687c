namespace ControlExtensions
{
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	/// <summary>
	///     Erweiterungen des MenuItem
	/// </summary>
	public class MenuItemExtensions : DependencyObject
	{
		private static readonly TypeConverter ModifierKeysConverter =
			TypeDescriptor.GetConverter(typeof (ModifierKeys));

		private static readonly TypeConverter KeyConverter = TypeDescriptor.GetConverter(typeof (Key));

		/// <summary>
		///     Identifiziert die CorrectInputGestureText -Abhangigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte CorrectInputGestureText -Abhangigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty CorrectInputGestureTextProperty =
			DependencyProperty.RegisterAttached(
				"CorrectInputGestureText",
				typeof (bool),
				typeof (MenuItemExtensions),
				new PropertyMetadata(false, OnCorrectInputGestureTextChanged));

		/// <summary>
		///     Orten die CorrectInputGestureText-Eigenschaft ändern.
		/// </summary>
		/// <param name="d">
		/// Das
		///     DependencyObject die Eigenschaft enthält,
		/// </param>
		/// <param name="e">
		/// Das Objekt
		///     dem Eigenschaftswert.
		/// </param>
		private static void OnCorrectInputGestureTextChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var menu = d as MenuItem;
			if (menu == null)
			{
				return;
			}

			var routedCommand = menu.Command as RoutedCommand;
			if (routedCommand == null)
			{
				return;
			}

			menu.InputGestureText = string.Join(",",
				routedCommand.InputGestures.OfType<KeyGesture>().Select(GenerateKeyGestureString));
		}

		/// <summary>
		///     Erzeugt eine Tastenkombination Zeichenfolge.
		/// </summary>
		/// <param name="keyGesture">The key gesture.</param>
		/// <returns>
		/// Key Kombi
		/// </returns>
		private static string GenerateKeyGestureString(KeyGesture keyGesture)
		{
			var modifier = ModifierKeysConverter.ConvertToString(keyGesture.Modifiers);
			var key = KeyConverter.ConvertToString(keyGesture.Key);

			return string.IsNullOrEmpty(modifier) ? key : modifier + "+" + key;
		}

		/// <summary>
		///     Legen Sie die Eigenschaft CorrectInputGestureText auf dem Objekt fest.
		/// </summary>
		/// <param name="element">
		/// Das
		///     Objekt auf die Eigenschaft ändern.
		/// </param>
		/// <param name="value">
		/// Der Wert der Eigenschaft zu ändern
		/// </param>
		public static void SetCorrectInputGestureText(MenuItem element, bool value)
		{
			element.SetValue(CorrectInputGestureTextProperty, value);
		}

		/// <summary>
		///     Ruft den Wert der CorrectInputGestureText-Eigenschaft ab.
		/// </summary>
		/// <param name="element">
		/// Das
		///     Objekt ändern.Ruft die Eigenschaft, die Gegebenenfalls
		/// </param>
		/// <returns>
		/// CorrectInputGestureText Eigenschaft
		/// </returns>
		public static bool GetCorrectInputGestureText(MenuItem element)
		{
			return (bool) element.GetValue(CorrectInputGestureTextProperty);
		}
	}
}
