/*
 * Keeps the DataGrid's top-left select-all button and its row header at the same width, the larger
 * of their two actual widths. Setup waits for the grid's Loaded event, then finds the select-all
 * button and a row header. If the item container generator has not yet built rows, the row-header
 * search is put off until it has. LayoutUpdated on the row header re-syncs the widths, an unloaded
 * header is replaced by another one, and column changes trigger a new search and sync. Detaching
 * removes the handlers.
 */
namespace MVVMHelpers.Behaviors
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public class DataGridBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Both fields stay null until found, and every width sync is skipped while either is
        /// missing.
        /// </summary>
        private Button _selectAllButton;
        private DataGridRowHeader _rowHeader;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removed at once so setup runs a single time, even if the grid is loaded again.
            AssociatedObject.Loaded -= OnLoaded;
            // The button is recognised by its command, DataGrid.SelectAllCommand, not by name.
            _selectAllButton = FindChild<Button>(AssociatedObject, n => n.Command == DataGrid.SelectAllCommand);

            if (AssociatedObject.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                AddRowHeaderHandlers();
            }
            else
            {
                // No rows exist yet, so the row-header search waits for container generation to
                // finish.
                AssociatedObject.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
            }

            CorrectButtonWidth();
            AssociatedObject.Columns.CollectionChanged += OnColumnsCollectionChanged;
        }

        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (AssociatedObject.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return;
            }

            // Unsubscribes on the first completed generation so the row-header handlers are
            // attached only once.
            AssociatedObject.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
            AddRowHeaderHandlers();
        }

        private void AddRowHeaderHandlers()
        {
            _rowHeader = FindChild<DataGridRowHeader>(AssociatedObject);
            if (_rowHeader != null)
            {
                _rowHeader.LayoutUpdated += OnRowHeaderLayoutUpdated;
                _rowHeader.Unloaded += OnRowHeaderUnloaded;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
            if (_rowHeader != null)
            {
                _rowHeader.LayoutUpdated -= OnRowHeaderLayoutUpdated;
                _rowHeader.Unloaded -= OnRowHeaderUnloaded;
            }
            AssociatedObject.Columns.CollectionChanged -= OnColumnsCollectionChanged;

            _rowHeader = null;
            _selectAllButton = null;
        }

        private void OnRowHeaderUnloaded(object sender, RoutedEventArgs e)
        {
            _rowHeader.LayoutUpdated -= OnRowHeaderLayoutUpdated;
            _rowHeader.Unloaded -= OnRowHeaderUnloaded;

            // The header belonged to one row. When it unloads, another row's header is adopted; if
            // none remains, the next column change tries again.
            _rowHeader = FindChild<DataGridRowHeader>(AssociatedObject);
            if (_rowHeader != null)
            {
                _rowHeader.LayoutUpdated += OnRowHeaderLayoutUpdated;
                _rowHeader.Unloaded += OnRowHeaderUnloaded;
                CorrectButtonWidth();
            }
        }

        private void OnRowHeaderLayoutUpdated(object sender, EventArgs e)
        {
            CorrectButtonWidth();
        }

        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_rowHeader == null)
            {
                _rowHeader = FindChild<DataGridRowHeader>(AssociatedObject);
                if (_rowHeader != null)
                {
                    _rowHeader.LayoutUpdated += OnRowHeaderLayoutUpdated;
                    _rowHeader.Unloaded += OnRowHeaderUnloaded;
                }
            }
            CorrectButtonWidth();
        }

        private void CorrectButtonWidth()
        {
            if (_selectAllButton == null || _rowHeader == null)
            {
                return;
            }

            // Widths only ever move up to the wider of the two: a 20-wide button and a 35-wide
            // header both become 35. Once they are equal, the next LayoutUpdated sets the same
            // values again.
            var width = Math.Max(_selectAllButton.ActualWidth, _rowHeader.ActualWidth);
            _selectAllButton.Width = width;
            _rowHeader.Width = width;
        }

        private static T FindChild<T>(DependencyObject root) where T : DependencyObject
        {
            return FindChild<T>(root, n => true);
        }

        /// <summary>
        /// Searches depth-first, testing a node before its children in visual order, and stops
        /// looking at further children once a matching node is held.
        /// </summary>
        private static T FindChild<T>(DependencyObject root, Func<T, bool> predicate) where T : DependencyObject
        {
            var result = root as T;
            if (result != null && predicate(result)) { return result; }
            var childCount = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < childCount; i++)
            {
                if (result != null && predicate(result)) { break; }
                result = FindChild<T>(VisualTreeHelper.GetChild(root, i), predicate);
            }

            return result;
        }

        /// <summary>
        /// Walks up the visual parents and returns the first node of type T, or null at the root.
        /// </summary>
        private static T FindParent<T>(DependencyObject root) where T : DependencyObject
        {
            var result = root as T;
            if (result != null) { return result; }

            var parent = VisualTreeHelper.GetParent(root);
            if (parent != null)
            {
                return FindParent<T>(parent);
            }

            return null;
        }
    }
}
