/*
 * Builds the NotifyCollectionChangedEventArgs for an add, remove, move or reset and passes each
 * one to the raise delegate given at construction. A collection class can then announce its
 * changes without building the arguments itself.
 */
using System;
using System.Collections.Specialized;

namespace Almeto.Mvvm
{
    public class CollectionNotifier
    {
        private readonly Action<NotifyCollectionChangedEventArgs> _raiseCollectionChanged;

        public CollectionNotifier(Action<NotifyCollectionChangedEventArgs> raiseCollectionChanged)
        {
            _raiseCollectionChanged = raiseCollectionChanged;
        }

        public void OnAdd(object item, int index)
        {
            _raiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void OnRemove(object item, int index)
        {
            _raiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public void OnMove(object item, int oldIndex, int newIndex)
        {
            // The constructor takes the new index before the old one, so moving an item from 2 to
            // 0 passes newIndex 0 and then oldIndex 2.
            _raiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
        }

        public void OnReset()
        {
            _raiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
