/*
 * Handles the Copy command on an element by placing CopyData on the clipboard. When a
 * DataObjectFactory is set, it decides both whether Copy is enabled and what data object is
 * written, using DefaultDataFormat. Otherwise Copy is enabled only while CopyData is set, and the
 * data is wrapped in a plain DataObject.
 */
namespace MVVMHelpers.Behaviors
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    public class CopyBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty CopyDataProperty =
            DependencyProperty.Register("CopyData", typeof(object), typeof(CopyBehavior));

        public static readonly DependencyProperty DefaultDataFormatProperty =
            DependencyProperty.Register("DefaultDataFormat", typeof(string), typeof(CopyBehavior));

        public static readonly DependencyProperty DataObjectFactoryProperty =
            DependencyProperty.Register("DataObjectFactory", typeof(IDataObjectFactory), typeof(CopyBehavior));
        
        private CommandBinding _copyCommand;

        public CopyBehavior()
        {
            // Built once per behaviour and reused, so the same binding instance is added on attach
            // and removed on detach.
            _copyCommand = new CommandBinding(ApplicationCommands.Copy, CopyExecuted, CopyCanExecute);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.CommandBindings.Add(_copyCommand);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.CommandBindings.Remove(_copyCommand);
        }

        private void CopyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var format = DefaultDataFormat;
            var copy = CopyData;
            var factory = DataObjectFactory;
            if (factory != null)
            {
                e.CanExecute = factory.CanCreateIDataObject(copy, format);
                return;
            }

            // Without a factory, Copy is enabled exactly when there is CopyData to copy.
            e.CanExecute = copy != null;
        }

        private void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var format = DefaultDataFormat;
            var copy = CopyData;
            var factory = DataObjectFactory;
            if (factory != null)
            {
                Clipboard.SetDataObject(factory.CreateIDataObject(copy, format));
                return;
            }

            var dataObject = new DataObject();
            // SetData with only the object stores it under a format named after the object's type,
            // so DefaultDataFormat plays no part on this path.
            dataObject.SetData(copy);
            Clipboard.SetDataObject(dataObject);
        }

        public object CopyData
        {
            get { return GetValue(CopyDataProperty); }
            set { SetValue(CopyDataProperty, value); }
        }

        public string DefaultDataFormat
        {
            get { return (string)GetValue(DefaultDataFormatProperty); }
            set { SetValue(DefaultDataFormatProperty, value); }
        }

        public IDataObjectFactory DataObjectFactory
        {
            get { return (IDataObjectFactory)GetValue(DataObjectFactoryProperty); }
            set { SetValue(DataObjectFactoryProperty, value); }
        }
    }
}
