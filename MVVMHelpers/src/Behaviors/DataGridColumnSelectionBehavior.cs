/*
 * Lets the user select whole DataGrid columns with the mouse. A click on a column header selects
 * every cell of that column, and a drag from a header selects every cell of each header the drag
 * rectangle touches. Mouse down records the clicked header and the start point, each mouse move
 * rebuilds the selection from a hit test, and mouse up ends the drag. The handlers share the start
 * point, the clicked header and the headers found by the last hit test.
 */
namespace MVVMHelpers.Behaviors
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media;
    using CollectionExtensions;

    public class DataGridColumnSelectionBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Non-null only between a mouse down on a column header and the next mouse up; mouse moves
        /// do nothing otherwise.
        /// </summary>
        private Point? _dragStart;

        private readonly RoutedEventHandler _mouseDownEventHandler;
        private readonly RoutedEventHandler _mouseMoveEventHandler;
        private readonly RoutedEventHandler _mouseUpEventHandler;

        private DataGridColumnHeader _columnHeaderInitialClicked;
        private readonly List<DataGridColumnHeader> _columns = new List<DataGridColumnHeader>();

        public DataGridColumnSelectionBehavior()
        {
            _mouseDownEventHandler = OnMouseDown;
            _mouseMoveEventHandler = OnMouseMove;
            _mouseUpEventHandler = OnMouseUp;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The final true makes the handlers run even for mouse events that another handler has
            // already marked handled.
            AssociatedObject.AddHandler(UIElement.MouseDownEvent, _mouseDownEventHandler, true);
            AssociatedObject.AddHandler(UIElement.MouseMoveEvent, _mouseMoveEventHandler, true);
            AssociatedObject.AddHandler(UIElement.MouseUpEvent, _mouseUpEventHandler, true);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.RemoveHandler(UIElement.MouseDownEvent, _mouseDownEventHandler);
            AssociatedObject.RemoveHandler(UIElement.MouseMoveEvent, _mouseMoveEventHandler);
            AssociatedObject.RemoveHandler(UIElement.MouseUpEvent, _mouseUpEventHandler);
        }

        private void OnMouseDown(object sender, RoutedEventArgs e)
        {
            var eventArgs = (MouseButtonEventArgs)e;
            // Clearing here leaves the list empty until a move runs a hit test, which is how mouse
            // up tells a plain click from a drag.
            _columns.Clear();
            _columnHeaderInitialClicked = FindColumnHeader(e.OriginalSource as DependencyObject);
            if (_columnHeaderInitialClicked != null)
            {
                _dragStart = eventArgs.GetPosition(AssociatedObject);
            }
        }

        private void OnMouseMove(object sender, RoutedEventArgs e)
        {
            var eventArgs = (MouseEventArgs) e;
            if (_dragStart != null)
            {
                _columns.Clear();

                var dragEnd = eventArgs.GetPosition(AssociatedObject);

                // Rect orders the two corners itself, so dragging left works too: a start at (100,
                // 10) and a pointer at (40, 12) give a rectangle from x 40 to 100.
                var selection = new Rect((Point)_dragStart, dragEnd);
                // Every visual that intersects the rectangle is reported. Cells in the rows below
                // intersect too, but they have no column-header ancestor, so the callback ignores
                // them.
                VisualTreeHelper.HitTest(
                    AssociatedObject,
                    null,
                    ColumnHitTestResultCallback,
                    new GeometryHitTestParameters(new RectangleGeometry(selection)));

                // The selection is rebuilt from scratch on every move, adding one cell per item
                // for each collected column.
                AssociatedObject.SelectedCells.Clear();

                foreach (var columnHeader in _columns)
                {
                    foreach (var item in AssociatedObject.Items)
                    {
                        if (columnHeader.Column != null)
                        {
                            AssociatedObject.SelectedCells.Add(new DataGridCellInfo(item, columnHeader.Column));
                        }
                    }
                }
            }
        }

        private void OnMouseUp(object sender, RoutedEventArgs e)
        {
            _dragStart = null;

            if (_columnHeaderInitialClicked != null)
            {
                // An empty list means no hit test ran since the press, so only the clicked column
                // is selected.
                if (_columns.Length() == 0)
                {
                    AssociatedObject.SelectedCells.Clear();

                    foreach (var item in AssociatedObject.Items)
                    {
                        if (_columnHeaderInitialClicked.Column != null)
                        {
                            AssociatedObject.SelectedCells.Add(new DataGridCellInfo(item, _columnHeaderInitialClicked.Column));
                        }
                    }
                }
            }
        }

        private HitTestFilterBehavior ColumnHitTestFilterCallback(DependencyObject potentialhittesttarget)
        {
            return HitTestFilterBehavior.Continue;
        }

        private HitTestResultBehavior ColumnHitTestResultCallback(HitTestResult result)
        {
            var columnHeader = FindColumnHeader(result.VisualHit);
            // Many visuals inside one header are hit at once, so the Contains check lists each
            // header a single time.
            if (columnHeader != null && !_columns.Contains(columnHeader))
            {
                _columns.Add(columnHeader);
            }
            return HitTestResultBehavior.Continue;
        }

        private static DataGridColumnHeader FindColumnHeader(DependencyObject obj)
        {
            if (obj == null)
            {
                return null;
            }

            var header = obj as DataGridColumnHeader;
            if (header != null)
            {
                return header;
            }

            return FindColumnHeader(VisualTreeHelper.GetParent(obj));
        }
    }
}
