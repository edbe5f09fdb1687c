/*
 * Collection observer whose change hooks forward to settable delegates, so callers can react to
 * collection changes without subclassing; a hook with no delegate assigned does nothing.
 */
using System.Collections;

namespace Almeto.Mvvm
{
    public class DelegateCollectionObserver : CollectionObserverBase
    {
        public DelegateCollectionObserver()
        {
        }

        public DelegateCollectionObserver(System.Collections.Specialized.INotifyCollectionChanged collection)
            : base(collection)
        {
        }

        protected override void OnAdd(System.Collections.IList addedItems, int startIndex)
        {
            if (OnAddAction != null)
            {
                OnAddAction(addedItems, startIndex);
            }
        }

        protected override void OnMove(System.Collections.IList movedItems, int oldStartIndex, int newStartIndex)
        {
            if (OnMoveAction != null)
            {
                OnMoveAction(movedItems, oldStartIndex, newStartIndex);
            }
        }

        protected override void OnRemove(System.Collections.IList removedItems, int startIndex)
        {
            if (OnRemoveAction != null)
            {
                OnRemoveAction(removedItems, startIndex);
            }
        }

        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            if (OnReplaceAction != null)
            {
                OnReplaceAction(oldItems, newItems, startIndex);
            }
        }

        protected override void OnReset()
        {
            if (OnResetAction != null)
            {
                OnResetAction();
            }
        }

        #region Properties

        /// <summary>
        /// Each delegate receives the same arguments as the matching hook: items and start index
        /// for add and remove, items with old and new start indexes for move, old items, new items
        /// and start index for replace, and nothing for reset. They can be swapped at any time, and
        /// the next notification uses the current value.
        /// </summary>
        public System.Action<IList, int> OnAddAction { get; set; }
        public System.Action<IList, int, int> OnMoveAction { get; set; }
        public System.Action<IList, int> OnRemoveAction { get; set; }
        public System.Action<IList, IList, int> OnReplaceAction { get; set; }
        public System.Action OnResetAction { get; set; }

        #endregion
    }
}
