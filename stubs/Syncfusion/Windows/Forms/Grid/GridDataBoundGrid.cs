// Stand-in for Syncfusion's GridDataBoundGrid: a DataGridView bound to DataSource/DataMember that
// shows the GridBoundColumns (MappingName, HeaderText). Rows and columns are numbered as the
// original counts them: row 0 is the header row and column 0 the row-header column.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public delegate void GridCellCursorEventHandler(object sender, GridCellCursorEventArgs e);

    public class GridCellClickEventArgs : EventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs mouseEventArgs)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            MouseEventArgs = mouseEventArgs;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    /// <summary>Asks which cursor to show over a cell; it is taken when Cancel is set.</summary>
    public class GridCellCursorEventArgs : CancelEventArgs
    {
        public GridCellCursorEventArgs(int rowIndex, int colIndex, Cursor cursor)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Cursor = cursor;
        }

        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public Cursor Cursor { get; set; }
    }

    public class GridBoundColumn
    {
        private readonly GridStyleInfo m_styleInfo = new GridStyleInfo();

        /// <summary>The name of the list's column shown.</summary>
        public string MappingName { get; set; }

        public string HeaderText { get; set; }

        public GridStyleInfo StyleInfo { get { return m_styleInfo; } }
    }

    public class GridBoundColumnsCollection : List<GridBoundColumn>
    {
    }

    public class GridBaseStylesMap : List<GridBaseStyle>
    {
    }

    public class GridProperties
    {
        private readonly DataGridView m_grid;

        internal GridProperties(DataGridView grid)
        {
            m_grid = grid;
        }

        public Color BackgroundColor
        {
            get { return m_grid.BackgroundColor; }
            set { m_grid.BackgroundColor = value; }
        }

        public bool RowHeaders
        {
            get { return m_grid.RowHeadersVisible; }
            set { m_grid.RowHeadersVisible = value; }
        }
    }

    /// <summary>The grid's model: its column widths and a refresh from the data source.</summary>
    public class GridModel
    {
        private readonly GridDataBoundGrid m_grid;

        internal GridModel(GridDataBoundGrid grid)
        {
            m_grid = grid;
            ColWidths = new GridColWidths(grid);
        }

        public GridColWidths ColWidths { get; private set; }

        /// <summary>Reads the data source again (from any thread).</summary>
        public void Refresh()
        {
            if (m_grid.InvokeRequired)
                m_grid.BeginInvoke(new MethodInvoker(m_grid.Rebind));
            else
                m_grid.Rebind();
        }
    }

    /// <summary>Widths by column number (0 = row headers).</summary>
    public class GridColWidths
    {
        private readonly GridDataBoundGrid m_grid;

        internal GridColWidths(GridDataBoundGrid grid)
        {
            m_grid = grid;
        }

        public int this[int colIndex]
        {
            get
            {
                m_grid.EnsureColumns();
                return colIndex == 0 ? m_grid.RowHeadersWidth : m_grid.Columns[colIndex - 1].Width;
            }
            set
            {
                m_grid.EnsureColumns();
                if (colIndex == 0)
                    m_grid.RowHeadersWidth = Math.Max(4, value);
                else
                    m_grid.Columns[colIndex - 1].Width = Math.Max(2, value);
            }
        }
    }

    public class GridDataBoundGrid : DataGridView, ISupportInitialize
    {
        private readonly GridBoundColumnsCollection m_boundColumns = new GridBoundColumnsCollection();
        private readonly GridBaseStylesMap m_baseStylesMap = new GridBaseStylesMap();
        private readonly GridModel m_model;
        private readonly GridProperties m_properties;
        private object m_dataSource;
        private bool m_initializing;

        /// <summary>Between BeginInit and EndInit (the designer's code) nothing is bound; EndInit binds the data source.</summary>
        void ISupportInitialize.BeginInit()
        {
            m_initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            m_initializing = false;
            Rebind();
        }

        public GridDataBoundGrid()
        {
            AutoGenerateColumns = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_model = new GridModel(this);
            m_properties = new GridProperties(this);
            CellMouseClick += (s, e) =>
            {
                if (CellClick != null)
                    CellClick(this, new GridCellClickEventArgs(e.RowIndex + 1, e.ColumnIndex + 1, e));
            };
            CellMouseMove += (s, e) =>
            {
                var args = new GridCellCursorEventArgs(e.RowIndex + 1, e.ColumnIndex + 1, Cursors.Default);
                if (CellCursor != null)
                    CellCursor(this, args);
                Cursor = args.Cancel ? args.Cursor : Cursors.Default;
            };
        }

        public new event GridCellClickEventHandler CellClick;

        public event GridCellCursorEventHandler CellCursor;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridBoundColumnsCollection GridBoundColumns
        {
            get { return m_boundColumns; }
        }

        public GridModel Model
        {
            get { return m_model; }
        }

        public GridProperties Properties
        {
            get { return m_properties; }
        }

        public bool EnableAddNew
        {
            get { return AllowUserToAddRows; }
            set { AllowUserToAddRows = value; }
        }

        public bool EnableEdit
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }

        public bool EnableRemove
        {
            get { return AllowUserToDeleteRows; }
            set { AllowUserToDeleteRows = value; }
        }

        public int DefaultRowHeight
        {
            get { return RowTemplate.Height; }
            set { RowTemplate.Height = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridBaseStylesMap BaseStylesMap
        {
            get { return m_baseStylesMap; }
        }

        #region Kept, not acted on

        public bool AllowDragSelectedCols { get; set; }
        public GridSelectionFlags AllowSelection { get; set; }
        public GridControllerOptions ControllerOptions { get; set; }
        public bool ForceUpdateAfterListChangedEvent { get; set; }
        public bool Office2007ScrollBars { get; set; }
        public bool OptimizeInsertRemoveCells { get; set; }
        public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }
        public bool SmartSizeBox { get; set; }
        public bool SmoothControlResize { get; set; }
        public GridSortBehavior SortBehavior { get; set; }
        public bool ThemesEnabled { get; set; }
        public GridStyleInfo TableStyle { get; set; }

        #endregion

        /// <summary>
        /// SuspendLayout only defers layout, so the grid can still paint between the two calls;
        /// Syncfusion's BeginUpdate holds off painting until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            EnsureColumns();
        }

        /// <summary>Makes one view column per bound column, again when the bound columns changed.</summary>
        internal void EnsureColumns()
        {
            bool same = Columns.Count == m_boundColumns.Count;
            for (int i = 0; same && i < Columns.Count; i++)
                same = Columns[i].DataPropertyName == m_boundColumns[i].MappingName && Columns[i].HeaderText == (m_boundColumns[i].HeaderText ?? m_boundColumns[i].MappingName);
            if (same)
                return;
            object list = base.DataSource;
            base.DataSource = null;
            Columns.Clear();
            // Of the base styles only one named Header is read, and of it only the bold font;
            // Syncfusion's grid applies each base style in full.
            var header = m_baseStylesMap.Find(s => s.Name == "Header");
            if (header != null && header.StyleInfo.Font.Bold)
                ColumnHeadersDefaultCellStyle.Font = new Font(Font, FontStyle.Bold);
            foreach (var bound in m_boundColumns)
            {
                // Every column is made NotSortable, so a header click never sorts in this stub
                // whatever SortBehavior holds, while Syncfusion's grid sorts as its SortBehavior
                // selects.
                var column = new DataGridViewTextBoxColumn
                {
                    DataPropertyName = bound.MappingName,
                    HeaderText = bound.HeaderText ?? bound.MappingName,
                    Name = bound.MappingName,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                };
                // Of a bound column's StyleInfo this stub reads only WrapText, whereas Syncfusion
                // applies the column's whole style to its cells.
                column.DefaultCellStyle.WrapMode = bound.StyleInfo.WrapText ? DataGridViewTriState.True : DataGridViewTriState.False;
                Columns.Add(column);
            }
            base.DataSource = list;
        }

        /// <summary>The bound source; a list source is shown through the list it gives at each refresh.</summary>
        public new object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                Rebind();
            }
        }

        /// <summary>Binds the data source's current list again, so a rebuilt list shows.</summary>
        internal void Rebind()
        {
            if (m_initializing)
                return;
            EnsureColumns();
            var listSource = m_dataSource as IListSource;
            base.DataSource = null;
            base.DataSource = listSource != null && !listSource.ContainsListCollection ? listSource.GetList() : m_dataSource;
        }
    }
}
