/*
 * The table a MatrixControl shows: every cell is read through a row key and a column key, the same
 * items the control's Rows and Columns hold, and a change to one cell is announced by
 * MatrixCellChanged so the control can update that cell alone.
 */
using System;

namespace Estruturas
{
    public interface IMatrix
    {
        /// <summary>
        /// The value of the cell at the row item and the column item.
        /// </summary>
        object this[object row, object column] { get; }

        /// <summary>
        /// Raised when the value of one cell changes; the arguments carry both keys and the new value.
        /// </summary>
        event EventHandler<MatrixCellChangedEventArgs> MatrixCellChanged;
    }
}
