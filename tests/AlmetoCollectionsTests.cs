/*
 * Checks the observable collections. It covers a capped list that drops its oldest items, a
 * recent-file list that moves repeats to the front and evicts from its tail, a timed collection
 * that flags items once their span passes unless they are sticky, and a collection whose
 * CollectionChanged fires only when explicitly raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using Almeto.Collections;
using Xunit;

namespace Tests
{
    public class AlmetoCollectionsTests
    {
        [Fact]
        public void LimitedObservableCollection_keeps_the_latest_items_under_its_cap()
        {
            // With a cap of 3, the fourth add drops "A", the oldest. Lowering the cap to 2 then
            // trims from the end, so "D" goes and "B", "C" remain.
            var list = new LimitedObservableCollection<string>(3) { "A", "B", "C", "D" };
            Assert.Equal(new[] { "B", "C", "D" }, list);

            list.MaxItemCount = 2;
            Assert.Equal(new[] { "B", "C" }, list);
        }

        [Fact]
        public void RecentFileList_moves_a_repeat_to_the_front()
        {
            var list = new RecentFileList();
            // Inserting an existing "a.map" at the front removes its older copy, leaving two
            // entries.
            list.Insert(0, "a.map");
            list.Insert(0, "b.map");
            list.Insert(0, "a.map");

            Assert.Equal(new[] { "a.map", "b.map" }, list);

            list.MaxItemCount = 3;
            list.Insert(0, "c.map");
            list.Insert(0, "a.map");
            // On the full list a, c, b, Add("d.map") yields a, c, d: the old last entry b goes and
            // d is kept.
            list.Add("d.map");
            Assert.Equal(new[] { "a.map", "c.map", "d.map" }, list);
            // Inserting at the front when full pushes the last entry, d, out.
            list.Insert(0, "e.map");
            Assert.Equal(new[] { "e.map", "a.map", "c.map" }, list);
        }

        [Fact]
        public void TimedObservableCollection_marks_items_timed_after_its_span_except_sticky_ones()
        {
            // Items age out after 50 ms. "a" is added as a raw value and wrapped, since list[0]
            // exposes Timed.
            var list = new TimedObservableCollection<string>(TimeSpan.FromMilliseconds(50));
            var timed = new TimedItem<string>("b", sticky: false);
            var sticky = new TimedItem<string>("c", sticky: true);
            list.Add("a");
            list.Add(sticky);
            // Assigning the same sticky item to its own index exercises the replace path.
            list[1] = sticky;
            list.Add(timed);
            // Last is the most recently added item.
            Assert.Same(timed, list.Last);
            Assert.False(timed.Timed);

            var clock = Stopwatch.StartNew();
            // Waits up to 5 seconds for both non-sticky items to be flagged, then 100 ms more so
            // that a late flag on the sticky item would show.
            while (!(list[0].Timed && timed.Timed) && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
            Thread.Sleep(100);

            Assert.True(list[0].Timed);
            Assert.True(timed.Timed);
            Assert.False(sticky.Timed);

            // ClearTimeds removes every flagged item, and Last moves to the survivor.
            list.ClearTimeds();
            Assert.Equal(new[] { sticky }, list);
            Assert.Same(sticky, list.Last);
        }

        [Fact]
        public void ExplicityObservableCollection_raises_only_when_asked()
        {
            var events = new List<NotifyCollectionChangedAction>();
            var list = new ExplicityObservableCollection<int>();
            list.CollectionChanged += (s, e) => events.Add(e.Action);

            // Add and Remove raise nothing on their own.
            list.Add(1);
            list.Remove(1);
            Assert.Empty(events);

            list.RaiseCollectionReseted();
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events));
        }
    }
}
