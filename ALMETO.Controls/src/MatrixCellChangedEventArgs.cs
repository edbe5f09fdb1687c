/*
 * Names the cell of an IMatrix that changed, by its row and column keys, and carries its new value.
 */
using System;

namespace Estruturas
{
    public class MatrixCellChangedEventArgs : EventArgs
    {
        public MatrixCellChangedEventArgs(object row, object column, object newValue)
        {
            Row = row;
            Column = column;
            NewValue = newValue;
        }

        public object Row { get; private set; }

        public object Column { get; private set; }

        public object NewValue { get; private set; }
    }
}
