/*
 * Carries a bookmark change to event handlers: the whole bookmark collection, the bookmark
 * concerned, and a DataRowState describing the kind of change. All three are fixed at construction
 * and exposed read-only.
 */
using System;
using System.Data;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Mireto.DP.Ide.EventArguments
{
    public class BookmarksChangedEventArgs : EventArgs
    {
        private BookmarksCollection m_bookmarks;

        private IBookmark m_currentBookmark;

        private DataRowState m_state;

        /// <summary>
        /// Stores the references as given, with no null checks.
        /// </summary>
        public BookmarksChangedEventArgs(BookmarksCollection bookmarks, IBookmark currentBookmark, DataRowState state)
        {
            m_bookmarks = bookmarks;
            m_currentBookmark = currentBookmark;
            m_state = state;
        }

        public BookmarksCollection Bookmarks { get { return m_bookmarks; } }

        public IBookmark CurrentBookmark { get { return m_currentBookmark; } }

        public DataRowState State { get { return m_state; } }
    }
}
