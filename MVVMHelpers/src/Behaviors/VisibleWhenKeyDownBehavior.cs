/*
 * Shows the attached element only while a chosen key is held. The element starts collapsed, and
 * the behavior hooks PreviewKeyDown and PreviewKeyUp on the containing window, waiting for Loaded
 * if there is no window yet. On the matching key, Visibility becomes Visible on key down and
 * Collapsed on key up.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
	public class VisibleWhenKeyDownBehavior : Behavior<UIElement>
	{
		public static readonly DependencyProperty KeyProperty =
			DependencyProperty.Register("Key", typeof(Key), typeof(VisibleWhenKeyDownBehavior), new PropertyMetadata(Key.None));

		protected override void OnAttached()
		{
			base.OnAttached();

			// SetCurrentValue changes the effective value without replacing a binding or a local
			// value set on Visibility.
			AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);

			Window window = Window.GetWindow(this.AssociatedObject);
			if (window == null)
			{
				// Attached in markup before the element is in a window: the window is hooked once it loads.
				if (AssociatedObject is FrameworkElement element) element.Loaded += OnLoaded;
				return;
			}

			window.PreviewKeyDown += OnKeyDown;
			window.PreviewKeyUp += OnKeyUp;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			((FrameworkElement)sender).Loaded -= OnLoaded;

			Window window = Window.GetWindow(this.AssociatedObject);
			if (window == null) return;

			window.PreviewKeyDown += OnKeyDown;
			window.PreviewKeyUp += OnKeyUp;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			// Removes the Loaded handler in case the element never loaded, so a later load cannot
			// hook the window after detaching.
			if (AssociatedObject is FrameworkElement element) element.Loaded -= OnLoaded;
			Window window = Window.GetWindow(this.AssociatedObject);
			if (window == null) return;

			window.PreviewKeyDown -= OnKeyDown;
			window.PreviewKeyUp -= OnKeyUp;			
		}

		public Key Key
		{
			get { return (Key)GetValue(KeyProperty); }
			set { SetValue(KeyProperty, value); }
		}

		/// <summary>
		/// Window-level preview events see the key before focused controls can handle it, wherever
		/// focus is in the window. With the default Key.None, only a key event reporting None
		/// matches.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == this.Key)
				AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Visible);
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == this.Key)
				AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
		}
	}
}
