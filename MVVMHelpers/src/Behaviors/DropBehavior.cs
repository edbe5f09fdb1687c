/*
 * Marks the associated element as a drop target by setting AllowDrop on attach, and listens to its
 * DragEnter and Drop events until detach. On drag-enter it asks the drag data for its formats and
 * reads the data as object. Command and ParameterPropertyPath are exposed as bindable dependency
 * properties.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    public class DropBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(DropBehavior));

        public static readonly DependencyProperty ParameterPropertyPathProperty =
            DependencyProperty.Register("ParameterPropertyPath", typeof(string), typeof(DropBehavior));

        protected override void OnAttached()
        {
            base.OnAttached();
            // AllowDrop must be true for the element to receive DragEnter and Drop at all;
            // detaching leaves it set.
            AssociatedObject.AllowDrop = true;

            AssociatedObject.DragEnter += OnDragEnter;
            AssociatedObject.Drop += OnDrop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.DragEnter -= OnDragEnter;
            AssociatedObject.Drop -= OnDrop;
        }

        #region event handlers

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            e.Data.GetFormats();
            var data = e.Data.GetData(typeof(object));
        }

        private void OnDrop(object sender, DragEventArgs e)
        {

        }

        #endregion event handlers

        #region properties

        public ICommand Command
        {
            get { return GetValue(CommandProperty) as ICommand; }
            set { SetValue(CommandProperty, value); }
        }

        public string ParameterPropertyPath
        {
            get { return GetValue(ParameterPropertyPathProperty) as string; }
            set { SetValue(ParameterPropertyPathProperty, value); }
        }

        #endregion properties
    }
}
