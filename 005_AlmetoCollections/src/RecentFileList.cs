/*
 * Keeps strings unique: inserting one already listed moves that entry to index 0 rather than
 * adding a copy.
 */
namespace Almeto.Collections
{
    public class RecentFileList : LimitedObservableCollection<string>
    {
        protected override void InsertItem(int index, string item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
                return;
            }

            MoveItem(IndexOf(item), 0);
        }
    }
}
