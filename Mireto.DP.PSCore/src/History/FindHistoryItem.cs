/*
 * A BindingList holds the strings, and its ListChanged handler enforces the rules on each
 * addition. An empty string is taken out again. Every copy of the string, the new one included, is
 * removed, and the last entry is dropped when the list is full. The string is then appended once
 * with events off, so after any addition it sits at the end of the list.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Mireto.DP.PSCore.History
{
    /// <summary>
    /// Search strings kept for one file, in the order of the find dialog's history (the latest
    /// first); entries are unique and non-empty, and the list is capped at MAX_ITEMS_COUNT.
    /// </summary>
    public class FindHistoryItem
    {
        public const int MAX_ITEMS_COUNT = 10;
      
        [XmlAttribute("fileName")]
        public string FileName { get; set; }
        /// <summary>
        /// The rules are attached only to the list created in the constructor; a list assigned
        /// through this setter gets no handler.
        /// </summary>
        public BindingList<string> FindItems { get; set; }

        /// <summary>
        /// Parameterless constructor for XmlSerializer.
        /// </summary>
        public FindHistoryItem() : this((string)null)
        {
        }

        public FindHistoryItem(string fileName)
        {
            FileName = fileName;
            FindItems = new BindingList<string>();
            FindItems.ListChanged += FindItems_ListChanged;
        }

        private void FindItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                string addedItem = FindItems[e.NewIndex];
                if (string.IsNullOrEmpty(addedItem))
                {
                    FindItems.RemoveAt(e.NewIndex);
                    return;
                }

                // IndexOf also finds the item just added, so this loop removes it together with
                // older copies; the append below restores it.
                int nextIndex = FindItems.IndexOf(addedItem);

                while (nextIndex > -1)
                {
                    FindItems.RemoveAt(nextIndex);
                    nextIndex = FindItems.IndexOf(addedItem);
                }

                // With 10 entries and a new string: 11, then 10 after the copy is removed, then 9
                // here, then 10 after the append.
                if (FindItems.Count >= MAX_ITEMS_COUNT)
                {
                    FindItems.RemoveAt(FindItems.Count - 1);
                }

                bool currentRaiseListChanged = FindItems.RaiseListChangedEvents;
                // Events are off during the append so this handler does not run again on its own
                // Add; the earlier setting is then restored.
                FindItems.RaiseListChangedEvents = false;
                FindItems.Add(addedItem);
                FindItems.RaiseListChangedEvents = currentRaiseListChanged;
            }
        }        
    }
}
