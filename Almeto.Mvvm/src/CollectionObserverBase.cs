/*
 * Watches one INotifyCollectionChanged source through WPF's CollectionChangedEventManager and
 * turns each change notification into a call to one of five overridable hooks, chosen by the
 * change action. The source is held only through a WeakReference, and the manager is given this
 * object as a weak listener, so observing does not keep the collection alive. The constructor or
 * SetCollection attaches a source, and SetCollection(null) or Dispose detaches it.
 * ReceiveWeakEvent is the single entry point the manager calls back, and subclasses override the
 * hooks and OnCollectionChanged to react.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;

namespace Almeto.Mvvm
{
    public class CollectionObserverBase : IWeakEventListener, IDisposable
    {
        #region Constructors

        public CollectionObserverBase()
        {
        }

        public CollectionObserverBase(INotifyCollectionChanged collection)
        {
            // Only a weak handle is stored, so GetCollectionOrDefault returns null once the
            // collection has been collected.
            CollectionRef = new WeakReference<INotifyCollectionChanged>(collection);
            CollectionChangedEventManager.AddListener(collection, this);
        }

        #endregion

        #region INotifyCollectionChanged

        public WeakReference<INotifyCollectionChanged> CollectionRef { get; private set; }

        /// <summary>
        /// Returns null both when no collection was ever set and when the weakly held collection
        /// has been garbage collected.
        /// </summary>
        public INotifyCollectionChanged GetCollectionOrDefault()
        {
            INotifyCollectionChanged collection;
            if ((CollectionRef != null) && CollectionRef.TryGetTarget(out collection))
            {
                return collection;
            }

            return null;
        }

        public void SetCollection(INotifyCollectionChanged collection)
        {
            // The previous source is detached first so one observer never receives events from two
            // collections. If the old collection was already collected there is nothing to
            // unregister, and oldCollection is passed on as null.
            var oldCollection = GetCollectionOrDefault();
            if (oldCollection != null)
            {
                CollectionChangedEventManager.RemoveListener(oldCollection, this);
            }

            if (collection != null)
            {
                CollectionRef = new WeakReference<INotifyCollectionChanged>(collection);
                CollectionChangedEventManager.AddListener(collection, this);
            }
            else
            {
                CollectionRef = null;
            }

            // Runs after the swap, so an override sees CollectionRef already pointing at the new
            // collection, or null.
            OnCollectionChanged(oldCollection, collection);
        }

        #endregion

        public bool IsAlive
        {
            get { return GetCollectionOrDefault() != null; }
        }

        protected virtual void OnAdd(IList addedItems, int startIndex)
        {
        }

        protected virtual void OnMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
        }

        protected virtual void OnRemove(IList removedItems, int startIndex)
        {
        }
        protected virtual void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
        }

        protected virtual void OnReset()
        {
        }

        #region IWeakEventListener

        /// <summary>
        /// Only events from CollectionChangedEventManager are handled and acknowledged with true;
        /// any other manager type gets false. For Move the moved items are read from NewItems, and
        /// Replace reports NewStartingIndex as its position.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                var args = (NotifyCollectionChangedEventArgs)e;

                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        OnAdd(args.NewItems, args.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        OnMove(args.NewItems, args.OldStartingIndex, args.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        OnRemove(args.OldItems, args.OldStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        OnReplace(args.OldItems, args.NewItems, args.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        OnReset();
                        break;
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Unregisters from the manager but leaves CollectionRef set, so IsAlive keeps reporting
        /// whether the collection is still reachable.
        /// </summary>
        public void Dispose()
        {
            var collection = GetCollectionOrDefault();
            if (collection != null)
            {
                CollectionChangedEventManager.RemoveListener(collection, this);
            }
        }

        #endregion

        protected virtual void OnCollectionChanged(INotifyCollectionChanged oldCollection, INotifyCollectionChanged newCollection)
        {
        }
    }
}
