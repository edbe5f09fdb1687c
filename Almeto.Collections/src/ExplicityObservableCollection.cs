/*
 * A Collection<T> that raises change events only when a caller asks: adding, removing or replacing
 * items notifies nobody, so after a batch of edits the owner calls RaiseCollectionReseted to make
 * bound views reload the whole list in one step.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Almeto.Collections
{
    public class ExplicityObservableCollection<T> : System.Collections.ObjectModel.Collection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public ExplicityObservableCollection()
        {
        }

        /// <summary>
        /// Wraps the given list rather than copying it, so edits made through either one show in
        /// both.
        /// </summary>
        public ExplicityObservableCollection(IList<T> list)
            : base(list)
        {
        }

        public void RaiseCollectionReseted()
        {
            // A Reset tells listeners to re-read everything, because no record is kept of which
            // items changed.
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        protected void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
