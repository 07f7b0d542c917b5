// Stand-in for Syncfusion's MultiColumnTreeView family: a TreeViewAdv whose nodes carry one sub item
// per column. Column 0 shows the node text; each further visible column k shows the text of the
// node's sub item k, drawn beside the text at the column's offset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools.MultiColumnTreeView
{
    public enum NodePositions { Before, After, Inside }

    public class TreeNodeAdvSubItem
    {
        public TreeNodeAdvSubItem() : this(string.Empty) { }

        public TreeNodeAdvSubItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class TreeNodeAdv : Tools.TreeNodeAdv
    {
        private readonly List<TreeNodeAdvSubItem> m_subItems = new List<TreeNodeAdvSubItem>();

        public TreeNodeAdv() { }

        public TreeNodeAdv(string text) : base(text) { }

        public TreeNodeAdv(string text, TreeNodeAdvSubItem[] subItems) : base(text)
        {
            if (subItems != null)
                m_subItems.AddRange(subItems);
        }

        public List<TreeNodeAdvSubItem> SubItems { get { return m_subItems; } }

        /// <summary>The sub item of column index.</summary>
        public TreeNodeAdvSubItem this[int index] { get { return m_subItems[index]; } }

        public new TreeNodeAdv Parent { get { return base.Parent as TreeNodeAdv; } }

        public new TreeNodeAdvCollection Nodes { get { return (TreeNodeAdvCollection)base.Nodes; } }

        internal override Tools.TreeNodeAdvCollection CreateCollection(TreeNodeCollection nodes)
        {
            return new TreeNodeAdvCollection(nodes);
        }

        /// <summary>Moves the node after (or before) destination, or into it as its last child.</summary>
        public void Move(TreeNodeAdv destination, NodePositions position)
        {
            if (destination == null || destination == this)
                return;
            for (var node = destination; node != null; node = node.Parent)
                if (node == this)
                    return;
            var tree = TreeView as MultiColumnTreeView ?? destination.TreeView as MultiColumnTreeView;
            Remove();
            if (position == NodePositions.Inside)
            {
                destination.Nodes.Add(this);
                return;
            }
            var siblings = destination.Parent != null ? destination.Parent.Nodes
                : tree != null ? tree.Nodes : null;
            if (siblings == null)
                return;
            int index = siblings.IndexOf(destination);
            siblings.Insert(position == NodePositions.After ? index + 1 : index, this);
        }
    }

    public class TreeNodeAdvCollection : Tools.TreeNodeAdvCollection
    {
        internal TreeNodeAdvCollection(TreeNodeCollection nodes) : base(nodes) { }

        public new TreeNodeAdv this[int index] { get { return (TreeNodeAdv)base[index]; } }

        public int Add(TreeNodeAdv node) { return base.Add(node); }

        public void AddRange(TreeNodeAdv[] nodes) { base.AddRange(nodes); }
    }

    public class TreeNodeAdvEditEventArgs : EventArgs
    {
        public TreeNodeAdvEditEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);

    /// <summary>Base of the style objects that StyleNamePair takes.</summary>
    public class TreeStyleInfoBase
    {
        public Font Font { get; set; }

        public Color BackColor { get; set; }

        public bool ThemesEnabled { get; set; }
    }

    public class TreeNodeAdvStyleInfo : TreeStyleInfoBase
    {
        public Image ClosedImage { get; set; }

        public Image CollapsedImage { get; set; }

        public Image ExpandedImage { get; set; }

        public Image LeftImage { get; set; }

        public Image NoChildrenImage { get; set; }

        public Image OpenImage { get; set; }

        public Image RightImage { get; set; }

        public bool ShowCheckBox { get; set; }

        public bool ShowOptionButton { get; set; }
    }

    public class TreeNodeAdvSubItemStyleInfo : TreeStyleInfoBase { }

    public class TreeColumnAdvStyleInfo : TreeStyleInfoBase { }

    public class StyleNamePair
    {
        public StyleNamePair() { }

        public StyleNamePair(string name, TreeStyleInfoBase style)
        {
            Name = name;
            Style = style;
        }

        public string Name { get; set; }

        public TreeStyleInfoBase Style { get; set; }
    }

    /// <summary>
    /// Only Visible and Width are read, by OnDrawNode. Text, Highlighted, LeftImage and RightImage
    /// are stored but never drawn, because this stub shows no column header row, unlike
    /// Syncfusion's MultiColumnTreeView, which draws a header for its columns.
    /// </summary>
    public class TreeColumnAdv
    {
        public TreeColumnAdv()
        {
            Width = 100;
            Visible = true;
        }

        /// <summary>Header text of the column.</summary>
        public string Text { get; set; }

        public int Width { get; set; }

        public bool Visible { get; set; }

        public object Tag { get; set; }

        public bool Highlighted { get; set; }

        public Image LeftImage { get; set; }

        public Image RightImage { get; set; }
    }

    /// <summary>The nodes whose check box is ticked, read from the tree on each access.</summary>
    public class CheckedNodesCollection : IEnumerable
    {
        private readonly MultiColumnTreeView m_tree;

        internal CheckedNodesCollection(MultiColumnTreeView tree)
        {
            m_tree = tree;
        }

        private List<TreeNodeAdv> Current
        {
            get
            {
                var list = new List<TreeNodeAdv>();
                Collect(m_tree.Nodes, list);
                return list;
            }
        }

        private static void Collect(TreeNodeAdvCollection nodes, List<TreeNodeAdv> list)
        {
            foreach (TreeNodeAdv node in nodes)
            {
                if (node.Checked)
                    list.Add(node);
                Collect(node.Nodes, list);
            }
        }

        public int Count { get { return Current.Count; } }

        public TreeNodeAdv this[int index] { get { return Current[index]; } }

        /// <summary>Unticks every node.</summary>
        public void Clear()
        {
            foreach (var node in Current)
                node.Checked = false;
        }

        public IEnumerator GetEnumerator() { return Current.GetEnumerator(); }
    }

    public class MultiColumnTreeView : TreeViewAdv
    {
        private bool m_showCheckBoxes;

        public MultiColumnTreeView()
        {
            Columns = new List<TreeColumnAdv>();
            BaseStylePairs = new List<StyleNamePair>();
            CheckedNodes = new CheckedNodesCollection(this);
            DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        public List<TreeColumnAdv> Columns { get; private set; }

        /// <summary>
        /// These pairs, and the images and flags of TreeNodeAdvStyleInfo, are kept but never
        /// applied to nodes, sub items or columns. In Syncfusion, named base styles change how the
        /// tree looks.
        /// </summary>
        public new List<StyleNamePair> BaseStylePairs { get; private set; }

        public CheckedNodesCollection CheckedNodes { get; private set; }

        public new TreeNodeAdvCollection Nodes { get { return (TreeNodeAdvCollection)base.Nodes; } }

        public new TreeNodeAdv SelectedNode
        {
            get { return base.SelectedNode as TreeNodeAdv; }
            set { base.SelectedNode = value; }
        }

        /// <summary>
        /// ColumnsHeaderBackground, AutoAdjustMultiLineHeight and KeepDragCapturePoint are only
        /// stored and have no effect in this stub, whereas the Syncfusion control acts on them.
        /// </summary>
        public BrushInfo ColumnsHeaderBackground { get; set; }

        public bool AutoAdjustMultiLineHeight { get; set; }

        public bool KeepDragCapturePoint { get; set; }

        /// <summary>Shows a check box on every node.</summary>
        public bool ShowCheckBoxes
        {
            get { return m_showCheckBoxes; }
            set
            {
                m_showCheckBoxes = value;
                foreach (TreeNodeAdv node in Nodes)
                    node.OnAdded();
            }
        }

        internal override bool ShowAllCheckBoxes { get { return m_showCheckBoxes; } }

        internal override Tools.TreeNodeAdvCollection CreateNodeCollection(TreeNodeCollection nodes)
        {
            return new TreeNodeAdvCollection(nodes);
        }

        public new TreeNodeAdv GetNodeAtPoint(Point point)
        {
            return base.GetNodeAtPoint(point) as TreeNodeAdv;
        }

        /// <summary>Starts a batch of changes (no repaint until EndEdit).</summary>
        public void BeginEdit()
        {
            BeginUpdate();
        }

        /// <summary>Ends the open label edit, or the batch started by BeginEdit().</summary>
        public new void EndEdit()
        {
            if (IsEditing)
                base.EndEdit(false);
            else
                EndUpdate();
        }

        public new event TreeNodeAdvEditEventHandler NodeEditorValidated;

        protected override void OnNodeEditorValidated(Tools.TreeNodeAdv node)
        {
            base.OnNodeEditorValidated(node);
            NodeEditorValidated?.Invoke(this, new TreeNodeAdvEditEventArgs((TreeNodeAdv)node));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            var node = e.Item as TreeNodeAdv;
            base.OnItemDrag(node != null ? new ItemDragEventArgs(e.Button, new[] { node }) : e);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            var node = e.Node as TreeNodeAdv;
            if (node == null || e.Bounds.IsEmpty)
            {
                e.DrawDefault = true;
                base.OnDrawNode(e);
                return;
            }
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            var font = node.Font;
            var color = selected ? SystemColors.HighlightText : ForeColor;
            var textBounds = e.Bounds;
            if (selected)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, textBounds);
            int firstWidth = Columns.Count > 0 && Columns[0].Visible ? Columns[0].Width : textBounds.Right;
            TextRenderer.DrawText(e.Graphics, node.Text, font, new Rectangle(textBounds.X, textBounds.Y, Math.Max(firstWidth - textBounds.X, textBounds.Width), textBounds.Height),
                color, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            int x = firstWidth;
            for (int k = 1; k < Columns.Count; k++)
            {
                var column = Columns[k];
                if (!column.Visible || column.Width <= 0)
                    continue;
                x = Math.Max(x, textBounds.Right + 8);
                if (k < node.SubItems.Count)
                    TextRenderer.DrawText(e.Graphics, node.SubItems[k].Text, font, new Rectangle(x, textBounds.Y, column.Width, textBounds.Height),
                        ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                x += column.Width;
            }
            base.OnDrawNode(e);
        }
    }
}
