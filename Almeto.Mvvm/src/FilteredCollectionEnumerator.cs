/*
 * Enumerates a filtered view by walking the stored raw indexes and reading each element from the
 * underlying list at the moment Current is read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Almeto.Mvvm
{
    internal class FilteredCollectionEnumerator<TItem> : IEnumerator<TItem>
    {
        private IEnumerator<int> _indexEnumerator;
        private IList<TItem> _rawList;

        public FilteredCollectionEnumerator(IList<TItem> rawList, IEnumerable<int> indexes)
        {
            _indexEnumerator = indexes.GetEnumerator();
            _rawList = rawList;
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            _indexEnumerator.Dispose();
            _rawList = null;
        }

        #endregion

        #region Implementation of IEnumerator

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return _indexEnumerator.MoveNext();
        }

        public void Reset()
        {
            _indexEnumerator.Reset();
        }

        #endregion

        #region Implementation of IEnumerator<out TItem>

        public TItem Current
        {
            get
            {
                var index = _indexEnumerator.Current;
                // Reads the live list, so Current reflects the list's content at that index now,
                // not when MoveNext ran.
                return _rawList[index];
            }
        }

        #endregion
    }
}
