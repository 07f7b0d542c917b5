using System.ComponentModel;
using System.Data;

namespace Mireto.DP.PSCore.Data
{
    /// <summary>
    /// Watched variables of a solution: the name entered by the user, and the value and kind
    /// read from the running script.
    /// </summary>
    [DesignerCategory("code")]
    public class WatchData : DataSet
    {
        public WatchData()
        {
            DataSetName = "WatchData";
            Watch = new WatchDataTable();
            Tables.Add(Watch);
        }

        public WatchDataTable Watch { get; private set; }

        public class WatchDataTable : DataTable
        {
            public WatchDataTable()
                : base("Watch")
            {
                Columns.Add("NAME", typeof(string));
                Columns.Add("VALUE", typeof(string));
                Columns.Add("IS_SPECIAL_VAR", typeof(bool)).DefaultValue = false;
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            protected override DataTable CreateInstance()
            {
                return new WatchDataTable();
            }
        }
    }
}
