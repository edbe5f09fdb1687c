/*
 * Keeps two IList instances in step: changes raised by one list are replayed onto the other,
 * optionally passed through a converter and optionally at the same positions. Each list is watched
 * by its own DelegateCollectionObserver whose callbacks are the OnFirst* and OnSecond* handlers,
 * and each handler first checks that Mode allows that direction. Sync copies one list wholesale
 * into the other, and resets reuse it. While the synchronizer itself writes to a list, the shared
 * _internalChange flag is set, so the change events that write provokes are ignored instead of
 * being echoed back.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;

namespace Almeto.Mvvm
{
    public sealed class CollectionSynchronizer : PropertyNotificationObject
    {
        private readonly DelegateCollectionObserver _firstObserver;
        private readonly DelegateCollectionObserver _secondObserver;

        /// <summary>
        /// True while this object is writing into one of the lists, set and cleared only through
        /// DisposableHelper. In BothWays mode, adding to First makes this code add to Second,
        /// Second raises its own Add, and without the flag OnSecondAdd would add the item to First
        /// again.
        /// </summary>
        private bool _internalChange;

        private IList _first;
        private IList _second;
        private SyncMode _mode = SyncMode.FirstToSecond;
        private bool _keepOrdering = true;

        public CollectionSynchronizer()
        {
            _firstObserver = new DelegateCollectionObserver
            {
                OnAddAction = OnFirstAdd,
                OnMoveAction = OnFirstMove,
                OnRemoveAction = OnFirstRemove,
                OnReplaceAction = OnFirstReplace,
                OnResetAction = OnFirstReset
            };
            _secondObserver = new DelegateCollectionObserver
            {
                OnAddAction = OnSecondAdd,
                OnMoveAction = OnSecondMove,
                OnRemoveAction = OnSecondRemove,
                OnReplaceAction = OnSecondReplace,
                OnResetAction = OnSecondReset
            };
        }

        /// <summary>
        /// Properties are assigned through their setters so the observers get attached, and Sync
        /// runs last so the lists start out equal in the direction Mode selects.
        /// </summary>
        public CollectionSynchronizer(IList first, IList second, SyncMode mode = SyncMode.FirstToSecond, bool keepOrdering = true)
            : this()
        {
            First = first;
            Second = second;
            Mode = mode;
            KeepOrdering = keepOrdering;
            Sync();
        }

        public IList First
        {
            get { return _first; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _first, value, OnFirstChanged); }
        }

        private void OnFirstChanged(IList oldValue, IList newValue)
        {
            // A list that does not implement INotifyCollectionChanged casts to null, which
            // detaches the observer, so changes made to that list are never forwarded.
            _firstObserver.SetCollection(newValue as INotifyCollectionChanged);
        }

        public IList Second
        {
            get { return _second; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _second, value, OnSecondChanged); }
        }

        private void OnSecondChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            _secondObserver.SetCollection(newValue as INotifyCollectionChanged);
        }

        public SyncMode Mode
        {
            get { return _mode; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _mode, value); }
        }

        public bool KeepOrdering
        {
            get { return _keepOrdering; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _keepOrdering, value); }
        }

        /// <summary>
        /// Optional mappings applied to each item copied in that direction; when null, the item
        /// itself is copied. Removal also converts the removed item and removes by equality, so a
        /// converter that creates a new object on each call only finds its match if that type's
        /// Equals recognises it.
        /// </summary>
        public Func<object, object> FirstToSecondConverter { get; set; }
        public Func<object, object> SecondToFirstConverter { get; set; }

        /// <summary>
        /// Does nothing until both lists are set. With Mode BothWays only the FirstToSecond copy
        /// runs, because that branch returns before the SecondToFirst check; with Off neither runs.
        /// </summary>
        public void Sync()
        {
            if (Second == null || First == null)
            {
                return;
            }

            using (new DisposableHelper(this))
            {
                if (Mode.HasFlag(SyncMode.FirstToSecond))
                {
                    Sync(First, Second, FirstToSecondConverter);
                    return;
                }

                if (Mode.HasFlag(SyncMode.SecondToFirst))
                {
                    Sync(Second, First, SecondToFirstConverter);
                }
            }
        }

        #region FirstEventsHandler

        private void OnFirstAdd(IList addedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
            {
                HandleIfNotInternal(() => HandleAdd(addedItems, Second, startIndex, KeepOrdering, FirstToSecondConverter));
            }
        }

        private void OnFirstMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
            {
                HandleIfNotInternal(() => HandleMove(movedItems, Second, oldStartIndex, newStartIndex, KeepOrdering));
            }
        }

        private void OnFirstRemove(IList removedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
            {
                HandleIfNotInternal(() => HandleRemove(removedItems, Second, FirstToSecondConverter));
            }
        }

        private void OnFirstReplace(IList oldItems, IList newItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
            {
                HandleIfNotInternal(() => HandleReplace(oldItems, newItems, Second, startIndex, KeepOrdering, FirstToSecondConverter));
            }
        }

        private void OnFirstReset()
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
            {
                HandleIfNotInternal(Sync);
            }
        }

        #endregion

        #region SecondEventsHandler

        private void OnSecondAdd(IList addedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
            {
                HandleIfNotInternal(() => HandleAdd(addedItems, First, startIndex, KeepOrdering, SecondToFirstConverter));
            }
        }

        private void OnSecondMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
            {
                HandleIfNotInternal(() => HandleMove(movedItems, First, oldStartIndex, newStartIndex, KeepOrdering));
            }
        }

        private void OnSecondRemove(IList removedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
            {
                HandleIfNotInternal(() => HandleRemove(removedItems, First, SecondToFirstConverter));
            }
        }

        private void OnSecondReplace(IList oldItems, IList newItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
            {
                HandleIfNotInternal(() => HandleReplace(oldItems, newItems, First, startIndex, KeepOrdering, SecondToFirstConverter));
            }
        }

        private void OnSecondReset()
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
            {
                HandleIfNotInternal(Sync);
            }
        }



        #endregion

        #region Private methods

        /// <summary>
        /// Skips the action when the event was caused by this synchronizer's own write; otherwise
        /// it runs the action with _internalChange set.
        /// </summary>
        private void HandleIfNotInternal(Action action)
        {
            if (_internalChange)
            {
                return;
            }

            using (GetDisposableHelper())
            {
                action();
            }
        }

        /// <summary>
        /// Positional insertion is used only when ordering is kept and the event reports a real
        /// index; an index of -1 falls back to appending at the end.
        /// </summary>
        private static void HandleAdd(IList addItems, IList destination, int index, bool keepOrdering, Func<object, object> converter)
        {
            if (keepOrdering && (index > -1))
            {
                HandleAddWithOrder(addItems, destination, index, converter);
            }
            else
            {
                HandleAddWithoutOrder(addItems, destination, converter);
            }
        }

        private static void HandleAddWithoutOrder(IList addItems, IList destination, Func<object, object> converter)
        {
            foreach (var item in addItems)
            {
                var addItem = converter != null ? converter(item) : item;
                destination.Add(addItem);
            }
        }

        /// <summary>
        /// Inserts consecutively from index: adding a and b at startIndex 2 inserts a at 2, then b
        /// at 3, which mirrors the source only if both lists already line up position by position.
        /// </summary>
        private static void HandleAddWithOrder(IList addItems, IList destination, int index, Func<object, object> converter)
        {
            foreach (var item in addItems)
            {
                var addItem = converter != null ? converter(item) : item;
                destination.Insert(index++, addItem);
            }
        }

        /// <summary>
        /// Moves destination elements by position, not by value, so no converter is needed: for one
        /// item moved from 0 to 3, destination[0] is taken out and inserted at 3. With KeepOrdering
        /// off the move is ignored, since item order in the destination is not tracked.
        /// </summary>
        private static void HandleMove(IList movedItems, IList destination, int oldIndex, int newIndex, bool keepOrdering)
        {
            if (!keepOrdering)
            {
                return;
            }

            for (var i = 0; i < movedItems.Count; i++)
            {
                var item = destination[oldIndex];
                destination.RemoveAt(oldIndex++);
                destination.Insert(newIndex++, item);
            }
        }

        /// <summary>
        /// Removes by value after conversion, so the first equal element in the destination is
        /// removed, whatever its position.
        /// </summary>
        private static void HandleRemove(IList removedItems, IList destination, Func<object, object> converter)
        {
            foreach (var item in removedItems)
            {
                destination.Remove(converter != null ? converter(item) : item);
            }
        }

        private static void HandleReplace(IList oldItems, IList newItems, IList destination, int index, bool keepOrdering, Func<object, object> converter)
        {
            if (keepOrdering)
            {
                HandleReplaceWithOrder(oldItems, newItems, destination, index, converter);
            }
            else
            {
                HandleReplaceWithoutOrder(oldItems, newItems, destination, converter);
            }
        }

        /// <summary>
        /// Pairs old and new items by position and processes only as many pairs as the shorter list
        /// has: for 2 old and 3 new items, the third new item is not added. Each new item is
        /// appended at the end.
        /// </summary>
        private static void HandleReplaceWithoutOrder(IList oldItems, IList newItems, IList destination, Func<object, object> converter)
        {
            var minCount = Math.Min(oldItems.Count, newItems.Count);

            for (var i = 0; i < minCount; i++)
            {
                var oldItem = oldItems[i];
                var newItem = newItems[i];
                destination.Remove(converter != null ? converter(oldItem) : oldItem);

                var addItem = converter != null ? converter(newItem) : newItem;
                destination.Add(addItem);
            }
        }

        /// <summary>
        /// Same pairing as the unordered version, but each new item is inserted starting at index,
        /// so replacing one item at 4 removes the old value and inserts the new one at 4.
        /// </summary>
        private static void HandleReplaceWithOrder(IList oldItems, IList newItems, IList destination, int index, Func<object, object> converter)
        {
            var minCount = Math.Min(oldItems.Count, newItems.Count);

            for (var i = 0; i < minCount; i++)
            {
                var oldItem = oldItems[i];
                var newItem = newItems[i];
                destination.Remove(converter != null ? converter(oldItem) : oldItem);

                var addItem = converter != null ? converter(newItem) : newItem;
                destination.Insert(index++, addItem);
            }
        }

        /// <summary>
        /// Full copy: the destination is emptied and refilled from the source in order, through the
        /// converter if one is given.
        /// </summary>
        private static void Sync(IList source, IList destination, Func<object, object> converter)
        {
            destination.Clear();

            foreach (var item in source)
            {
                var addItem = converter != null ? converter(item) : item;
                destination.Add(addItem);
            }
        }

        #endregion

        #region Inner classes

        private DisposableHelper GetDisposableHelper()
        {
            return new DisposableHelper(this);
        }

        /// <summary>
        /// Off disables both directions and BothWays combines the two single directions, which the
        /// handlers test with HasFlag.
        /// </summary>
        [Flags]
        public enum SyncMode
        {
            /// <summary>
            /// No sync
            /// </summary>
            Off = 0,
            FirstToSecond = 1,
            SecondToFirst = 2,
            BothWays = FirstToSecond | SecondToFirst,
        }

        #endregion

        #region DisposableHelper

        /// <summary>
        /// Sets _internalChange on creation and clears it on Dispose. It is a plain flag, not a
        /// counter: during a reset, HandleIfNotInternal's helper wraps Sync's own helper, and the
        /// inner Dispose clears the flag before the outer one does.
        /// </summary>
        private class DisposableHelper : IDisposable
        {
            private CollectionSynchronizer _synchronizer;

            public DisposableHelper(CollectionSynchronizer synchronizer)
            {
                _synchronizer = synchronizer;
                _synchronizer._internalChange = true;
            }

            public void Dispose()
            {
                _synchronizer._internalChange = false;
                _synchronizer = null;
            }

            #endregion
        }
    }

}
