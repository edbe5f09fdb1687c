/*
 * Moves the DataGrid's current cell to the first column of its last row when the grid loads and
 * after each committed row edit. Both handlers call GetNewCell, which picks the last item index
 * and column 0 and then goes through GetCell and GetRow. Those ask the item container generators
 * for the row and cell containers. When virtualization has not created a container yet, they
 * scroll the item into view and ask once more. A null container at any step leaves the current
 * cell as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace MVVMHelpers.Behaviors
{
    public class DataGridFocusNewRowOnEndEditBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.RowEditEnding += OnRowEditEnding;
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.RowEditEnding -= OnRowEditEnding;
            AssociatedObject.Loaded -= OnLoaded;
        }

        /// <summary>
        ///     Handles the event on the associated DataGrid
        /// </summary>
        private void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                // Forces a layout pass so that containers for rows added by the commit exist
                // before the generator is asked for them.
                AssociatedObject.UpdateLayout();

                var nextCell = GetNewCell();

                if (nextCell != null)
                    AssociatedObject.CurrentCell = new DataGridCellInfo(nextCell);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Focus();

            var nextCell = GetNewCell();

            if (nextCell != null)
                AssociatedObject.CurrentCell = new DataGridCellInfo(nextCell);
        }

        public DataGridCell GetNewCell()
        {
            // The last item is the target: with 3 items that is index 2, and with no items the
            // method returns null before any container lookup.
            var rowIndex = AssociatedObject.Items.Count - 1;
            var columnIndex = 0;
            if (rowIndex < 0)
                return null;

            return GetCell(rowIndex, columnIndex);
        }

        public DataGridCell GetCell(int row, int column)
        {
            var rowContainer = GetRow(row);
            if (rowContainer != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                    return null;
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // Indexes Columns, so the requested column must exist; scrolling realizes the
                    // cell before the second lookup.
                    AssociatedObject.ScrollIntoView(rowContainer.Item, AssociatedObject.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        public DataGridRow GetRow(int index)
        {
            var row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                AssociatedObject.ScrollIntoView(AssociatedObject.Items[index]);
                row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        private static T GetVisualChild<T>(DependencyObject root) where T : DependencyObject
        {
            // Depth-first search in child order; the root itself counts, so the first match met is
            // returned and null means there is none below.
            if (root is T rootElement)
            {
                return rootElement;
            }

            var childrenCount = VisualTreeHelper.GetChildrenCount(root);
            for (var i = 0; i < childrenCount; i++)
            {
                var result = GetVisualChild<T>(VisualTreeHelper.GetChild(root, i));
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
