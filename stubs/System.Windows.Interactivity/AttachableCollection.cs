// Stand-in for the System.Windows.Interactivity library, written here from its callers in this
// repository, not the real one.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The behaviors or triggers of an element, or the actions of a trigger. While the collection
    /// is attached to an element, every item in it is attached to that element: items added later
    /// are attached at once, items removed are detached, and detaching the collection detaches
    /// them all.
    /// </summary>
    public class AttachableCollection<T> : FreezableCollection<T> where T : AttachableObject
    {
        private DependencyObject _associatedObject;

        /// <summary>
        /// The items attached now; comparing it with the collection after any change, Clear
        /// included, tells which items to detach and which to attach.
        /// </summary>
        private readonly List<T> _attached = new List<T>();

        public AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        internal void Attach(DependencyObject dependencyObject)
        {
            _associatedObject = dependencyObject;
            SyncAttached();
        }

        internal void Detach()
        {
            _associatedObject = null;
            SyncAttached();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncAttached();
        }

        private void SyncAttached()
        {
            foreach (var item in _attached.Where(n => _associatedObject == null || !Contains(n)).ToList())
            {
                item.Detach();
                _attached.Remove(item);
            }

            if (_associatedObject == null)
            {
                return;
            }

            foreach (var item in this.Where(n => !_attached.Contains(n)).ToList())
            {
                item.Attach(_associatedObject);
                _attached.Add(item);
            }
        }
    }
}
