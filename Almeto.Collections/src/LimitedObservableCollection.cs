/*
 * An ObservableCollection capped at MaxItemCount items: each insert that pushes the count over the
 * cap drops the item at index 0, so the list keeps only the latest entries, like a queue.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Almeto.Collections
{
    public class LimitedObservableCollection<T> : ObservableCollection<T>
    {
        public LimitedObservableCollection()
        {
        }

        public LimitedObservableCollection(int maxItemCount)
            : this()
        {
            MaxItemCount = maxItemCount;
        }

        /// <summary>
        /// int.MaxValue leaves the list effectively uncapped until a limit is set.
        /// </summary>
        int _maxItemCount = int.MaxValue; //none

        public int MaxItemCount
        {
            get
            {
                return _maxItemCount;
            }
            set
            {
                if (_maxItemCount == value)
                    return;

                var oldValue = _maxItemCount;
                _maxItemCount = value;
                OnMaxItemCountChanged(oldValue, value);
                OnPropertyChanged(new PropertyChangedEventArgs("MaxItemCount"));
            }
        }

        protected void OnMaxItemCountChanged(int oldValue, int newValue)
        {
            while (Count > newValue)
                RemoveAt(Count - 1); //remove the last if full
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            // Example: with a cap of 3 and items A, B, C, adding D gives A, B, C, D and then
            // removes A, leaving B, C, D.
            if (Count > MaxItemCount)
                RemoveAt(0);
        }
    }
}
