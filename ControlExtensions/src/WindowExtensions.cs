namespace ControlExtensions
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Input;

	/// <summary>
	///     Erweiterung des Windows.
	/// </summary>
	public class WindowExtensions : DependencyObject
	{
		#region CloseCommand

		/// <summary>
		///     Identifiziert die CloseCommand -Abhangigigeigenschaft.
		/// </summary>
		/// <returns>
		/// Die
		///     identifizierte CloseCommand -Abhangigigeigenschaft.
		/// </returns>
		public static readonly DependencyProperty CloseCommandProperty =
			DependencyProperty.RegisterAttached("CloseCommand", typeof (ICommand),
				typeof (WindowExtensions), new UIPropertyMetadata(null, OnCloseCommandChanged));

		/// <summary>
		///     Behandelt die Änderung der CloseCommand-Eigenschaft. Der Befehl, der mit der
		///     <see cref="F:ControlExtensions.WindowExtensions.CloseCommandProperty" />
		///     verknüpft ist, wird ausgeführt, wenn das window geschlossen wurde.
		/// </summary>
		/// <param name="d">
		/// Das Abhangigkeitsobjekt, in dem
		///     die Eigenschaft geändert hat.
		/// </param>
		/// <param name="e">
		/// The before und Nach-Änderung
		///     Daten zu der geänderten Eigenschaft.
		/// </param>
		private static void OnCloseCommandChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var window = d as Window;
			if (e.NewValue != null)
			{
				window.Closed += OnWindowClosed; // Hook-Event.
				return;
			}

			window.Closed -= OnWindowClosed; // Unhook-Event.
		}

		/// <summary>
		///     Schließt Weiter Geschlossen-Ereignis, das sichergestellt, dass der Befehl ausgeführt wird.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die ereignisbezogenen Daten.
		/// </param>
		private static void OnWindowClosed(object sender, EventArgs e)
		{
			var command = GetCloseCommand(sender as Window);
			if (command != null && command.CanExecute(null))
			{
				command.Execute(null);
			}
		}

		/// <summary>
		///     Ruft den Wert der CloseCommand-Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Erhält die Eigenschaft
		///     fesgelegt wurde.
		/// </param>
		/// <returns>
		/// Der value.
		/// </returns>
		public static ICommand GetCloseCommand(Window target)
		{
			return target.GetValue(CloseCommandProperty) as ICommand;
		}

		/// <summary>
		///     Legt den Wert der CloseCommand-Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Die Eigenschaft
		///     Set für.
		/// </param>
		/// <param name="value">
		/// value.
		/// </param>
		public static void SetCloseCommand(Window target, ICommand value)
		{
			target.SetValue(CloseCommandProperty, value);
		}

		#endregion

		#region ClosingCommand

		/// <summary>
		///     Kennzeichnet die ClosingCommand Abhangkeit Eigenschaft.
		/// </summary>
		public static readonly DependencyProperty ClosingCommandProperty =
			DependencyProperty.RegisterAttached("ClosingCommand", typeof (ICommand),
				typeof (WindowExtensions), new UIPropertyMetadata(null, OnClosingCommandChanged));

		/// <summary>
		///     Handles Abhangigkeit Eigenscahft ändert.
		/// </summary>
		/// <param name="d">
		/// Die
		///     DependencyObject Abhangigkeit Eigenscahft geänder wurde.
		/// </param>
		/// <param name="e">
		/// Der Wert der
		///     abhangkeit Eigenschaft geändert
		///     nach
		///     (Und vor).
		/// </param>
		private static void OnClosingCommandChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var window = d as Window;
			if (e.NewValue != null)
			{
				window.Closing += OnWindowClosing; // Hook-Event.
				return;
			}

			window.Closing -= OnWindowClosing; // Unhook-Event.
		}

		/// <summary>
		///     Schließt Weiter Ereignis.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die
		///     mit dem Ereignis verbundenen Daten.
		/// </param>
		private static void OnWindowClosing(object sender, CancelEventArgs e)
		{
			var command = GetClosingCommand(sender as Window);
			if (command != null && command.CanExecute(null))
			{
				command.Execute(null);
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		///     Ruft den Wert der ClosingCommand Abhinkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Erhält diese Eigenschaft
		///     einstellen.
		/// </param>
		/// <returns>
		/// Der Wert von
		///     ClosingCommand.
		/// </returns>
		public static ICommand GetClosingCommand(Window target)
		{
			return target.GetValue(ClosingCommandProperty) as ICommand;
		}

		/// <summary>
		///     Legt den Wert der ClosingCommand Abhinkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Legt diese Eigenschaft fest.
		/// </param>
		/// <param name="value">
		/// Der wert der
		///     Eigenscahft.
		/// </param>
		public static void SetClosingCommand(Window target, ICommand value)
		{
			target.SetValue(ClosingCommandProperty, value);
		}

		#endregion

		#region WindowHorizontalAlignment

		/// <summary>
		///     Kennzeichnet die WindowHorizontalAlignment Abhangkeit Eigenschaft.
		/// </summary>
		public static readonly DependencyProperty WindowHorizontalAlignmentProperty =
			DependencyProperty.RegisterAttached(
				"WindowHorizontalAlignment",
				typeof (HorizontalAlignment?),
				typeof (WindowExtensions),
				new UIPropertyMetadata(null, OnWindowHorizontalAlignmentChanged));

		/// <summary>
		///     Handles Abhangigkeit Eigenscahft ändert.
		/// </summary>
		/// <param name="d">
		/// Die
		///     DependencyObject Abhangkeit Eigenscahft geänder wurde.
		/// </param>
		/// <param name="e">
		/// Der Wert der
		///     abhangkeit Eigenschaft geändert
		///     nach
		///     (Und vor).
		/// </param>
		private static void OnWindowHorizontalAlignmentChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var window = (Window) d;

			var oHorizontalAlignment = e.NewValue as HorizontalAlignment?;

			if (window.IsLoaded)
			{
				UpdateWindowHorizontalAlignment(window, oHorizontalAlignment);
			}
			else
			{
				window.Loaded += OnWindowLoaded_WindowHorizontalAlignment;
			}
		}

		/// <summary>
		///     Handles nachdem das Fenster geladen wurde.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die
		///     mit dem Ereignis verbundenen Daten.
		/// </param>
		private static void OnWindowLoaded_WindowHorizontalAlignment(object sender, RoutedEventArgs e)
		{
			var window = (Window) sender;

			window.Loaded -= OnWindowLoaded_WindowHorizontalAlignment;

			UpdateWindowHorizontalAlignment(window, GetWindowHorizontalAlignment(window));
		}

		/// <summary>
		///     Aktualisieren der horizontalen Ausrichtung des Windows.
		/// </summary>
		/// <param name="w">
		/// window.
		/// </param>
		/// <param name="h">
		/// horizontal Ausrichtung.
		/// </param>
		private static void UpdateWindowHorizontalAlignment(Window w, HorizontalAlignment? h)
		{
			if (h == null)
			{
				return;
			}

			var workingArea = SystemParameters.WorkArea;

			switch (h.Value)
			{
				case HorizontalAlignment.Center:
					w.Left = (workingArea.Width)/2 - w.Width/2;
					break;

				case HorizontalAlignment.Left:
					w.Left = 0;
					break;

				case HorizontalAlignment.Right:
					w.Left = workingArea.Width - w.Width;
					break;

				case HorizontalAlignment.Stretch:
					w.Left = 0;
					w.Width = workingArea.Width;
					break;
			}
		}

		/// <summary>
		///     Ruft den Wert der WindowHorizontalAlignment Abhangkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Erhält diese Eigenschaft
		///     einstellen.
		/// </param>
		/// <returns>
		/// Der Wert von
		///     WindowHorizontalAlignment.
		/// </returns>
		public static HorizontalAlignment? GetWindowHorizontalAlignment(Window target)
		{
			return (HorizontalAlignment?) target.GetValue(WindowHorizontalAlignmentProperty);
		}

		/// <summary>
		///     Legt den Wert der WindowHorizontalAlignment Abhinkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Legt diese Eigenschaft fest.
		/// </param>
		/// <param name="value">
		/// Der wert der
		///     Eigenscahft.
		/// </param>
		public static void SetWindowHorizontalAlignment(Window target, HorizontalAlignment? value)
		{
			target.SetValue(WindowHorizontalAlignmentProperty, value);
		}

		#endregion

		#region WindowVerticalAlignment

		/// <summary>
		///     Kennzeichnet die WindowVerticalAlignment Abhangkeit Eigenschaft.
		/// </summary>
		public static readonly DependencyProperty WindowVerticalAlignmentProperty =
			DependencyProperty.RegisterAttached(
				"WindowVerticalAlignment",
				typeof (VerticalAlignment?),
				typeof (WindowExtensions),
				new UIPropertyMetadata(null, OnWindowVerticalAlignmentChanged));

		/// <summary>
		///     Handles Abhangigkeit Eigenscahft ändert.
		/// </summary>
		/// <param name="d">
		/// Die
		///     DependencyObject Abhangkeit Eigenscahft geänder wurde.
		/// </param>
		/// <param name="e">
		/// Der Wert der
		///     abhangkeit Eigenschaft geändert
		///     nach
		///     (Und vor).
		/// </param>
		private static void OnWindowVerticalAlignmentChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var window = (Window) d;

			var oVerticalAlignment = e.NewValue as VerticalAlignment?;

			if (window.IsLoaded)
			{
				UpdateWindowVerticalAlignment(window, oVerticalAlignment);
			}
			else
			{
				window.Loaded += OnWindowLoaded_WindowVerticalAlignment;
			}
		}

		/// <summary>
		///     Handles nachdem das Fenster geladen wurde.
		/// </summary>
		/// <param name="sender">
		/// Die Quelle des
		///     Ereignisses.
		/// </param>
		/// <param name="e">
		/// Die mit dem Ereignis verbundenen Daten.
		/// </param>
		private static void OnWindowLoaded_WindowVerticalAlignment(object sender, RoutedEventArgs e)
		{
			var window = (Window) sender;

			window.Loaded -= OnWindowLoaded_WindowVerticalAlignment;

			UpdateWindowVerticalAlignment(window, GetWindowVerticalAlignment(window));
		}

		/// <summary>
		///     Aktualisieren der vertikalen Ausrichtung des Windows.
		/// </summary>
		/// <param name="w">
		/// window.
		/// </param>
		/// <param name="v">
		/// vertikale Ausrichtung.
		/// </param>
		private static void UpdateWindowVerticalAlignment(Window w, VerticalAlignment? v)
		{
			if (v == null)
			{
				return;
			}

			var workingArea = SystemParameters.WorkArea;

			switch (v.Value)
			{
				case VerticalAlignment.Center:
					w.Top = (workingArea.Height)/2 - w.Height/2;
					break;

				case VerticalAlignment.Top:
					w.Top = 0;
					break;

				case VerticalAlignment.Bottom:
					w.Top = workingArea.Height - w.Height;
					break;

				case VerticalAlignment.Stretch:
					w.Top = 0;
					w.Height = workingArea.Height;
					break;
			}
		}

		/// <summary>
		///     Ruft den Wert der WindowVerticalAlignment Abhangkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Erhält diese Eigenschaft
		///     einstellen.
		/// </param>
		/// <returns>
		/// Der Wert von
		///     WindowVerticalAlignment.
		/// </returns>
		public static VerticalAlignment? GetWindowVerticalAlignment(Window target)
		{
			return (VerticalAlignment?) target.GetValue(WindowVerticalAlignmentProperty);
		}

		/// <summary>
		///     Legt den Wert der WindowVerticalAlignment Abhinkeit Eigenschaft.
		/// </summary>
		/// <param name="target">
		/// Legt diese Eigenschaft fest.
		/// </param>
		/// <param name="value">
		/// Der wert der
		///     Eigenscahft.
		/// </param>
		public static void SetWindowVerticalAlignment(Window target, VerticalAlignment? value)
		{
			target.SetValue(WindowVerticalAlignmentProperty, value);
		}

		#endregion
	}
}
