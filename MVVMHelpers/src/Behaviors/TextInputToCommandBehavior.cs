/*
 * Forwards each TextInput event of the attached element to a bindable command. OnAttached
 * subscribes and OnDetaching unsubscribes. The handler builds a parameter through the bound
 * factory, or falls back to a shared default that passes the composed text. It then executes the
 * command only if CanExecute allows it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
	public class TextInputToCommandBehavior : Behavior<UIElement>
	{
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof(ICommand), typeof(TextInputToCommandBehavior));

		public static readonly DependencyProperty CommandParameterFactoryProperty =
			DependencyProperty.Register("CommandParameterFactory", typeof(ITextInputCommandParameterFactory),
				typeof(TextInputToCommandBehavior));

		/// <summary>
		/// Shared by every instance and used whenever CommandParameterFactory is null. It yields
		/// e.Text, so typing "a" executes the command with the string "a".
		/// </summary>
		public static readonly ITextInputCommandParameterFactory DefaultCommandParameterFactory = new DefaultTextInputCommandParameterFactory();

		protected override void OnAttached()
		{
			base.OnAttached();
			this.AssociatedObject.TextInput += OnAssociatedObjectTextInput;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			this.AssociatedObject.TextInput -= OnAssociatedObjectTextInput;
		}

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public ITextInputCommandParameterFactory CommandParameterFactory
		{
			get { return (ITextInputCommandParameterFactory)GetValue(CommandParameterFactoryProperty); }
			set { SetValue(CommandParameterFactoryProperty, value); }
		}

		private void OnAssociatedObjectTextInput(object sender, TextCompositionEventArgs e)
		{
			var commandParameter = this.CommandParameterFactory != null
				? this.CommandParameterFactory.CreateCommandParameter(e)
				: DefaultCommandParameterFactory.CreateCommandParameter(e);
			// A null Command turns the input into a no-op. CanExecute receives the same parameter
			// that Execute will get, so the check matches the call.
			if (this.Command != null && this.Command.CanExecute(commandParameter))
				this.Command.Execute(commandParameter);
		}
	}

	public class DefaultTextInputCommandParameterFactory : ITextInputCommandParameterFactory
	{
		public object CreateCommandParameter(TextCompositionEventArgs e)
		{
			return e.Text;
		}
	}
}
