/*
 * Lays children out left to right in rows, making every cell in a column as wide as that column's
 * widest child and every cell in a row as tall as that row's tallest child. Measuring makes
 * several passes over one shared enumerator. It first measures every child, then fills a first row
 * until the available width is reached. It then walks the remaining children and drops trailing
 * columns whenever the summed widths reach the available width. The column widths and row heights
 * kept in two lists are read back when arranging, to place each child at running offsets.
 * Collapsed children are skipped in every pass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ALMETO.Controls
{
    /// <summary>
    /// A panel that's layout is similar to a wrap panel, except it will give each cell in each row/column equal width/height
    /// </summary>
    /// <remarks>http://stackoverflow.com/questions/106597/programmatically-create-a-uniformly-endowed-wrappanel</remarks>
    public class CustomUniformGrid : Panel
    {
        #region Fields

        /// <summary>
        /// Filled by MeasureOverride and read by ArrangeOverride, so arranging uses the lists from
        /// the most recent measure.
        /// </summary>
        private readonly List<double> _columnWidths = new List<double>();
        private readonly List<double> _rowHeights = new List<double>();

        #endregion Fields

        #region Methods

        protected override Size MeasureOverride(Size availableSize)
        {
            // A zero width returns at once and leaves both lists as the previous measure left
            // them.
            if (availableSize.Width == 0)
                return Size.Empty;

            _columnWidths.Clear();
            _rowHeights.Clear();

            // Start by measuring all children with the available size
            var enumerator = this.InternalChildren.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var child = (UIElement)enumerator.Current;

                if (AnalyzeChild(child))
                {
                    child.Measure(availableSize);
                }
            }
            enumerator.Reset();

            // Compute the number of columns required to place as many columns as
            // possible in a horizontal line. The maximum width of the columns is computed here
            double currentWidth = 0;
            // The loop stops after the child whose width first reaches or passes the available
            // width, so that child is still counted. Example: available 100 and widths 40, 40, 40
            // give three columns summing to 120.
            while (currentWidth < availableSize.Width && enumerator.MoveNext())
            {
                var child = (UIElement)enumerator.Current;

                if (AnalyzeChild(child))
                {
                    Size childSize = child.DesiredSize;
                    currentWidth += childSize.Width;

                    _columnWidths.Add(childSize.Width);
                }
            }

            int column = 0;

            // If we are over the horizontal limit, remove columns until the widths fit, and go on
            // from the column after the child that ended the first row
            while (IsWidthValid(availableSize) == false && _columnWidths.Count > 1)
            {
                // Previous line was valid, reset it to its old value
                UIElement childB;
                try
                {
                    childB = (UIElement)enumerator.Current;
                }
                catch (System.InvalidOperationException)
                {
                    enumerator.MoveNext();
                    childB = (UIElement)enumerator.Current;
                }
                UIElement child = (UIElement)enumerator.Current;
                
                // The child that ended the first row is still the enumerator's current item. With
                // widths 40, 40, 40 in 100, DecreaseColumnCount drops the third column, rebuilds
                // two columns of 40 from the first two children and returns 0, so the next child
                // goes to column 1.
                column = DecreaseColumnCount(child, enumerator, childB.DesiredSize.Width) + 1;
            }

            if (column >= _columnWidths.Count)
                column = 0;

            // Iterate over the remaining children and assign the new space
            while (enumerator.MoveNext())
            {
                var child = (UIElement)enumerator.Current;

                if (AnalyzeChild(child))
                {
                    Size childSize = child.DesiredSize;

                    // Same as previous, keep the maximum size
                    if (childSize.Width > _columnWidths[column])
                    {
                        _columnWidths[column] = childSize.Width;

                        // An increase the width needed means the control may extend
                        // over the maximum size authorized, which means we need to decrease the current number of columns
                        while (IsWidthValid(availableSize) == false && _columnWidths.Count > 1)
                        {
                            column = DecreaseColumnCount(child, enumerator, childSize.Width);
                        }
                    }

                    // column follows the child's position within its row and wraps to 0 at the end
                    // of each row.
                    ++column;

                    if (column >= _columnWidths.Count)
                        column = 0;
                }
            }

            // Compute the height based on the width
            enumerator.Reset();
            double currentHeight = 0;
            column = 0;

            // Rows are formed from the final column count: every N visible children close a row
            // whose height is the tallest of them. Example: 5 children in 2 columns give rows of
            // 2, 2 and 1.
            while (enumerator.MoveNext())
            {
                var child = (UIElement)enumerator.Current;

                if (AnalyzeChild(child))
                {
                    Size childSize = child.DesiredSize;

                    if (childSize.Height > currentHeight)
                        currentHeight = childSize.Height;

                    column++;
                    if (column >= _columnWidths.Count)
                    {
                        _rowHeights.Add(currentHeight);
                        column = 0;
                        currentHeight = 0;
                    }
                }
            }

            // A partly filled last row still contributes its height.
            if (column != 0)
                _rowHeights.Add(currentHeight);

            // The desired size can exceed the available size when even a single column is wider
            // than the available width.
            return new Size
                       {
                           Width = _columnWidths.Sum(),
                           Height = _rowHeights.Sum()
                       };
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Running totals turn sizes into start offsets. Example: widths 40 and 60 give column
            // starts 0 and 40.
            var columnX = new List<double>(_columnWidths.Count);
            double x = 0;
            foreach (double width in _columnWidths)
            {
                columnX.Add(x);
                x += width;
            }

            var rowY = new List<double>(_rowHeights.Count);
            double y = 0;
            foreach (double height in _rowHeights)
            {
                rowY.Add(y);
                y += height;
            }

            int row = 0, column = 0;
            // Children are placed in the same order and with the same wrapping as the height pass,
            // so each child lands in the row that was sized for it; children that the last measure
            // did not lay out (added before a zero-width measure) are left unarranged.
            foreach (UIElement child in this.InternalChildren)
            {
                if (AnalyzeChild(child) && row < _rowHeights.Count)
                {
                    child.Arrange(new Rect(
                        columnX[column],
                        rowY[row],
                        _columnWidths[column++],
                        _rowHeights[row]));

                    if (column >= _columnWidths.Count)
                    {
                        column = 0;
                        row++;
                    }
                }
            }

            return finalSize;
        }

        private bool IsWidthValid(Size availableSize)
        {
            // The comparison is strict, so a total equal to the available width also counts as too
            // wide.
            return _columnWidths.Sum() < availableSize.Width;
        }

        private int DecreaseColumnCount(UIElement child, System.Collections.IEnumerator enumerator,
            double childWidth)
        {
            // The last remaining column is never removed.
            if (_columnWidths.Count == 1)
                return 0;

            int position = _columnWidths.Count - 1;
            _columnWidths.RemoveAt(position);
            // All remaining widths restart at zero and are rebuilt from the visible children before
            // the given child, wrapping every Count children.
            for (int i = 0; i < position; ++i)
                _columnWidths[i] = 0;

            enumerator.Reset();
            int column = 0;
            // The loop compares by reference and stops on the given child, leaving the enumerator
            // positioned there.
            while (enumerator.MoveNext() && enumerator.Current != child)
            {
                if (AnalyzeChild((UIElement)enumerator.Current) == false)
                    continue;

                Size childSize = ((UIElement)enumerator.Current).DesiredSize;

                if (childSize.Width > _columnWidths[column])
                    _columnWidths[column] = childSize.Width;

                column++;

                if (column == _columnWidths.Count)
                    column = 0;
            }

            // The given child's width also counts toward the column it falls in.
            if (column < _columnWidths.Count && childWidth > _columnWidths[column])
                _columnWidths[column] = childWidth;

            return column;
        }

        private bool AnalyzeChild(UIElement child)
        {
            // Hidden children keep their cell, and only collapsed ones are left out.
            return child.Visibility != Visibility.Collapsed;
        }
        
        #endregion Methods
    }
}
