/*
 * Shows the rows of one DataSet table as a tree of folders and bookmarks in a multi-column tree
 * view, with toolbar buttons to add folders and delete items. Setting DataSource or DataMember
 * calls LoadTree, which gets the table through CurrentDataTable and builds nodes recursively,
 * starting from rows whose parent column is -1. Renames, drag-and-drop moves and deletions update
 * the tree nodes and the matching DataRows directly; only folder creation rebuilds the whole tree.
 * Rows are found by filtering the table on IDColumn, and node cells are found through column Tags.
 * IDColumn and ParentIDColumn must be set, or CurrentDataTable returns null and the control
 * disables itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using Microsoft.Win32;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using Mireto.DP.PSCore.Common.BaseControls;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Data;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.Media;
namespace Mireto.DP.Controls.Controls
{
    public partial class BookmarkWindowView : BaseUserControl
    {
        #region Private Members
        /// <summary>
        /// Holds whatever was assigned to DataSource; CurrentDataTable throws an ArgumentException
        /// when it is not a DataSet.
        /// </summary>
        object m_dataSource;
        /// <summary>
        /// Name used with the DataSet's Tables indexer to pick the table shown.
        /// </summary>
        string m_dataMember;
        #endregion

        #region Events
        /// <summary>
        /// Raised once for each row just before it is deleted, children before their parent; the
        /// sender is the current DataTable, not this control.
        /// </summary>
        public event EventHandler<CustomEventArgs<DataRow>> NodeRemoving;
        #endregion

        #region Constructors
        public BookmarkWindowView()
        {
            InitializeComponent();
            // These tags tie each tree column to a data column by name, and LoadNodes and
            // GetColumnIndexByValue look columns up by them, so the tags must be in place before
            // nodes are built (a data source may come before the view is first shown).
            TreeView.Columns[0].Tag = "ID";
            TreeView.Columns[1].Tag = "PARENT_ID";
            TreeView.Columns[2].Tag = "NAME";
            TreeView.Columns[3].Tag = "FILE_LOCATION";
            TreeView.Columns[4].Tag = "LINE_NUMBER";
            TreeView.Columns[5].Tag = "TYPE";
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// If no usable data source exists yet, LoadTree clears the tree and disables the control.
        /// </summary>
        private void BookmarkWindowView_Load(object sender, EventArgs e)
        {
            LoadTree();
        }       
        
        private void mctvTreeView_AfterSelect(object sender, EventArgs e)
        {
            // Delete is enabled only while a node is selected.
            biDeleteItem.Enabled = !(this.mctvTreeView.SelectedNode == null);
        }

        /// <summary>
        /// Does nothing unless the current table is a BookmarksDataTable. PARENT_ID -1 places the
        /// folder at root level, where LoadNodes starts, and TYPE "G" marks it as a folder.
        /// </summary>
        private void biCreateFolder_Click(object sender, EventArgs e)
        {
            BookmarksData.BookmarksDataTable dt = CurrentDataTable as BookmarksData.BookmarksDataTable;
            if (dt != null)
            {
                BookmarksData.BookmarksRow newRow = dt.NewBookmarksRow();
                newRow.PARENT_ID = -1;
                newRow.TYPE = "G";
                newRow.FILE_LOCATION = string.Empty;
                dt.AddBookmarksRow(newRow);
                // The name comes from the row's ID, so a row with ID 7 is named "Folder 7"; the
                // whole tree is then rebuilt.
                newRow.NAME = string.Format("Folder {0}", newRow.ID);
                LoadTree();
            }
        }

        private void biDeleteItem_Click(object sender, EventArgs e)
        {
            DeleteSelectedNodes();
        }

        #region Tree View events
        private void mctvTreeView_NodeEditorValidated(object sender, TreeNodeAdvEditEventArgs e)
        {
            // The filter has the form "ID=5", built from the node's ID cell. The edit changed the
            // node's text; it is copied to the NAME cell and to the matching rows.
            DataRow[] Rows = CurrentDataTable.Select(string.Format("{0}={1}", IDColumn, e.Node[GetColumnIndexByValue(IDColumn)].Text));
            if (Rows != null)
            {
                foreach (DataRow row in Rows)
                {
                    // The chained assignment first copies the edited text into the node's NAME
                    // cell, then writes that same text into the row's NAME field.
                    row["NAME"] = e.Node[GetColumnIndexByValue("NAME")].Text = e.Node.Text;
                }
            }
        }       
        
        /// <summary>
        /// The Delete key runs the same path as the Delete toolbar button.
        /// </summary>
        private void mctvTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    {
                        DeleteSelectedNodes();
                        break;
                    }
            }
        }

        #region Drag n Drop events
        private void mctvTreeView_DragDrop(object sender, DragEventArgs e)
        {
            MultiColumnTreeView tree = sender as MultiColumnTreeView;
            if (tree == null)
                return;
            // The dragged node is the payload that mctvTreeView_ItemDrag passed to DoDragDrop.
            TreeNodeAdv nodeToMove = (TreeNodeAdv)e.Data.GetData(typeof(TreeNodeAdv));

            // Drop coordinates arrive in screen space and are converted before hit-testing; when
            // no node is under the point, nothing moves but the dragged node is still selected.
            Point p = tree.PointToClient(new Point(e.X, e.Y));
            TreeNodeAdv destNode = tree.GetNodeAtPoint(p);

            if (destNode != null)
            {
                DataRow[] Rows = CurrentDataTable.Select(string.Format("{0}={1}", IDColumn, nodeToMove[GetColumnIndexByValue(IDColumn)].Text));
                // A drop on an entry that is not a folder ("G") puts the node after it, under the
                // same parent, and a drop on a folder puts it inside, under the folder.
                bool intoFolder = destNode[GetColumnIndexByValue("TYPE")].Text.Equals("G");
                // The row and the node cell get the same new parent. For example, dropping node 9
                // on folder 4 sets its parent to 4, and dropping it on a bookmark whose parent is
                // 4 also gives 4. Rows[0] expects the dragged ID to match a row.
                Rows[0][ParentIDColumn] = nodeToMove[GetColumnIndexByValue(ParentIDColumn)].Text =
                    destNode[GetColumnIndexByValue(intoFolder ? IDColumn : ParentIDColumn)].Text;
                if (!intoFolder)
                {
                    nodeToMove.Move(destNode, NodePositions.After);
                }
                else
                {
                    nodeToMove.Move(destNode, NodePositions.Inside);
                }
            }
            tree.SelectedNode = nodeToMove;
        }

        /// <summary>
        /// Only the first dragged node is carried, even when several are dragged.
        /// </summary>
        private void mctvTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNodeAdv[] nodes = e.Item as TreeNodeAdv[];
            if (nodes != null && nodes.Length > 0)
            {
                TreeNodeAdv nodeToMove = nodes[0];
                mctvTreeView.DoDragDrop(nodeToMove, DragDropEffects.Move);
            }
        }

        private void mctvTreeView_DragOver(object sender, DragEventArgs e)
        {
            bool dropEnabled = false;
            MultiColumnTreeView tree = sender as MultiColumnTreeView;
            // A move is offered only when the data holds a TreeNodeAdv; any other payload shows
            // the no-drop effect.
            if (tree != null && e.Data.GetDataPresent(typeof(TreeNodeAdv)))
                dropEnabled = true;
            e.Effect = dropEnabled ? DragDropEffects.Move : DragDropEffects.None;
        }
        #endregion Drag n Drop events
        #endregion Tree View events
        #endregion

        #region Public Properties
        [RefreshProperties(RefreshProperties.Repaint)]
        [AttributeProvider(typeof(IListSource))]
        [DefaultValue(null)]
        [Category("Data")]
        public object DataSource
        {
            get { return m_dataSource; }
            // Every assignment rebuilds the tree, even when the same object is assigned again.
            set
            {
                m_dataSource = value;
                LoadTree();
            }
        }

        [DefaultValue(null)]
        [Category("Data")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return m_dataMember; }
            set 
            {
                // The tree is rebuilt only when the name actually changes.
                if (!value.Equals(m_dataMember))
                {
                    m_dataMember = value;
                    this.LoadTree();
                }
            }
        }

        /// <summary>
        /// Names the key column; it is used in every Select filter and must equal a column Tag so
        /// node cells can be found.
        /// </summary>
        [Category("Data"), Browsable(true)]
        public string IDColumn { get; set; }

        [Category("Data"), Browsable(true)]
        public string ParentIDColumn { get; set; }

        [Category("Controls"), Browsable(true)]
        public MultiColumnTreeView TreeView
        {
            get { return mctvTreeView; }
        }

        /// <summary>
        /// Returns null in design mode or while DataSource, IDColumn or ParentIDColumn is missing,
        /// and LoadTree treats null as nothing to show.
        /// </summary>
        DataTable CurrentDataTable
        {
            get
            {
                if (this.DesignMode ||
                    DataSource == null ||
                    string.IsNullOrEmpty(ParentIDColumn) ||
                    string.IsNullOrEmpty(IDColumn))
                    return null;
                else
                {
                    if (!(m_dataSource is DataSet))
                        throw new ArgumentException("m_dataSource must be a DataSet!");
                    // The Tables indexer returns null for a name that is not in the set.
                    return ((DataSet)m_dataSource).Tables[DataMember];
                }
            }
        }

        /// <summary>
        /// Reads the selected node's cell in the column tagged with ParentIDColumn. An empty cell
        /// or no selection both give -1, the same value a root-level item has.
        /// </summary>
        public int CurrentParentId
        {
            get
            {
                int parentId = -1;
                if (this.mctvTreeView.SelectedNode != null)
                {
                    for (int i = 0; i < mctvTreeView.Columns.Count; i++)
                    {
                        if (this.mctvTreeView.Columns[i].Tag.Equals(this.ParentIDColumn))
                        {
                            if (string.IsNullOrEmpty(mctvTreeView.SelectedNode[i].Text))
                            {
                                parentId = -1;
                            }
                            else
                            {
                                parentId = Convert.ToInt32(mctvTreeView.SelectedNode[i].Text);
                            }
                            
                        }
                    }
                }
                return parentId;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Clears and rebuilds every node from the table, with BeginEdit and EndEdit around the
        /// additions. Setting Enabled here also triggers OnEnabledChanged, which updates the
        /// buttons.
        /// </summary>
        private void LoadTree()
        {
            if (this.CurrentDataTable != null)
            {
                this.Enabled = true;
                this.mctvTreeView.Nodes.Clear();               
                this.mctvTreeView.BeginEdit();
                this.LoadNodes(mctvTreeView.Nodes, this.CurrentDataTable, null);
                this.mctvTreeView.EndEdit();                
            }
            else
            {
                this.mctvTreeView.Nodes.Clear();
                this.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps the tree and both toolbar buttons in step with the control's Enabled state.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.biCreateFolder.Enabled = this.mctvTreeView.Enabled = this.Enabled;
            this.biDeleteItem.Enabled = this.Enabled && this.mctvTreeView.SelectedNode != null;
        }

        /// <summary>
        /// Selects rows whose parent column equals parentId, adds one node per row, then recurses
        /// with that row's ID. For example, -1 finds the root rows, and a root row with ID 3 then
        /// finds rows whose parent is 3. The filter value is not quoted, so IDs are expected to be
        /// numeric.
        /// </summary>
        private void LoadNodes(TreeNodeAdvCollection nodes, DataTable table, object parentId)
        {
            if (parentId == null)
                parentId = -1;

            DataRow[] rows = table.Select(string.Format("{0}={1}", ParentIDColumn, parentId));
            if (rows.Length < 1)
                return;

            foreach (DataRow row in rows)
            {
                TreeNodeAdvSubItem[] SubItems = new TreeNodeAdvSubItem[mctvTreeView.Columns.Count];
                for (int k = 0; k < mctvTreeView.Columns.Count; k++)
                {
                    TreeColumnAdv col = mctvTreeView.Columns[k];
                    // Builds one cell per column from the data column named by that column's Tag,
                    // and DBNull becomes an empty string.
                    SubItems[k] = new TreeNodeAdvSubItem(row.IsNull(col.Tag.ToString()) ? string.Empty : row[col.Tag.ToString()].ToString());
                }

                // The node's text comes from the third cell, which the constructor tags NAME.
                TreeNodeAdv tr = new TreeNodeAdv(SubItems[2].Text, SubItems);
                nodes.Add(tr);
                LoadNodes(tr.Nodes, table, row[IDColumn]);
            }
        }
        #endregion

        #region Public Methods
        public void RefreshData()
        {
            LoadTree();
        }

        /// <summary>
        /// Returns the index of the first column whose Tag equals val, or -1 when none does.
        /// </summary>
        public int GetColumnIndexByValue(string val)
        {
            for (int i = 0; i < mctvTreeView.Columns.Count; i++)
            {
                if (this.mctvTreeView.Columns[i].Tag.Equals(val))
                {
                    return i;
                }
            }
            return -1;
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Only the first row matching the ID is removed.
        /// </summary>
        void RemoveRecord(int recordId)
        {
            DataRow[] Rows = CurrentDataTable.Select(string.Format("{0}={1}", IDColumn, recordId));
            foreach (DataRow Row in Rows)
            {
                RemoveRecord(Row);
                break;
            }
        }

        /// <summary>
        /// Deletes depth-first: all descendants are handled before the row itself, so NodeRemoving
        /// fires for children first.
        /// </summary>
        void RemoveRecord(DataRow row)
        {
            DataRow[] childRows = CurrentDataTable.Select(string.Format("{0}={1}", ParentIDColumn, row[IDColumn]));
            foreach (DataRow childRow in childRows)
            {
                RemoveRecord(childRow);
            }
            if (NodeRemoving != null)
                NodeRemoving(CurrentDataTable, new CustomEventArgs<DataRow>(row));
            row.Delete();
        }

        /// <summary>
        /// Returns early when nothing is selected, even if nodes are checked. When any node is
        /// checked, every checked node is removed and the selected node is left alone; otherwise
        /// the selected node is removed. Each removal also deletes the node's row and its
        /// descendant rows.
        /// </summary>
        private void DeleteSelectedNodes()
        {
            if (mctvTreeView.SelectedNode == null)
                return;
            bool IsCheckedNodeRemoved = false;
            // Each pass takes index 0, so the loop depends on a removed node leaving CheckedNodes.
            while (mctvTreeView.CheckedNodes.Count > 0)
            {
                TreeNodeAdv checkedNode = mctvTreeView.CheckedNodes[0];
                RemoveRecord(Convert.ToInt32(checkedNode[GetColumnIndexByValue(this.IDColumn)].Text));
                checkedNode.Remove();
                IsCheckedNodeRemoved = true;
            }
            if (IsCheckedNodeRemoved)
            {
                mctvTreeView.CheckedNodes.Clear();
                return;
            }
            int selectedItemId = Convert.ToInt32(mctvTreeView.SelectedNode[GetColumnIndexByValue(this.IDColumn)].Text);
            RemoveRecord(selectedItemId);
            mctvTreeView.SelectedNode.Remove();
        }
        #endregion
    }
}
