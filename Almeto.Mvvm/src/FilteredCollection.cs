/*
 * Presents a read-only, live view of the items of a source list that satisfy Selector, without
 * copying them. Data holds the sorted source indexes of the matching items, and an item's position
 * in the view is the number of stored indexes below its own. The change hooks keep those indexes
 * in step with inserts, removals, moves and replacements in the source, and raise matching
 * CollectionChanged and Count notifications through CollectionNotifier and PropertyNotifier. A
 * reset, a Refresh or a new Selector rebuilds Data by scanning the whole source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Almeto.Mvvm
{
    public class FilteredCollection<TEnumerable, TItem> : GenericCollectionObserverBase<TEnumerable, TItem>, IReadOnlyList<TItem>, INotifyCollectionChanged, INotifyPropertyChanged
        where TEnumerable : IList<TItem>, INotifyCollectionChanged
    {

        #region Variables

        protected PropertyNotifier PropertyNotifier;
        protected CollectionNotifier CollectionNotifier;

        /// <summary>
        /// Example: source [a,b,c,d,e] with b and d selected gives Data {1,3}, so view position 1
        /// maps to source index 3.
        /// </summary>
        protected SortedSet<int> Data;

        private Func<TItem, bool> _selector;

        #endregion

        #region Constructors

        public FilteredCollection(TEnumerable collection, Func<TItem, bool> selector, params string[] affectedProperties)
            : base(collection)
        {
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
            CollectionNotifier = new CollectionNotifier(RaiseCollectionChanged);

            // Data must exist before Selector is assigned, since the setter is given
            // OnSelectorChanged, which rebuilds Data through OnReset.
            Data = new SortedSet<int>();

            Selector = selector;
        }

        public FilteredCollection(TEnumerable collection)
            : this(collection, n=>true)
        {
        }

        #endregion

        #region Methods

        public void Refresh()
        {
            OnReset();
        }

        public Func<TItem, bool> Selector
        {
            get { return _selector; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _selector, value, OnSelectorChanged); }
        }

        protected virtual void OnSelectorChanged(Func<TItem, bool> oldValue, Func<TItem, bool> newValue)
        {
            OnReset();
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }

        #endregion

        #region INotifyCollectionChanged

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }

        #endregion


        #region IReadOnlyCollection

        public TItem this[int index]
        {
            get
            {
                if (index >= Data.Count)
                {
                    throw new IndexOutOfRangeException();
                }

                var collection = GetCollectionOrDefault();
                if (collection == null)
                {
                    throw new ObjectDisposedException("Collection", "This class maintains only a weak reference of the collection, and it was alread disposed!");
                }

                // ElementAt walks the sorted set, so each lookup costs time linear in the view
                // position.
                var rawIndex = Data.ElementAt(index);
                return collection[rawIndex];
            }
        }

        public int Count
        {
            get { return Data.Count; }
        }

        #endregion

        #region Implementation of IEnumerable

        public IEnumerator<TItem> GetEnumerator()
        {
            return new FilteredCollectionEnumerator<TItem>(GetCollectionOrDefault(), Data);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Implementation of GenericCollectionObserverBase<TEnumerable, TItem>

        protected override void OnAdd(IList addedItems, int startIndex)
        {
            // Indexes at or after the insertion point move up first so the new items' indexes are
            // free: Data {1,4} with two items inserted at 3 becomes {1,6}, and if the first new
            // item matches, 3 is added.
            ShiftIndexes(startIndex, addedItems.Count);
            var i = 0;
            while (i < addedItems.Count)
            {
                var item = (TItem)addedItems[i];
                if (Selector(item))
                {
                    AddItem(item, startIndex);
                }
                 
                ++i;
                ++startIndex;
            }
        }

        protected override void OnRemove(IList removedItems, int startIndex)
        {
            var i = 0;
            while (i < removedItems.Count)
            {
                var item = (TItem)removedItems[i];
                // Only indexes currently in Data are dropped. After the loop, startIndex is just
                // past the removed range, so the following indexes shift down by the number
                // removed: removing 2 items at 1 from Data {1,4} drops 1 and turns 4 into 2.
                if (Selector(item) && Data.Contains(startIndex))
                {
                    RemoveItem(item, startIndex);
                }
                 
                ++i;
                ++startIndex;
            }

            ShiftIndexes(startIndex, -removedItems.Count);
        }

        protected override void OnMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            var i = 0;
            while (i < movedItems.Count)
            {
                var item = (TItem)movedItems[i];
                if (Selector(item) && Data.Contains(oldStartIndex))
                {
                    MoveItem(item, oldStartIndex, newStartIndex);
                }
                else
                {
                    // An item outside the view still shifts the indexes between its old and new
                    // place, as if it were removed and reinserted.
                    ShiftIndexes(oldStartIndex + 1, -1);
                    ShiftIndexes(newStartIndex, 1);
                }
                 
                ++i;
                ++oldStartIndex;
                ++newStartIndex;
            }
        }

        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            OnRemove(oldItems, startIndex);
            // Handled as a removal followed by an add at the same index, so view listeners see
            // remove and add events rather than a replace.
            OnAdd(newItems, startIndex);
        }

        /// <summary>
        /// Clears Data and rescans every source item, so if the source has been collected the view
        /// becomes empty. Listeners get a Reset followed by a Count change.
        /// </summary>
        protected override void OnReset()
        {
            Data.Clear();

            var collection = GetCollectionOrDefault();
            if (collection != null)
            {
                for (var i = 0; i < collection.Count; i++)
                {
                    var item = collection[i];
                    if (Selector(item))
                    {
                        Data.Add(i);
                    }
                }
            }

            CollectionNotifier.OnReset();
            RaiseCountChanged();
        }

        #endregion

        #region Private methods

        protected void AddItem(TItem item, int index)
        {
            Data.Add(index);
            CollectionNotifier.OnAdd(item, GetPosition(index));

            RaiseCountChanged();
        }

        protected void RemoveItem(TItem item, int index)
        {
            Data.Remove(index);
            CollectionNotifier.OnRemove(item, GetPosition(index));

            RaiseCountChanged();
        }

        protected void MoveItem(TItem item, int oldIndex, int newIndex)
        {
            // The old position is taken before the index leaves Data and the new one after it is
            // re-added, since GetPosition counts only smaller indexes.
            var oldPosition = GetPosition(oldIndex);
            Data.Remove(oldIndex);
            ShiftIndexes(oldIndex + 1, -1);
            ShiftIndexes(newIndex, 1);
            Data.Add(newIndex);

            CollectionNotifier.OnMove(item, oldPosition, GetPosition(newIndex));
        }

        // Position in this filtered list of the item at rawIndex in the collection
        protected int GetPosition(int rawIndex)
        {
            // With Data {1,4,6}, raw index 6 gives 2; an index not in Data gives the position it
            // would take if added.
            return Data.Count(n => n < rawIndex);
        }

        // Moves by offset the raw indexes from fromIndex on, after items are added to or removed from the collection
        protected void ShiftIndexes(int fromIndex, int offset)
        {
            // The matching indexes are copied out, removed and re-added shifted as one batch.
            // Shifting them one at a time could clash: in {3,4} moved by +1, adding 4 would happen
            // while 4 is still present.
            var shifted = Data.Where(n => n >= fromIndex).ToList();
            Data.ExceptWith(shifted);
            Data.UnionWith(shifted.Select(n => n + offset));
        }

        protected void RaiseCountChanged()
        {
            RaisePropertyChanged(new PropertyChangedEventArgs("Count"));
        }

        #endregion
    }
}
