namespace ControlExtensions
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	///     Password Helper
	/// </summary>
	public static class PasswordHelper
	{
		/// <summary>
		///     Identifiziert die Password -Abhangigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte Password -Abhangigigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty PasswordProperty =
			DependencyProperty.RegisterAttached("Password", typeof (string),
				typeof (PasswordHelper), new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));

		/// <summary>
		///     Identifiziert die angehängte Eigenschaft Angehangen.
		/// </summary>
		/// <returns></returns>
		public static readonly DependencyProperty AttachProperty =
			DependencyProperty.RegisterAttached("Attach", typeof (bool),
				typeof (PasswordHelper), new PropertyMetadata(false, Attach));

		/// <summary>
		///     Identifiziert die SelectAllOnFocus -Abhangigigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte SelectAllOnFocus -Abhangigigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty SelectAllOnFocusProperty =
			DependencyProperty.RegisterAttached(
				"SelectAllOnFocus",
				typeof (bool),
				typeof (PasswordHelper),
				new PropertyMetadata(false, OnSelectAllOnFocusChanged));

		/// <summary>
		///     Kennzeichnet die IsUpdating Abhangigkeit Eigenschaft.
		/// </summary>
		private static readonly DependencyProperty IsUpdatingProperty =
			DependencyProperty.RegisterAttached("IsUpdating", typeof (bool),
				typeof (PasswordHelper));

		/// <summary>
		///     Legen Sie die Befestigung Wert.
		/// </summary>
		/// <param name="dp">
		/// Das
		///     Abhangigkeit Objekt zu befestigen,
		/// </param>
		/// <param name="value">
		/// Der Wert der
		///     Befestigung.
		/// </param>
		public static void SetAttach(DependencyObject dp, bool value)
		{
			dp.SetValue(AttachProperty, value);
		}

		/// <summary>
		///     Gets die Befestigung Wert.
		/// </summary>
		/// <param name="dp">
		/// Das
		///     Abhangigkeit Objekt zu bekommen, der der Befestigung verbunden.
		/// </param>
		/// <returns>
		/// Der Wert der
		///     Befestigung
		/// </returns>
		public static bool GetAttach(DependencyObject dp)
		{
			return (bool) dp.GetValue(AttachProperty);
		}

		/// <summary>
		///     Password
		/// </summary>
		/// <param name="dp">
		/// The
		///     Abhanigkeits objekt
		/// </param>
		/// <returns>
		/// Das Passwort
		/// </returns>
		public static string GetPassword(DependencyObject dp)
		{
			return (string) dp.GetValue(PasswordProperty);
		}

		/// <summary>
		///     Set Password
		/// </summary>
		/// <param name="dp">
		/// The Abhangigkeits
		///     objekt
		/// </param>
		/// <param name="value">
		/// The Wert
		/// </param>
		public static void SetPassword(DependencyObject dp, string value)
		{
			dp.SetValue(PasswordProperty, value);
		}

		/// <summary>
		///     Zu bekommen, die IsUpdating -Eigenschaft. Dies ist ein schreibgeschütztes angehängt Eigenschaft.
		/// </summary>
		/// <param name="dp">
		/// Das
		///     Objekt, das die Eigenschaft auf
		/// </param>
		/// <returns>
		/// Der Wert der IsUpdating
		///     Eigenschaft.
		/// </returns>
		private static bool GetIsUpdating(DependencyObject dp)
		{
			return (bool) dp.GetValue(IsUpdatingProperty);
		}

		/// <summary>
		///     Legen Sie die schreibgeschützte angehängt IsUpdating Eigenschaft.
		/// </summary>
		/// <param name="dp">
		/// Das Objekt,
		///     auf dem Set die Eigenschaft.
		/// </param>
		/// <param name="value">
		/// Der Wert der
		///     IsUpdating Eigenschaft festzulegen.
		/// </param>
		private static void SetIsUpdating(DependencyObject dp, bool value)
		{
			dp.SetValue(IsUpdatingProperty, value);
		}

		/// <summary>
		///     Handles changes du Password-Eigenschaft.
		/// </summary>
		/// <param name="sender">
		/// Das
		///     DependencyObject auf die Eigenschaft geändert.
		/// </param>
		/// <param name="e">
		/// Das DependencyPropertyChangedEventArgs
		///     enthält weitere Daten zu der geänderten Eigenschaft.
		/// </param>
		private static void OnPasswordPropertyChanged(DependencyObject sender,
			DependencyPropertyChangedEventArgs e)
		{
			var pwdBox = (PasswordBox) sender;

			pwdBox.PasswordChanged -= PasswordChanged;

			if (!GetIsUpdating(pwdBox))
			{
				pwdBox.Password = (string) e.NewValue;
			}
			pwdBox.PasswordChanged += PasswordChanged;
		}

		/// <summary>
		///     Behandelt die Änderungen der Attach -Eigenschaft.
		/// </summary>
		/// <param name="sender">
		/// Das
		///     DependencyObject ändern, das DependencyPropertyChangedEventArgs erhält.
		/// </param>
		/// <param name="e">
		/// Das Objekt,
		///     das Argumentdaten für alle eventuell geänderte Eigenschaften enthält.
		/// </param>
		private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var pwdBox = sender as PasswordBox;

			if (pwdBox == null)
			{
				return;
			}

			if ((bool) e.OldValue)
			{
				pwdBox.PasswordChanged -= PasswordChanged;
			}

			if ((bool) e.NewValue)
			{
				pwdBox.PasswordChanged += PasswordChanged;
			}
		}

		/// <summary>
		///     Ändert sich Passwort.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die ereignisbezogenen Daten.
		/// </param>
		private static void PasswordChanged(object sender, RoutedEventArgs e)
		{
			var pwdBox = (PasswordBox) sender;

			SetIsUpdating(pwdBox, true);
			SetPassword(pwdBox, pwdBox.Password);
			SetIsUpdating(pwdBox, false);
		}

		/// <summary>
		///     Ruft den Wert der Eigenschaft SelectAllOnFocus.
		/// </summary>
		/// <param name="target">
		/// Die Eigenschaft, aus der der Wert
		///     zurückgegeben wird.
		/// </param>
		/// <returns>
		/// Der Wert der Eigenschaft SelectAllOnFocus.
		/// </returns>
		public static bool GetSelectAllOnFocus(PasswordBox target)
		{
			return (bool) target.GetValue(SelectAllOnFocusProperty);
		}

		/// <summary>
		///     Legt den Wert der Eigenschaft SelectAllOnFocus fest.
		/// </summary>
		/// <param name="target">
		/// Die festzulegende
		///     Eigenschaft.
		/// </param>
		/// <param name="value">
		/// Der neue Wert der
		///     Eigenschaft SelectAllOnFocus.
		/// </param>
		public static void SetSelectAllOnFocus(PasswordBox target, bool value)
		{
			target.SetValue(SelectAllOnFocusProperty, value);
		}

		/// <summary>
		///     Handles changes du SelectAllOnFocus-Eigenschaft.
		/// </summary>
		/// <param name="d">
		/// Das
		///     DependencyObject auf die Eigenschaft geändert.
		/// </param>
		/// <param name="e">
		/// Das DependencyPropertyChangedEventArgs
		///     enthält weitere Daten zu der geänderten Eigenschaft.
		/// </param>
		private static void OnSelectAllOnFocusChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var pwdBox = (PasswordBox) d;

			if ((bool) e.NewValue)
			{
				pwdBox.GotFocus += OnPasswordBoxGotFocus;
			}
			else
			{
				pwdBox.GotFocus -= OnPasswordBoxGotFocus;
			}
		}

		/// <summary>
		///     Wählt die gesamte Passwort-Eintrag im PasswordBox beim wird fokussiert.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die ereignisbezogenen Daten.
		/// </param>
		private static void OnPasswordBoxGotFocus(object sender, RoutedEventArgs e)
		{
			var box = (PasswordBox) sender;
			box.SelectAll();
		}
	}
}
