using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Mireto.DP.PSCore.Data
{
    /// <summary>
    /// Bookmarks of a solution, kept as a tree: folders (TYPE "G") and bookmarks (TYPE "I")
    /// point at their folder through PARENT_ID (-1 at the top).
    /// </summary>
    [DesignerCategory("code")]
    public class BookmarksData : DataSet
    {
        public BookmarksData()
        {
            DataSetName = "BookmarksData";
            Bookmarks = new BookmarksDataTable();
            Tables.Add(Bookmarks);
        }

        public BookmarksDataTable Bookmarks { get; private set; }

        /// <summary>
        /// The Bookmarks table. Enumerating it yields its rows that are not deleted.
        /// </summary>
        public class BookmarksDataTable : DataTable, IEnumerable
        {
            public BookmarksDataTable()
                : base("Bookmarks")
            {
                DataColumn id = Columns.Add("ID", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = 1;
                Columns.Add("PARENT_ID", typeof(int)).DefaultValue = -1;
                Columns.Add("TYPE", typeof(string)).DefaultValue = "I";
                Columns.Add("NAME", typeof(string)).DefaultValue = string.Empty;
                Columns.Add("FILE_LOCATION", typeof(string)).DefaultValue = string.Empty;
                Columns.Add("LINE_NUMBER", typeof(int)).DefaultValue = 0;
                PrimaryKey = new[] { id };
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public BookmarksRow NewBookmarksRow()
            {
                return (BookmarksRow) NewRow();
            }

            public void AddBookmarksRow(BookmarksRow row)
            {
                Rows.Add(row);
            }

            public void RemoveBookmarksRow(BookmarksRow row)
            {
                Rows.Remove(row);
            }

            public IEnumerator GetEnumerator()
            {
                foreach (DataRow row in Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        yield return row;
                    }
                }
            }

            protected override DataTable CreateInstance()
            {
                return new BookmarksDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(BookmarksRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BookmarksRow(builder);
            }
        }

        public class BookmarksRow : DataRow
        {
            internal BookmarksRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID
            {
                get { return (int) this["ID"]; }
                set { this["ID"] = value; }
            }

            public int PARENT_ID
            {
                get { return (int) this["PARENT_ID"]; }
                set { this["PARENT_ID"] = value; }
            }

            /// <summary>"G" for a folder, "I" for a bookmark.</summary>
            public string TYPE
            {
                get { return (string) this["TYPE"]; }
                set { this["TYPE"] = value; }
            }

            public string NAME
            {
                get { return (string) this["NAME"]; }
                set { this["NAME"] = value; }
            }

            /// <summary>Full path of the bookmarked file.</summary>
            public string FILE_LOCATION
            {
                get { return (string) this["FILE_LOCATION"]; }
                set { this["FILE_LOCATION"] = value; }
            }

            public int LINE_NUMBER
            {
                get { return (int) this["LINE_NUMBER"]; }
                set { this["LINE_NUMBER"] = value; }
            }
        }
    }
}
