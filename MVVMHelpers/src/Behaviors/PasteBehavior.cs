/*
 * Lets the associated element handle the Paste command by reading the clipboard and passing the
 * result to a bound command. The constructor builds one CommandBinding for
 * ApplicationCommands.Paste; attach adds it to the element's CommandBindings and detach removes
 * it. Both handlers read the clipboard in DefaultDataFormat, through DataObjectDataAccess when
 * that property is set and directly from the data object otherwise. The can-execute handler only
 * checks that such data is present. The executed handler fetches the data and passes it to Command
 * when Command accepts it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    public class PasteBehavior : Behavior<UIElement>
    {
        #region variables
        /// <summary>
        /// Created once per behavior instance, so the same binding object is both added and
        /// removed.
        /// </summary>
        private CommandBinding _pasteCommand;
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(PasteBehavior));

        public static readonly DependencyProperty DefaultDataFormatProperty =
                    DependencyProperty.Register("DefaultDataFormat", typeof(string), typeof(PasteBehavior));

        #endregion Dependency Properties

        public PasteBehavior()
        {
            _pasteCommand = new CommandBinding(ApplicationCommands.Paste, OnPasteExecuted, CanPasteExecute);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.CommandBindings.Add(_pasteCommand);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CommandBindings.Remove(_pasteCommand);
        }

        #region Copy&Paste handlers

        private void CanPasteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var types = DefaultDataFormat;
            var dataAccess = DataObjectDataAccess;

            // The clipboard is read again on every query, so availability follows the clipboard's
            // current contents.
            var data = Clipboard.GetDataObject();

            if (dataAccess != null)
            {
                e.CanExecute = dataAccess.CanGetData(data, types);
            }
            else
            {
                e.CanExecute = data.GetDataPresent(types);
            }
        }

        private void OnPasteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var types = DefaultDataFormat;
            var dataAccess = DataObjectDataAccess;

            var data = Clipboard.GetDataObject();
            object value;
            if (dataAccess != null)
            {
                value = dataAccess.GetData(data, types);
            }
            else
            {
                value = data.GetData(types);
            }

            var command = Command;
            // A null Command, or one whose CanExecute rejects the value, makes the paste do
            // nothing; the retrieved value is the parameter for both CanExecute and Execute.
            if (command != null && command.CanExecute(value))
            {
                command.Execute(value);
            }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public string DefaultDataFormat
        {
            get { return (string)GetValue(DefaultDataFormatProperty); }
            set { SetValue(DefaultDataFormatProperty, value); }
        }

        public IDataObjectDataAccess DataObjectDataAccess
        {
            get { return (IDataObjectDataAccess)GetValue(DataObjectDataAccessProperty); }
            set { SetValue(DataObjectDataAccessProperty, value); }
        }


        public static readonly DependencyProperty DataObjectDataAccessProperty = DependencyProperty.Register("DataObjectDataAccess", typeof(IDataObjectDataAccess), typeof(PasteBehavior));

        #endregion Copy&Paste handlers
    }
}
