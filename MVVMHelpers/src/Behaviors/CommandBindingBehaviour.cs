/*
 * Connects a routed command raised inside the element to an ICommand that can be data-bound. The
 * command binding is registered on attach and removed on detach, and both handlers forward the
 * routed parameter.
 */
namespace MVVMHelpers.Behaviors
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    public class CommandBindingBehaviour : Behavior<UIElement>
    {
        private CommandBinding _commandBinding;

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandBindingBehaviour));

        /// <summary>
        /// A plain property, not a dependency property, so it cannot be bound and must be set
        /// directly.
        /// </summary>
        public RoutedCommand RoutedCommand { get; set; }

        public ICommand Command {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value);}
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // RoutedCommand is read only here, so changing it after attach leaves the old command
            // bound.
            _commandBinding = new CommandBinding(RoutedCommand, CommandExecuted, CommandCanExecute);
            AssociatedObject.CommandBindings.Add(_commandBinding);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CommandBindings.Remove(_commandBinding);
            _commandBinding = null;
        }

        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Command != null && Command.CanExecute(e.Parameter);
        }

        private void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Command.Execute(e.Parameter);
        }
    }
}
