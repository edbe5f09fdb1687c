/*
 * Builds a table inside the templated Grid: grid row 0 and column 0 hold headers for the Columns
 * and Rows items, the corner holds an empty header showing the DataContext, and every other
 * position holds a cell whose content is MatrixSource[row, column]. Applying the template or
 * changing Rows, Columns, MatrixSource or IsTransposed rebuilds everything through ResetMatrix.
 * Change notifications from Rows and Columns patch only the affected definitions and children. All
 * placement goes through SetContentToPlaceHolder, which swaps row and column when transposed, so
 * the add, remove and shift helpers work on logical positions. Single-value changes raised by the
 * matrix source update one existing cell in place.
 */
using Estruturas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ALMETO.Controls
{
    /// <summary>
    /// The control template must provide a Grid named PART_Grid; every header and cell is added to
    /// it as a direct child.
    /// </summary>
    [TemplatePart(Name = ElementGrid, Type = typeof(Grid))]
    public class MatrixControl : MultiSelector
    {
        public const string ElementGrid = "PART_Grid";
        /// <summary>
        /// Null until OnApplyTemplate finds the part; ResetMatrix and both collection handlers do
        /// nothing while it is null.
        /// </summary>
        private Grid _grid;

        /// <summary>
        /// AddOwner reuses ListBox's SelectionMode property and its metadata, so it is set and
        /// styled exactly as on a ListBox.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = ListBox.SelectionModeProperty.AddOwner(typeof(MatrixControl));
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// The matrix supplies each cell value through its two-key indexer and raises
        /// MatrixCellChanged when one value changes.
        /// </summary>
        public static readonly DependencyProperty MatrixSourceProperty = DependencyProperty.Register("MatrixSource", typeof(IMatrix), typeof(MatrixControl), new PropertyMetadata(null, OnMatrixSourceChanged));
        private static void OnMatrixSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var matrixControl = d as MatrixControl;
            matrixControl.OnMatrixSourceChanged(e.OldValue as IMatrix, e.NewValue as IMatrix);
        }

        /// <summary>
        /// Moves the MatrixCellChanged subscription from the old source to the new one, so only the
        /// current source updates cells, then rebuilds so every cell shows the new source's values.
        /// </summary>
        private void OnMatrixSourceChanged(IMatrix oldValue, IMatrix newValue)
        {
            if (oldValue != null)
            {
                oldValue.MatrixCellChanged -= new EventHandler<MatrixCellChangedEventArgs>(OnMatrixCellChanged);
            }

            if (newValue != null)
            {
                newValue.MatrixCellChanged += new EventHandler<MatrixCellChangedEventArgs>(OnMatrixCellChanged);
            }

            ResetMatrix();
        }

        /// <summary>
        /// Locates the one cell for the changed pair: the pair's positions in Rows and Columns
        /// (first match by Equals) are swapped when transposed and shifted by one past the header
        /// row and column. For example, with IsTransposed false, a row item at index 2 and a column
        /// item at index 0 give Grid.Row 3 and Grid.Column 1. Before the grid is built, and for a pair
        /// whose row or column is not shown, the change is ignored.
        /// </summary>
        private void OnMatrixCellChanged(object sender, MatrixCellChangedEventArgs e)
        {
            if (_grid == null || Rows == null || Columns == null)
            {
                return;
            }

            var row = e.Row;
            var col = e.Column;

            // Rows and Columns are non-generic, so they are copied to lists to use IndexOf; this
            // enumerates both collections on every change.
            var rowValues = Rows.OfType<Object>().ToList();
            var colValues = Columns.OfType<Object>().ToList();

            var rowIndex = rowValues.IndexOf(row);
            var columnIndex = colValues.IndexOf(col);
            if (rowIndex < 0 || columnIndex < 0)
            {
                return;
            }

            var gridRow = IsTransposed ? columnIndex : rowIndex;
            var gridColumn = IsTransposed ? rowIndex : columnIndex;

            var item = _grid.Children
                            .OfType<ContentControl>()
                            .Single(n =>
                                Grid.GetRow(n) == gridRow + 1 &&
                                Grid.GetColumn(n) == gridColumn + 1);

            // Only Content changes; the cell keeps its template and its grid position.
            item.Content = e.NewValue;
        }

        public IMatrix MatrixSource
        {
            get { return (IMatrix)GetValue(MatrixSourceProperty); }
            set { SetValue(MatrixSourceProperty, value); }
        }

        /// <summary>
        /// Column items become column headers and serve as the second key of MatrixSource for every
        /// cell.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(IEnumerable), typeof(MatrixControl), new PropertyMetadata(null, OnColumnsChanged));        
        public IEnumerable Columns
        {
            get { return (IEnumerable)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var matrixControl = d as MatrixControl;
            matrixControl.OnColumnsChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable);          
        }

        /// <summary>
        /// Unhooks the old collection, hooks the new one when it raises change notifications, then
        /// rebuilds. A plain enumerable is still shown, but later changes to it are not seen until
        /// another rebuild.
        /// </summary>
        private void OnColumnsChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != null && oldValue is INotifyCollectionChanged)
            {
                (oldValue as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(ColumnsCollectionChanged);
            }

            if (newValue != null && newValue is INotifyCollectionChanged)
            {
                (newValue as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(ColumnsCollectionChanged);
            }

            ResetMatrix();
        }

        /// <summary>
        /// Patches the grid for one column change instead of rebuilding; while the grid is not built
        /// (before the template is applied, or while Rows or MatrixSource is null) there is nothing to
        /// patch, and the next ResetMatrix will build from the current collections.
        /// </summary>
        private void ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_grid == null || Rows == null || MatrixSource == null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: ColumnsAddedHandler(e.NewStartingIndex, e.NewItems); break;
                case NotifyCollectionChangedAction.Move: ColumnsMovedHandler(e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count); break;
                case NotifyCollectionChangedAction.Remove: ColumnsRemovedHandler(e.OldStartingIndex, e.OldItems.Count); break;
                case NotifyCollectionChangedAction.Replace: ColumnsReplacedHandler(e.NewStartingIndex, e.NewItems); break;
                // Reset carries no items, so the whole grid is rebuilt.
                case NotifyCollectionChangedAction.Reset: ResetMatrix(); break;
            }
        }

        /// <summary>
        /// startIndex is incremented per item so a batch lands on consecutive positions, e.g. two
        /// columns added at 3 go to 3 and 4.
        /// </summary>
        private void ColumnsAddedHandler(int startIndex, IList columns)
        {
            foreach (var column in columns)
            {
                OnColumnAdded(column, startIndex++);
            }
        }

        /// <summary>
        /// Each removal shifts the later columns down, so every item of the batch is removed at
        /// startIndex.
        /// </summary>
        private void ColumnsRemovedHandler(int startIndex, int count)
        {
            int endIndex = startIndex + count;
            for (var index = startIndex; index < endIndex; index++)
            {
                OnColumnRemoved(startIndex);
            }
        }

        private void ColumnsMovedHandler(int oldIndex, int newIndex, int count)
        {
            for (var index = 0; index < count; index++)
            {
                OnColumnMoved(oldIndex + index, newIndex + index);
            }
        }

        /// <summary>
        /// Each replaced item is handled as a removal followed by an insertion at the same
        /// position, so its header and cells are recreated from MatrixSource.
        /// </summary>
        private void ColumnsReplacedHandler(int startIndex, IList newColumns)
        {
            var count = newColumns.Count;
            int index;
            for (int i = 0; i < count; i++)
            {
                index = startIndex + i;
                OnColumnRemoved(index);
                OnColumnAdded(newColumns[i], index);
            }
        }

        /// <summary>
        /// Row items become row headers and serve as the first key of MatrixSource for every cell.
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(IEnumerable), typeof(MatrixControl), new PropertyMetadata(null, OnRowsChanged));        
        public IEnumerable Rows
        {
            get { return (IEnumerable)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        private static void OnRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var matrixControl = d as MatrixControl;
            matrixControl.OnRowsChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable);           
        }

        /// <summary>
        /// Mirror of the Columns version, hooking RowsCollectionChanged.
        /// </summary>
        private void OnRowsChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != null && oldValue is INotifyCollectionChanged)
            {
                (oldValue as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(RowsCollectionChanged);
            }

            if (newValue != null && newValue is INotifyCollectionChanged)
            {
                (newValue as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(RowsCollectionChanged);
            }

            ResetMatrix();
        }

        /// <summary>
        /// Same dispatch as ColumnsCollectionChanged, applied to rows; nothing is patched while the
        /// grid is not built.
        /// </summary>
        private void RowsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_grid == null || Columns == null || MatrixSource == null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: RowsAddedHandler(e.NewStartingIndex, e.NewItems); break;
                case NotifyCollectionChangedAction.Move: RowsMovedHandler(e.OldStartingIndex, e.NewStartingIndex, e.NewItems.Count); break;
                case NotifyCollectionChangedAction.Remove: RowsRemovedHandler(e.OldStartingIndex, e.OldItems.Count); break;
                case NotifyCollectionChangedAction.Replace: RowsReplacedHandler(e.NewStartingIndex, e.NewItems); break;
                case NotifyCollectionChangedAction.Reset: ResetMatrix(); break;
            }
        }

        private void RowsAddedHandler(int startIndex, IList rows)
        {
            foreach (var row in rows)
            {
                OnRowAdded(row, startIndex++);
            }
        }

        private void RowsRemovedHandler(int startIndex, int count)
        {
            int endIndex = startIndex + count;
            for (var index = startIndex; index < endIndex; index++)
            {
                OnRowRemoved(startIndex);
            }
        }

        private void RowsMovedHandler(int oldIndex, int newIndex, int count)
        {
            for (var index = 0; index < count; index++)
            {
                OnRowMoved(oldIndex + index, newIndex + index);
            }
        }

        private void RowsReplacedHandler(int startIndex, IList newRows)
        {
            var count = newRows.Count;
            int index;
            for (int i = 0; i < count; i++)
            {
                index = startIndex + i;
                OnRowRemoved(index);
                OnRowAdded(newRows[i], index);
            }
        }

        /// <summary>
        /// Each header template applies to every header of its kind; a ContentControl uses
        /// ContentTemplate when it is set and consults the selector only when it is not.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderTemplateProperty = DependencyProperty.Register("ColumnHeaderTemplate", typeof(DataTemplate), typeof(MatrixControl));
        public DataTemplate ColumnHeaderTemplate
        {
            get { return (DataTemplate)GetValue(ColumnHeaderTemplateProperty); }
            set { SetValue(ColumnHeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty ColumnHeaderTemplateSelectorProperty = DependencyProperty.Register("ColumnHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(MatrixControl));
        public DataTemplateSelector ColumnHeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ColumnHeaderTemplateSelectorProperty); }
            set { SetValue(ColumnHeaderTemplateSelectorProperty, value); }
        }

        public static readonly DependencyProperty RowHeaderTemplateProperty = DependencyProperty.Register("RowHeaderTemplate", typeof(DataTemplate), typeof(MatrixControl));
        public DataTemplate RowHeaderTemplate
        {
            get { return (DataTemplate)GetValue(RowHeaderTemplateProperty); }
            set { SetValue(RowHeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty RowHeaderTemplateSelectorProperty = DependencyProperty.Register("RowHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(MatrixControl));
        public DataTemplateSelector RowHeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(RowHeaderTemplateSelectorProperty); }
            set { SetValue(RowHeaderTemplateSelectorProperty, value); }
        }

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(MatrixControl));
        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        public static readonly DependencyProperty CellTemplateSelectorProperty = DependencyProperty.Register("CellTemplateSelector", typeof(DataTemplateSelector), typeof(MatrixControl));
        public DataTemplateSelector CellTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(CellTemplateSelectorProperty); }
            set { SetValue(CellTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Template and selector for the corner header at grid position (0, 0), whose content is
        /// the control's DataContext at build time.
        /// </summary>
        public static readonly DependencyProperty EmptyHeaderTemplateProperty = DependencyProperty.Register("EmptyHeaderTemplate", typeof(DataTemplate), typeof(MatrixControl));
        public DataTemplate EmptyHeaderTemplate
        {
            get { return (DataTemplate)GetValue(EmptyHeaderTemplateProperty); }
            set { SetValue(EmptyHeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty EmptyHeaderTemplateSelectorProperty = DependencyProperty.Register("EmptyHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(MatrixControl));
        public DataTemplateSelector EmptyHeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(EmptyHeaderTemplateSelectorProperty); }
            set { SetValue(EmptyHeaderTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Changing it rebuilds the whole grid, since every child's row and column and every
        /// definition swap.
        /// </summary>
        public static readonly DependencyProperty IsTransposedProperty = DependencyProperty.Register("IsTransposed", typeof(bool), typeof(MatrixControl), new PropertyMetadata(false, OnIsTransposedChanged));
        public bool IsTransposed
        {
            get { return (bool)GetValue(IsTransposedProperty); }
            set { SetValue(IsTransposedProperty, value); }
        }

        private static void OnIsTransposedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var matrixControl = d as MatrixControl;
            matrixControl.OnIsTransposedChanged((bool)e.NewValue);
        }

        private void OnIsTransposedChanged(bool newValue)
        {
            ResetMatrix();
        }

        public static readonly DependencyProperty RowsAndColumnsSameSizeProperty = DependencyProperty.Register("RowsAndColumnsSameSize", typeof(bool), typeof(MatrixControl), new PropertyMetadata(false));
        public bool RowsAndColumnsSameSize
        {
            get { return (bool)GetValue(RowsAndColumnsSameSizeProperty); }
            set { SetValue(RowsAndColumnsSameSizeProperty, value); }
        }

        /// <summary>
        /// Makes the control look up its default style by its own type; that style is where
        /// PART_Grid comes from unless a template is set explicitly.
        /// </summary>
        static MatrixControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MatrixControl), new FrameworkPropertyMetadata(typeof(MatrixControl)));
        }

        /// <summary>
        /// The grid exists only once the template is applied, so the first build happens here; a
        /// re-applied template replaces _grid and rebuilds into the new one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _grid = (Grid)GetTemplateChild(ElementGrid);
            ResetMatrix();

        }

        /// <summary>
        /// Containers that MultiSelector generates for Items are MatrixCell instances; the table
        /// built from Rows and Columns adds its own MatrixCell children to _grid directly.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MatrixCell();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MatrixCell;
        }

        /// <summary>
        /// Builds in passes: the two header definitions, one definition and header per row item, one
        /// definition and header per column item, the corner header, then a cell for every row and
        /// column pair. Positions start at 1 because 0 is the header row and column. For example, 2
        /// rows and 3 columns give 3 row definitions, 4 column definitions, 5 headers, 1 corner and
        /// 6 cells, with the cell for the second row and third column at (2, 3), or at (3, 2) when
        /// transposed.
        /// </summary>
        private void ConstructMatrix()
        {
            // With either collection or MatrixSource missing the grid stays empty, since every cell
            // reads MatrixSource.
            if (Rows == null || Columns == null || MatrixSource == null)
            {
                return;
            }

            int row = 0;
            int column = 0;

            CreateColumn(true);
            CreateRow(true);

            foreach (var rowValue in Rows)
            {
                CreateRow();
                _grid.Children.Add(CreateHeader(rowValue, RowHeaderTemplate, RowHeaderTemplateSelector, ++row, 0));
            }

            foreach (var columnValue in Columns)
            {
                CreateColumn();
                _grid.Children.Add(CreateHeader(columnValue, ColumnHeaderTemplate, ColumnHeaderTemplateSelector, 0, ++column));
            }

            CreateAndAddEmptyHeader();

            // Counters restart so the cell loop reuses the header numbering; column goes back to 0
            // after each row.
            row = 0;
            column = 0;

            foreach (var rowValue in Rows)
            {
                row++;

                foreach (var columnValue in Columns)
                {
                    column++;
                    _grid.Children.Add(CreateCell(MatrixSource[rowValue, columnValue], CellTemplate, CellTemplateSelector, row, column));
                }

                column = 0;
            }
        }

        /// <summary>
        /// Discards every child and definition and builds again from the current Rows, Columns,
        /// MatrixSource and templates, recreating every cell.
        /// </summary>
        private void ResetMatrix()
        {
            if (_grid == null)
            {
                return;
            }

            _grid.Children.Clear();
            _grid.ColumnDefinitions.Clear();
            _grid.RowDefinitions.Clear();

            ConstructMatrix();
        }

        /// <summary>
        /// Inserts a column at a collection index, which becomes grid position index + 1. A
        /// definition is appended, then every child at or after that position shifts one step up to
        /// free the slot; inserting at 0 moves children from position 1 onward, while row headers
        /// and the corner at position 0 stay. The header and one cell per row item then fill the
        /// slot.
        /// </summary>
        private void OnColumnAdded(object column, int index)
        {
            CreateColumn();
            MoveColumns(++index, 1);

            _grid.Children.Add(CreateHeader(column, ColumnHeaderTemplate, ColumnHeaderTemplateSelector, 0, index));

            int row = 0;
            foreach (var rowValue in Rows)
            {
                _grid.Children.Add(CreateCell(MatrixSource[rowValue, column], CellTemplate, CellTemplateSelector, ++row, index));
            }
        }

        /// <summary>
        /// Turns the collection index into a grid position, drops that definition and every child
        /// placed there, then shifts later children back by one. Transposed columns lie along grid
        /// rows, so Grid.Row is checked in that case. For example, removing collection index 0
        /// clears position 1 and moves position 2 to 1.
        /// </summary>
        private void OnColumnRemoved(int index)
        {
            index = ++index;
            RemoveColumn(index);

            // Children are collected first because removing them while the Children query is being
            // enumerated would change the collection under it.
            var removeds = new List<ContentControl>();
            DependencyProperty property = IsTransposed ? Grid.RowProperty : Grid.ColumnProperty;

            foreach (var item in _grid.Children.OfType<ContentControl>().Where(n => (int)n.GetValue(property) == index))
            {
                removeds.Add(item);
            }

            foreach (var removed in removeds)
            {
                _grid.Children.Remove(removed);
            }

            MoveColumns(index, -1);
        }

        /// <summary>
        /// The header and cells at grid position oldIndex + 1 are collected first, the positions
        /// between it and newIndex + 1 shift one step toward the freed slot, and the collected
        /// children then take position newIndex + 1. For example, moving collection index 0 to 2
        /// shifts positions 2 and 3 to 1 and 2, and puts position 1 at 3.
        /// </summary>
        private void OnColumnMoved(int oldIndex, int newIndex)
        {
            DependencyProperty property = IsTransposed ? Grid.RowProperty : Grid.ColumnProperty;
            var cells = _grid.Children
                             .OfType<ContentControl>()
                             .Where(n => (int)n.GetValue(property) == oldIndex + 1)
                             .ToList();

            var step = oldIndex < newIndex ? -1 : 1;
            MoveColumns(Math.Min(oldIndex + 2, newIndex + 1), Math.Max(oldIndex, newIndex + 1), step);

            foreach (var cell in cells)
            {
                cell.SetValue(property, newIndex + 1);
            }
        }

        /// <summary>
        /// Row counterpart of OnColumnAdded: a definition is appended, children from grid position
        /// index + 1 onward shift up one, and the header plus one cell per column item fill the
        /// freed slot.
        /// </summary>
        private void OnRowAdded(object row, int index)
        {
            CreateRow();
            MoveRows(++index, 1);

            _grid.Children.Add(CreateHeader(row, RowHeaderTemplate, RowHeaderTemplateSelector, index, 0));

            int column = 0;
            foreach (var columnValue in Columns)
            {
                _grid.Children.Add(CreateCell(MatrixSource[row, columnValue], CellTemplate, CellTemplateSelector, index, ++column));
            }
        }

        /// <summary>
        /// Row counterpart of OnColumnRemoved; transposed rows lie along grid columns, so
        /// Grid.Column is checked then.
        /// </summary>
        private void OnRowRemoved(int index)
        {
            index = ++index;
            RemoveRow(index);

            var removeds = new List<ContentControl>();
            DependencyProperty property = IsTransposed ? Grid.ColumnProperty : Grid.RowProperty;

            foreach (var item in _grid.Children.OfType<ContentControl>().Where(n => (int)n.GetValue(property) == index))
            {
                removeds.Add(item);
            }

            foreach (var removed in removeds)
            {
                _grid.Children.Remove(removed);
            }

            MoveRows(index, -1);
        }

        /// <summary>
        /// Row counterpart of OnColumnMoved; transposed rows lie along grid columns.
        /// </summary>
        private void OnRowMoved(int oldIndex, int newIndex)
        {
            DependencyProperty property = IsTransposed ? Grid.ColumnProperty : Grid.RowProperty;
            var cells = _grid.Children
                             .OfType<ContentControl>()
                             .Where(n => (int)n.GetValue(property) == oldIndex + 1)
                             .ToList();

            var step = oldIndex < newIndex ? -1 : 1;
            MoveRows(Math.Min(oldIndex + 2, newIndex + 1), Math.Max(oldIndex, newIndex + 1), step);

            foreach (var cell in cells)
            {
                cell.SetValue(property, newIndex + 1);
            }
        }

        /// <summary>
        /// Logical rows map to grid rows normally and to grid columns when transposed, and
        /// CreateColumn does the reverse, so callers never test IsTransposed themselves.
        /// </summary>
        private void CreateRow(bool isHeader = false)
        {
            CreatePlaceHolder(!IsTransposed, isHeader);
        }

        private void CreateColumn(bool isHeader = false)
        {
            CreatePlaceHolder(IsTransposed, isHeader);
        }

        /// <summary>
        /// isHeader only decides whether the new definition joins a shared size group.
        /// </summary>
        private void CreatePlaceHolder(bool isRow, bool isHeader = false)
        {
            if (isRow)
            {
                _grid.RowDefinitions.Add(CreateRowDefinition(isHeader));
            }
            else
            {
                _grid.ColumnDefinitions.Add(CreateColumnDefinition(isHeader));
            }
        }

        /// <summary>
        /// Definitions are removed by grid position, so index must already include the header
        /// offset.
        /// </summary>
        private void RemoveRow(int index)
        {
            RemovePlaceHolder(index, !IsTransposed);
        }

        private void RemoveColumn(int index)
        {
            RemovePlaceHolder(index, IsTransposed);
        }

        private void RemovePlaceHolder(int index, bool isRow)
        {
            if (isRow)
            {
                _grid.RowDefinitions.RemoveAt(index);
            }
            else
            {
                _grid.ColumnDefinitions.RemoveAt(index);
            }
        }

        private void MoveRows(int index, int step)
        {
            MovePlaceHolder(index, step, !IsTransposed);
        }

        private void MoveRows(int startIndex, int endIndex, int step)
        {
            MovePlaceHolder(startIndex, endIndex, step, !IsTransposed);
        }

        private void MoveColumns(int index, int step)
        {
            MovePlaceHolder(index, step, IsTransposed);
        }

        private void MoveColumns(int startIndex, int endIndex, int step)
        {
            MovePlaceHolder(startIndex, endIndex, step, IsTransposed);
        }

        /// <summary>
        /// Shifts everything from startIndex up to the current definition count, which covers every
        /// position past the change.
        /// </summary>
        private void MovePlaceHolder(int startIndex, int step, bool isRow)
        {
            int endIndex = isRow ? _grid.RowDefinitions.Count : _grid.ColumnDefinitions.Count;
            MovePlaceHolder(startIndex, endIndex, step, isRow);
        }

        /// <summary>
        /// Adds step to the attached Grid.Row or Grid.Column of every child whose value lies in the
        /// inclusive range; headers, the corner and cells move alike, and children outside the
        /// range keep their place.
        /// </summary>
        private void MovePlaceHolder(int startIndex, int endIndex, int step, bool isRow)
        {
            var property = isRow ? Grid.RowProperty : Grid.ColumnProperty;

            int index;
            for (int i = 0; i < _grid.Children.Count; i++)
            {
                var child = _grid.Children[i];
                index = (int)child.GetValue(property);

                if (index >= startIndex && index <= endIndex)
                {
                    child.SetValue(property, index + step);
                }
            }
        }

        /// <summary>
        /// Cells and headers share the placement logic and differ only in the control type created.
        /// </summary>
        private MatrixCell CreateCell(object content, DataTemplate template, DataTemplateSelector templateSelector, int row, int column)
        {
            var placeHolder = new MatrixCell();
            SetContentToPlaceHolder(placeHolder, content, template, templateSelector, row, column);
            return placeHolder;
        }

        private MatrixHeader CreateHeader(object content, DataTemplate template, DataTemplateSelector templateSelector, int row, int column)
        {
            var placeHolder = new MatrixHeader();
            SetContentToPlaceHolder(placeHolder, content, template, templateSelector, row, column);
            return placeHolder;
        }

        private void CreateAndAddEmptyHeader()
        {
            var placeHolder = new MatrixEmptyHeader();
            // The corner receives the DataContext value present when the grid is built; the value
            // is assigned rather than bound, so a later DataContext change is not shown until a
            // rebuild.
            SetContentToPlaceHolder(placeHolder, DataContext, EmptyHeaderTemplate, EmptyHeaderTemplateSelector, 0, 0);
            _grid.Children.Add(placeHolder);
        }

        /// <summary>
        /// Callers of the create methods pass the logical row and column, and the swap here applies
        /// transposition to every header and cell they create.
        /// </summary>
        private void SetContentToPlaceHolder(ContentControl placeHolder, object content, DataTemplate template, DataTemplateSelector templateSelector, int row, int column)
        {
            if (IsTransposed)
            {
                var tmp = row;
                row = column;
                column = tmp;
            }

            placeHolder.Content = content;
            placeHolder.ContentTemplate = template;
            placeHolder.ContentTemplateSelector = templateSelector;

            placeHolder.SetValue(Grid.RowProperty, row);
            placeHolder.SetValue(Grid.ColumnProperty, column);
        }

        /// <summary>
        /// Data columns are Auto width and share the Columns size group, so under an ancestor with
        /// Grid.IsSharedSizeScope set they all take the widest one's width; header columns size on
        /// their own.
        /// </summary>
        private ColumnDefinition CreateColumnDefinition(bool isHeader = false)
        {
            var definition = new ColumnDefinition();
            definition.Width = GridLength.Auto;

            if (!isHeader)
            {
                definition.SharedSizeGroup = "Columns";
            }

            return definition;
        }

        /// <summary>
        /// Same as CreateColumnDefinition for heights, using the Rows size group.
        /// </summary>
        private RowDefinition CreateRowDefinition(bool isHeader = false)
        {
            var definition = new RowDefinition();
            definition.Height = GridLength.Auto;

            if (!isHeader)
            {
                definition.SharedSizeGroup = "Rows";
            }

            return definition;
        }
    }
}
