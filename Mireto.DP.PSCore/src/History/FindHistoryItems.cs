/*
 * Holds one FindHistoryItem per file, serialized under a "finds" root. When an item is added, its
 * ListChanged handler removes it again if its file name is empty or if another entry already has
 * that name, so the existing entry wins. Past 500 entries, the oldest at index 0 are dropped.
 * GetFindHistoryItem looks entries up by file name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Mireto.DP.PSCore.History
{
    [XmlRoot("finds")]
    public class FindHistoryItems : BindingList<FindHistoryItem>
    {
        public static class Constants
        {
            /// <summary>
            /// Internal, so outside code cannot read the cap.
            /// </summary>
            internal const int MAX_ITEMS_COUNT = 500;
            /// <summary>
            /// Matches the XmlRoot name above.
            /// </summary>
            public const string FINDS_ELEMENT_NAME = "finds";
        }

        public FindHistoryItems()
        {
            this.ListChanged += FindHistoryItems_ListChanged;
        }

        private void FindHistoryItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                FindHistoryItem addedItem = this[e.NewIndex];
                if (string.IsNullOrEmpty(addedItem.FileName))
                {
                    this.RemoveAt(e.NewIndex);
                    return;
                }

                // The new item's own index is skipped, so only an earlier entry with the same name
                // counts as a duplicate.
                FindHistoryItem historyItem = GetFindHistoryItem(addedItem.FileName, e.NewIndex);
                if (historyItem != null)
                {
                    this.RemoveAt(e.NewIndex);
                }

                while (this.Count > Constants.MAX_ITEMS_COUNT)
                {
                    this.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Matches file names with case-sensitive string equality and returns the first hit, or
        /// null.
        /// </summary>
        public FindHistoryItem GetFindHistoryItem(string fileName)
        {
            return GetFindHistoryItem(fileName, -1);
        }

        private FindHistoryItem GetFindHistoryItem(string fileName, int exceptIndex)
        {
            for (int i = 0; i < this.Count; i++)
            {
                FindHistoryItem item = this[i];
                // A negative exceptIndex excludes no position.
                if (exceptIndex < 0 || exceptIndex != i)
                {
                    if (item.FileName == fileName)
                    {
                        return item;
                    }
                }
            }

            return null;
        }
    }
}
