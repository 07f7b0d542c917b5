using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Mireto.DP.PSCore.Data
{
    /// <summary>
    /// Breakpoints of a solution: one row per file line.
    /// </summary>
    [DesignerCategory("code")]
    public class BreakpointsData : DataSet
    {
        public BreakpointsData()
        {
            DataSetName = "BreakpointsData";
            Breakpoints = new BreakpointsDataTable();
            Tables.Add(Breakpoints);
        }

        public BreakpointsDataTable Breakpoints { get; private set; }

        /// <summary>
        /// The Breakpoints table. Enumerating it yields its rows that are not deleted.
        /// </summary>
        public class BreakpointsDataTable : DataTable, IEnumerable
        {
            public BreakpointsDataTable()
                : base("Breakpoints")
            {
                DataColumn id = Columns.Add("ID", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = 1;
                Columns.Add("NAME", typeof(string)).DefaultValue = string.Empty;
                Columns.Add("FILE_LOCATION", typeof(string)).DefaultValue = string.Empty;
                Columns.Add("LINE_NUMBER", typeof(int)).DefaultValue = 0;
                PrimaryKey = new[] { id };
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public BreakpointsRow NewBreakpointsRow()
            {
                return (BreakpointsRow) NewRow();
            }

            public void AddBreakpointsRow(BreakpointsRow row)
            {
                Rows.Add(row);
            }

            public void RemoveBreakpointsRow(BreakpointsRow row)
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
                return new BreakpointsDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(BreakpointsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BreakpointsRow(builder);
            }
        }

        public class BreakpointsRow : DataRow
        {
            internal BreakpointsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int ID
            {
                get { return (int) this["ID"]; }
                set { this["ID"] = value; }
            }

            public string NAME
            {
                get { return (string) this["NAME"]; }
                set { this["NAME"] = value; }
            }

            /// <summary>Full path of the script file.</summary>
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
