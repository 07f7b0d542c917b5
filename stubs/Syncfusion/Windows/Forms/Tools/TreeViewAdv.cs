// Stand-in for Syncfusion's TreeViewAdv family over the Windows Forms TreeView: nodes are TreeNode
// subclasses under a hidden Root, per-node check boxes are drawn as state images, and label editing
// runs in a real TextBox placed over the node (BeforeEdit, NodeEditorValidating, NodeEditorValidated).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TreeNodeAdv : TreeNode
    {
        private readonly TreeViewAdv m_rootOf;
        private TreeNodeAdvCollection m_nodes;
        private bool m_showCheckBox;
        private bool m_checked;
        private string m_helpText;

        public TreeNodeAdv() { }

        public TreeNodeAdv(string text) : base(text) { }

        /// <summary>Creates the hidden root of a tree.</summary>
        internal TreeNodeAdv(TreeViewAdv rootOf)
        {
            m_rootOf = rootOf;
        }

        public event EventHandler CheckStateChanged;

        internal bool IsRoot { get { return m_rootOf != null; } }

        internal TreeViewAdv OwnerTree { get { return m_rootOf ?? TreeView as TreeViewAdv; } }

        /// <summary>The parent node; nodes at the top level have the tree's hidden Root as parent.</summary>
        public new TreeNodeAdv Parent
        {
            get
            {
                if (IsRoot)
                    return null;
                var parent = base.Parent as TreeNodeAdv;
                if (parent != null)
                    return parent;
                var tree = TreeView as TreeViewAdv;
                return tree != null ? tree.Root : null;
            }
        }

        public new int Index { get { return IsRoot ? -1 : base.Index; } }

        public new TreeNodeAdvCollection Nodes
        {
            get { return m_nodes ?? (m_nodes = IsRoot ? m_rootOf.CreateNodeCollection(m_rootOf.BaseNodes) : CreateCollection(base.Nodes)); }
        }

        internal virtual TreeNodeAdvCollection CreateCollection(TreeNodeCollection nodes)
        {
            return new TreeNodeAdvCollection(nodes);
        }

        public object TagObject { get; set; }

        /// <summary>Text shown as the node's tool tip.</summary>
        public string HelpText
        {
            get { return m_helpText; }
            set
            {
                m_helpText = value;
                ToolTipText = value;
            }
        }

        /// <summary>Indices in the tree's LeftImageList of the images left of the text (the first is shown).</summary>
        public int[] LeftImageIndices
        {
            get { return m_leftImageIndices ?? new int[0]; }
            set
            {
                m_leftImageIndices = value;
                // An index past the list shows no image.
                ImageIndex = SelectedImageIndex = value != null && value.Length > 0 ? value[0] : int.MaxValue / 2;
            }
        }

        private int[] m_leftImageIndices;

        public bool ShowCheckBox
        {
            get { return m_showCheckBox; }
            set
            {
                m_showCheckBox = value;
                UpdateStateImage();
            }
        }

        public new bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value)
                    return;
                m_checked = value;
                UpdateStateImage();
                OnCheckStateChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only Checked and Unchecked are held: setting Indeterminate gives Checked, and reading
        /// never returns Indeterminate, unlike Syncfusion's TreeNodeAdv, which can hold an
        /// indeterminate check state.
        /// </summary>
        public CheckState CheckState
        {
            get { return m_checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        protected virtual void OnCheckStateChanged(EventArgs e)
        {
            CheckStateChanged?.Invoke(this, e);
        }

        public bool Expanded
        {
            get { return IsRoot || IsExpanded; }
            set
            {
                if (value)
                    Expand();
                else
                    Collapse();
            }
        }

        public void CollapseAll()
        {
            foreach (TreeNodeAdv node in Nodes)
                node.CollapseAll();
            if (!IsRoot)
                Collapse();
        }

        public Font Font
        {
            get
            {
                if (NodeFont != null)
                    return NodeFont;
                var tree = OwnerTree;
                return tree != null ? tree.Font : Control.DefaultFont;
            }
            set { NodeFont = value; }
        }

        /// <summary>The texts from the top-level node down to this node, joined by separator.</summary>
        public string GetPath(string separator)
        {
            if (IsRoot)
                return string.Empty;
            var parent = Parent;
            return parent == null || parent.IsRoot ? Text : parent.GetPath(separator) + separator + Text;
        }

        internal void UpdateStateImage()
        {
            bool show = m_showCheckBox || (OwnerTree != null && OwnerTree.ShowAllCheckBoxes);
            StateImageIndex = show ? (m_checked ? 1 : 0) : -1;
        }

        /// <summary>Called when the node (with its sub tree) was added to a collection.</summary>
        internal void OnAdded()
        {
            UpdateStateImage();
            foreach (TreeNodeAdv node in Nodes)
                node.OnAdded();
        }
    }

    public class TreeNodeAdvCollection : IEnumerable
    {
        private readonly TreeNodeCollection m_nodes;

        internal TreeNodeAdvCollection(TreeNodeCollection nodes)
        {
            m_nodes = nodes;
        }

        public int Count { get { return m_nodes.Count; } }

        public TreeNodeAdv this[int index] { get { return (TreeNodeAdv)m_nodes[index]; } }

        public int Add(TreeNodeAdv node)
        {
            int index = m_nodes.Add(node);
            node.OnAdded();
            return index;
        }

        public void AddRange(TreeNodeAdv[] nodes)
        {
            m_nodes.AddRange(nodes);
            foreach (var node in nodes)
                node.OnAdded();
        }

        public void Insert(int index, TreeNodeAdv node)
        {
            m_nodes.Insert(index, node);
            node.OnAdded();
        }

        public void Remove(TreeNodeAdv node) { m_nodes.Remove(node); }

        public void RemoveAt(int index) { m_nodes.RemoveAt(index); }

        public void Clear() { m_nodes.Clear(); }

        public bool Contains(TreeNodeAdv node) { return m_nodes.Contains(node); }

        public int IndexOf(TreeNodeAdv node) { return m_nodes.IndexOf(node); }

        public IEnumerator GetEnumerator() { return m_nodes.GetEnumerator(); }
    }

    /// <summary>
    /// Nothing in this stub reads these settings, so a style with ShowCheckBox set gives no node a
    /// check box here, as it would in Syncfusion.
    /// </summary>
    public class TreeNodeAdvStyleInfo
    {
        public bool EnsureDefaultOptionedChild { get; set; }

        public bool ShowCheckBox { get; set; }

        public bool ThemesEnabled { get; set; }
    }

    public class StyleNamePair
    {
        public StyleNamePair() { }

        public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
        {
            Name = name;
            Style = style;
        }

        public string Name { get; set; }

        public TreeNodeAdvStyleInfo Style { get; set; }
    }

    public class TreeNodeAdvBeforeEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node, TextBox textBox)
        {
            Node = node;
            TextBox = textBox;
        }

        public TreeNodeAdv Node { get; private set; }

        /// <summary>The box the label is edited in; it is shown and focused after the event.</summary>
        public TextBox TextBox { get; private set; }
    }

    public class TreeNodeAdvEditEventArgs : EventArgs
    {
        public TreeNodeAdvEditEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    public class TreeNodeAdvCancelableEditEventArgs : CancelEventArgs
    {
        public TreeNodeAdvCancelableEditEventArgs(TreeNodeAdv node, string label)
        {
            Node = node;
            Label = label;
        }

        public TreeNodeAdv Node { get; private set; }

        /// <summary>The text typed in the box.</summary>
        public string Label { get; set; }

        /// <summary>With Cancel set: true keeps the box open, false closes it and keeps the old text.</summary>
        public bool ContinueEditing { get; set; }
    }

    public delegate void TreeViewAdvBeforeEditEventHandler(object sender, TreeNodeAdvBeforeEditEventArgs e);

    public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);

    public delegate void TreeNodeAdvCancelableEditEventHandler(object sender, TreeNodeAdvCancelableEditEventArgs e);

    public class TreeViewAdv : TreeView, ISupportInitialize
    {
        private static ImageList s_checkImages;
        private TextBox m_editBox;
        private TreeNodeAdv m_editNode;
        private bool m_ending;
        private EventHandler m_afterSelect;

        public TreeViewAdv()
        {
            Root = new TreeNodeAdv(this);
            BaseStylePairs = new List<StyleNamePair>();
            HelpTextControl = new Panel();
            ToolTipControl = new Panel();
            ShowNodeToolTips = true;
            HideSelection = false;
            StateImageList = CheckImages;
        }

        private static ImageList CheckImages
        {
            get
            {
                if (s_checkImages == null)
                {
                    s_checkImages = new ImageList { ImageSize = new Size(16, 16) };
                    foreach (var state in new[] { ButtonState.Normal, ButtonState.Checked })
                    {
                        var bitmap = new Bitmap(16, 16);
                        using (var g = Graphics.FromImage(bitmap))
                        {
                            g.Clear(Color.Transparent);
                            ControlPaint.DrawCheckBox(g, new Rectangle(1, 1, 13, 13), state | ButtonState.Flat);
                        }
                        s_checkImages.Images.Add(bitmap);
                    }
                }
                return s_checkImages;
            }
        }

        /// <summary>The hidden node above the top-level nodes (TagObject null, Parent null, Index -1).</summary>
        public TreeNodeAdv Root { get; private set; }

        internal TreeNodeCollection BaseNodes { get { return base.Nodes; } }

        internal virtual bool ShowAllCheckBoxes { get { return false; } }

        internal virtual TreeNodeAdvCollection CreateNodeCollection(TreeNodeCollection nodes)
        {
            return new TreeNodeAdvCollection(nodes);
        }

        public new TreeNodeAdvCollection Nodes { get { return Root.Nodes; } }

        public new TreeNodeAdv SelectedNode
        {
            get { return base.SelectedNode as TreeNodeAdv; }
            set { base.SelectedNode = value != null && value.IsRoot ? null : value; }
        }

        /// <summary>The selected nodes (this tree selects one node at a time).</summary>
        public List<TreeNodeAdv> SelectedNodes
        {
            get
            {
                var list = new List<TreeNodeAdv>();
                if (SelectedNode != null)
                    list.Add(SelectedNode);
                return list;
            }
        }

        /// <summary>
        /// Stored only: the pairs are never applied to any node, whereas Syncfusion's TreeViewAdv
        /// uses them as named base styles for node appearance.
        /// </summary>
        public List<StyleNamePair> BaseStylePairs { get; private set; }

        /// <summary>
        /// These panels are never shown or placed. A node's HelpText appears through the standard
        /// TreeView node tool tip instead, unlike Syncfusion, which shows help text and tool tips
        /// in these controls.
        /// </summary>
        public Panel HelpTextControl { get; private set; }

        public Panel ToolTipControl { get; private set; }

        public ImageList LeftImageList
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>Whether the user may edit node texts (F2, or BeginEdit).</summary>
        public new bool LabelEdit { get; set; }

        /// <summary>
        /// ThemesEnabled and Office2007ScrollBars are stored but change nothing here, while in
        /// Syncfusion they switch on themed drawing and Office 2007 style scroll bars.
        /// </summary>
        public bool ThemesEnabled { get; set; }

        public bool Office2007ScrollBars { get; set; }

        public bool IsEditing { get { return m_editNode != null; } }

        public new event EventHandler AfterSelect
        {
            add { m_afterSelect += value; }
            remove { m_afterSelect -= value; }
        }

        public event TreeViewAdvBeforeEditEventHandler BeforeEdit;

        public event TreeNodeAdvCancelableEditEventHandler NodeEditorValidating;

        public event TreeNodeAdvEditEventHandler NodeEditorValidated;

        public void BeginInit() { }

        public void EndInit() { }

        public TreeNodeAdv GetNodeAtPoint(Point point)
        {
            return GetNodeAt(point) as TreeNodeAdv;
        }

        public TreeNodeAdv GetNodeAtPoint(int x, int y)
        {
            return GetNodeAtPoint(new Point(x, y));
        }

        public string GetPathFromNode(TreeNodeAdv node)
        {
            return node == null ? null : node.GetPath(PathSeparator);
        }

        /// <summary>Finds a node by the texts along its path; null when there is none.</summary>
        public TreeNodeAdv GetNodeFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            TreeNodeAdv node = Root;
            foreach (var part in path.Split(new[] { PathSeparator }, StringSplitOptions.None))
            {
                TreeNodeAdv next = null;
                foreach (TreeNodeAdv child in node.Nodes)
                {
                    if (child.Text == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                node = next;
            }
            return node;
        }

        #region Label editing

        /// <summary>Opens the edit box over the node, after BeforeEdit (which may cancel).</summary>
        public void BeginEdit(TreeNodeAdv node)
        {
            if (node == null || node.IsRoot || node.TreeView != this || m_editNode != null)
                return;
            var box = new TextBox { BorderStyle = BorderStyle.FixedSingle };
            var args = new TreeNodeAdvBeforeEditEventArgs(node, box);
            OnBeforeEdit(args);
            if (args.Cancel)
            {
                box.Dispose();
                return;
            }
            node.EnsureVisible();
            var bounds = node.Bounds;
            box.Text = node.Text;
            box.Font = node.Font;
            box.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width + 30, ClientSize.Width - bounds.X - 2), Math.Max(bounds.Height + 4, box.PreferredHeight));
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    e.Handled = e.SuppressKeyPress = true;
                    EndEdit(e.KeyCode == Keys.Escape);
                }
            };
            box.LostFocus += (s, e) => EndEdit(false);
            m_editNode = node;
            m_editBox = box;
            Controls.Add(box);
            box.Focus();
            box.SelectAll();
        }

        /// <summary>Closes the edit box; unless cancel, the text is validated and applied.</summary>
        public void EndEdit(bool cancel)
        {
            if (m_editNode == null || m_ending)
                return;
            m_ending = true;
            try
            {
                var node = m_editNode;
                if (cancel)
                {
                    CloseEditor();
                    return;
                }
                var args = new TreeNodeAdvCancelableEditEventArgs(node, m_editBox.Text);
                OnNodeEditorValidating(args);
                if (args.Cancel && args.ContinueEditing && m_editBox != null)
                {
                    m_editBox.Focus();
                    return;
                }
                if (!args.Cancel)
                    node.Text = args.Label;
                CloseEditor();
                if (!args.Cancel)
                    OnNodeEditorValidated(node);
            }
            finally
            {
                m_ending = false;
            }
        }

        public void EndEdit()
        {
            EndEdit(false);
        }

        private void CloseEditor()
        {
            var box = m_editBox;
            m_editBox = null;
            m_editNode = null;
            if (box == null)
                return;
            Controls.Remove(box);
            box.Dispose();
            if (!IsDisposed)
                Focus();
        }

        protected virtual void OnBeforeEdit(TreeNodeAdvBeforeEditEventArgs e)
        {
            BeforeEdit?.Invoke(this, e);
        }

        protected virtual void OnNodeEditorValidating(TreeNodeAdvCancelableEditEventArgs e)
        {
            NodeEditorValidating?.Invoke(this, e);
        }

        protected virtual void OnNodeEditorValidated(TreeNodeAdv node)
        {
            NodeEditorValidated?.Invoke(this, new TreeNodeAdvEditEventArgs(node));
        }

        #endregion

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            m_afterSelect?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (e.KeyCode == Keys.F2 && LabelEdit && SelectedNode != null)
            {
                BeginEdit(SelectedNode);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Space && SelectedNode != null && SelectedNode.StateImageIndex >= 0)
            {
                SelectedNode.Checked = !SelectedNode.Checked;
                e.Handled = true;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            var node = e.Node as TreeNodeAdv;
            if (node != null && e.Button == MouseButtons.Left && node.StateImageIndex >= 0
                && HitTest(e.Location).Location == TreeViewHitTestLocations.StateImage)
                node.Checked = !node.Checked;
            base.OnNodeMouseClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                HelpTextControl.Dispose();
                ToolTipControl.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
