/*
 * Keeps strings unique: inserting one already listed moves that entry to index 0 rather than
 * adding a copy. When full, a new entry pushes out the last one, the least recently used.
 */
namespace Almeto.Collections
{
    public class RecentFileList : LimitedObservableCollection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            if (!Contains(item))
            {
                // Index 0 holds the most recent entry, so a full list drops its last, the oldest.
                if (Count >= MaxItemCount)
                    RemoveAt(Count - 1);

                base.InsertItem(System.Math.Min(index, Count), item);
                return;
            }

            MoveItem(IndexOf(item), 0);
        }
    }
}
