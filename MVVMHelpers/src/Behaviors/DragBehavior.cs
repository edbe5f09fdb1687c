/*
 * Lets the user drag a visual copy of the associated element's data across the main window. On
 * attach it puts a Canvas overlay into the main window's root Grid, first wrapping the window's
 * content in a one-cell Grid when the root is not a Grid. A left-button press on the element
 * creates a ContentControl that shows DragData, or the element's DataContext when DragData is
 * null, through OnDragTemplate. The canvas's mouse-move handler then keeps that copy under the
 * pointer, and its button-up handler removes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace MVVMHelpers.Behaviors
{
    public class DragBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DragDataProperty =
            DependencyProperty.Register("DragData", typeof(object), typeof(DragBehavior));

        public static readonly DependencyProperty OnDragTemplateProperty =
            DependencyProperty.Register("OnDragTemplate", typeof(DataTemplate), typeof(DragBehavior));

        public static readonly DependencyProperty OnAcceptTemplateProperty =
            DependencyProperty.Register("OnAcceptTemplate", typeof(DataTemplate), typeof(DragBehavior));

        public static readonly DependencyProperty OnRejectTemplateProperty =
            DependencyProperty.Register("OnRejectTemplate", typeof(DataTemplate), typeof(DragBehavior));

        /// <summary>
        /// True from button press to release; mouse moves outside that span are ignored.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// Point inside the associated element where it was grabbed, kept so the dragged copy stays
        /// offset from the pointer by the same amount.
        /// </summary>
        private Point _controlRelativePosition;
        private Point _currentPosition;

        private Canvas _canvas;
        private ContentControl _dragControl;


        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;

            // The overlay always goes into the application's main window, whichever window holds
            // the associated element.
            var window = Application.Current.MainWindow;

            _canvas = new Canvas();
            _canvas.MouseMove += OnMouseMove;
            _canvas.MouseLeftButtonUp += OnMouseLeftButtonUp;

            var grid = window.Content as Grid;
            if (grid == null)
            {
                grid = new Grid();
                // A single star row and column let the wrapped content and the canvas both fill
                // the whole window.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // The window gives up its content first, or the new content control cannot take it.
                var content = window.Content;
                window.Content = null;
                var contentControl = new ContentControl()
                {
                    Content = content,
                    ContentTemplate = window.ContentTemplate,
                    ContentTemplateSelector = window.ContentTemplateSelector,
                };
                grid.Children.Add(contentControl);

                window.Content = grid;
                // Only the wrapping case hooks Loaded, since only then has the window's content
                // been replaced.
                window.Loaded += OnWindowLoaded;
            }

            // Added last and without Grid.Row or Grid.Column, the canvas sits in the first cell,
            // above the children added before it.
            grid.Children.Add(_canvas);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;

            // Removes the handlers and the canvas; a wrapping Grid created on attach stays in the
            // window.
            _canvas.MouseMove -= OnMouseMove;
            _canvas.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            (_canvas.Parent as Panel)?.Children.Remove(_canvas);
        }

        #region Properties

        public object DragData
        {
            get { return GetValue(DragDataProperty); }
            set { SetValue(DragDataProperty, value); }
        }

        public DataTemplate OnDragTemplate
        {
            get { return (DataTemplate)GetValue(OnDragTemplateProperty); }
            set { SetValue(OnDragTemplateProperty, value); }
        }

        public DataTemplate OnAcceptTemplate
        {
            get { return (DataTemplate)GetValue(OnAcceptTemplateProperty); }
            set { SetValue(OnAcceptTemplateProperty, value); }
        }

        public DataTemplate OnRejectTemplate
        {
            get { return (DataTemplate)GetValue(OnRejectTemplateProperty); }
            set { SetValue(OnRejectTemplateProperty, value); }
        }

        #endregion

        #region Handlers

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isDragging = true;
            // A transparent background makes the whole canvas hit-testable, so it receives the
            // move and release events during the drag. Release sets the background back to null so
            // clicks pass through to the window content again.
            _canvas.Background = Brushes.Transparent;
            _currentPosition = e.GetPosition(_canvas);
            _controlRelativePosition = e.GetPosition(AssociatedObject);

            _dragControl = new ContentControl();
            _dragControl.ContentTemplate = OnDragTemplate;

            var dragData = DragData;
            if (dragData != null)
            {
                _dragControl.Content = dragData;
            }
            else
            {
                _dragControl.Content = AssociatedObject.DataContext;
            }

            _canvas.Children.Add(_dragControl);
            // The copy's top-left is the pointer position minus the grab offset: a pointer at
            // (200,150) on the canvas and (20,10) inside the element gives (180,140).
            var position = _currentPosition - _controlRelativePosition;
            Canvas.SetTop(_dragControl, position.Y);
            Canvas.SetLeft(_dragControl, position.X);

            // Marks the press handled so the element's own left-button handling does not run for
            // it.
            e.Handled = true;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isDragging = false;
            _canvas.Background = null;
            _canvas.Children.Remove(_dragControl);
            _dragControl = null;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_isDragging)
                return;

            var mousePos = e.GetPosition(_canvas);
            // Uses the same offset as on press, so the copy moves rigidly with the pointer.
            var nextPosition = mousePos - _controlRelativePosition;
            Canvas.SetLeft(_dragControl, nextPosition.X);
            Canvas.SetTop(_dragControl, nextPosition.Y);
        }

        /// <summary>
        /// Tries to find the window to which the given element belongs to
        /// </summary>
        private static Window FindWindow(DependencyObject element)
        {
            Window containingWindow;
            do
            {
                element = VisualTreeHelper.GetParent(element);
                containingWindow = element as Window;
            } while (containingWindow == null);
            return containingWindow;
        }

        /// <summary>
        /// Unsubscribes after the first run, so the width nudge happens once per wrapping.
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Primary purpose is to show the window again after a change of size/temlate
            (sender as Window).Width--;
            (sender as Window).Width++;
            (sender as Window).Loaded -= OnWindowLoaded;
        }
        #endregion
    }
}
