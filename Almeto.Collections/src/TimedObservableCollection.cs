/*
 * Holds items that mark themselves Timed once a delay passes after they are added or replaced,
 * unless they were created as sticky. The collection never removes expired items by itself; a
 * caller runs ClearTimeds to drop them, and Close marks a single item as expired at once. Last
 * always tracks the final element, so a view can show the newest message.
 */
using Almeto.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Specialized;

namespace Almeto.Collections
{
    public class TimedObservableCollection<T> : ObservableCollection<TimedItem<T>>
    {
        public TimedObservableCollection()
        {
            TimeSpan = TimeSpan.FromSeconds(5);
        }

        public TimedObservableCollection(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; set; }

        public void ClearTimeds()
        {
            // Count is re-read on each pass, and i steps back after a removal because the next
            // item shifts into slot i.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Timed)
                {
                    RemoveAt(i);
                    i--;
                }
            }
        }

        public void Add(T content)
        {
            base.Add(new TimedItem<T>(content));
        }

        protected override void InsertItem(int index, TimedItem<T> item)
        {
            base.InsertItem(index, item);
            // Reset here so that an item which had already expired starts fresh when it is added.
            item.Timed = false;

            if (!item.Sticky)
                Task.Delay(TimeSpan).ContinueWith(n => item.Timed = true);
        }

        protected override void SetItem(int index, TimedItem<T> item)
        {
            base.SetItem(index, item);
            TaskItem(item);
        }

        void TaskItem(TimedItem<T> item)
        {
            //without it, all show-times of all items will be reset
            //[3sec ... SetItem ... 3sec] delay will be 6seconds
            item.Timed = false;

            if (!item.Sticky)
                Task.Delay(TimeSpan).ContinueWith(n => item.Timed = true);
        }

        public TimedItem<T> Last
        {
            get
            {
                return _last;
            }
            set
            {
                if (_last == value)
                    return;

                _last = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Last"));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Recomputed after every change, including removals and moves, so it is null when the
            // list is empty.
            Last = Count == 0 ? null : this[Count - 1];
        }

        #region
        TimedItem<T> _last;
        #endregion
    }

    public class TimedItem<T> : PropertyNotificationObject
    {
        public TimedItem(T content)
        {
            Content = content;
            Sticky = false;
        }

        public TimedItem(T content, bool sticky)
        {
            Content = content;
            Sticky = sticky;
        }

        public bool Sticky { get; private set; }

        public bool Timed
        {
            get
            {
                return _timed;
            }
            set
            {
                PropertyNotifier.SetAndRaiseIfNecessary(ref _timed, value);
            }
        }

        public T Content { get; private set; }

        public void Close()
        {
            Timed = true;
        }
        bool _timed;
    }
}
