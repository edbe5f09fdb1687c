/*
 * Gives CollectionObserverBase a typed view of its collection. GetCollectionOrDefault hides the
 * base method, casts its result to TEnumerable, and returns default when the base returns null.
 */
using System.Collections.Specialized;

namespace Almeto.Mvvm
{
    public class GenericCollectionObserverBase<TEnumerable, TItem> : CollectionObserverBase
        where TEnumerable : INotifyCollectionChanged
    {
        public GenericCollectionObserverBase(TEnumerable collection)
            : base(collection)
        {
        }

        public new TEnumerable GetCollectionOrDefault()
        {
            var collection = base.GetCollectionOrDefault();
            return collection == null ? default(TEnumerable) : (TEnumerable)collection;
        }
    }
}
