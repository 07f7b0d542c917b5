// Stand-in for Syncfusion's XPMenus bar items: a BarItem keeps its state (text, checked, enabled, visible,
// shortcut, image) and mirrors it onto every ToolStripItem it is shown as. One item may sit in several
// menus and toolbars at once; each place gets its own ToolStripItem whose Tag is the BarItem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    /// <summary>Something that shows bar items and rebuilds its ToolStrip items when they change.</summary>
    internal interface IBarItemContainer
    {
        void Rebuild();
    }

    public class BarItem : Component
    {
        private string m_text = string.Empty;
        private string m_id = string.Empty;
        private bool m_enabled = true;
        private bool m_checked;
        private bool m_visible = true;
        private Shortcut m_shortcut = Shortcut.None;
        private ImageList m_imageList;
        private int m_imageIndex = -1;
        private Image m_image;
        private string m_tooltip;
        private Font m_customTextFont;
        internal readonly List<ToolStripItem> m_views = new List<ToolStripItem>();
        internal readonly List<IBarItemContainer> m_containers = new List<IBarItemContainer>();

        public BarItem() { }

        public BarItem(string text)
        {
            m_text = text ?? string.Empty;
        }

        public BarItem(string text, EventHandler clickHandler) : this(text)
        {
            if (clickHandler != null)
                Click += clickHandler;
        }

        public event EventHandler Click;

        public string ID { get { return m_id; } set { m_id = value ?? string.Empty; } }

        public object Tag { get; set; }

        public int CategoryIndex { get; set; }

        public bool HandleDoubleClick { get; set; }

        public bool UpdateUIOnAppIdle { get; set; }

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; UpdateViews(); } }

        public bool Enabled { get { return m_enabled; } set { m_enabled = value; UpdateViews(); } }

        public bool Checked { get { return m_checked; } set { m_checked = value; UpdateViews(); } }

        public bool Visible { get { return m_visible; } set { m_visible = value; UpdateViews(); } }

        public Shortcut Shortcut { get { return m_shortcut; } set { m_shortcut = value; UpdateViews(); } }

        public ImageList ImageList { get { return m_imageList; } set { m_imageList = value; UpdateViews(); } }

        public int ImageIndex { get { return m_imageIndex; } set { m_imageIndex = value; UpdateViews(); } }

        public Image Image { get { return m_image; } set { m_image = value; UpdateViews(); } }

        public string Tooltip { get { return m_tooltip; } set { m_tooltip = value; UpdateViews(); } }

        public Font CustomTextFont { get { return m_customTextFont; } set { m_customTextFont = value; UpdateViews(); } }

        /// <summary>Raises Click as a user's click on the item does.</summary>
        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (Enabled)
                Click?.Invoke(this, e);
        }

        internal bool IsSeparatorText { get { return m_text == "-"; } }

        internal virtual Image CurrentImage
        {
            get
            {
                if (m_image != null)
                    return m_image;
                if (m_imageList != null && m_imageIndex >= 0 && m_imageIndex < m_imageList.Images.Count)
                    return m_imageList.Images[m_imageIndex];
                return null;
            }
        }

        /// <summary>Creates the ToolStripItem that shows this item in a menu (inMenu) or on a toolbar.</summary>
        internal virtual ToolStripItem CreateView(bool inMenu)
        {
            ToolStripItem view = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            view.Click += (s, e) => OnClick(EventArgs.Empty);
            return Attach(view);
        }

        /// <summary>Adds the views of this item to a menu or toolbar (a ListBarItem adds one per caption).</summary>
        internal virtual void AddViews(IList<ToolStripItem> target, bool inMenu)
        {
            if (IsSeparatorText)
                target.Add(NewSeparator());
            else
                target.Add(CreateView(inMenu));
        }

        /// <summary>Marks the separators that bars and menus add themselves.</summary>
        internal static readonly object SeparatorTag = new object();

        internal static ToolStripSeparator NewSeparator()
        {
            return new ToolStripSeparator { Tag = SeparatorTag };
        }

        /// <summary>Adds views made by fill to a ToolStrip item collection.</summary>
        internal static void AddAll(ToolStripItemCollection target, Action<IList<ToolStripItem>> fill)
        {
            var views = new List<ToolStripItem>();
            fill(views);
            target.AddRange(views.ToArray());
        }

        internal ToolStripItem Attach(ToolStripItem view)
        {
            view.Tag = this;
            m_views.Add(view);
            UpdateView(view);
            return view;
        }

        /// <summary>Forgets and disposes a view and the views inside its drop-down.</summary>
        internal static void ReleaseView(ToolStripItem view)
        {
            var dropDownItem = view as ToolStripDropDownItem;
            if (dropDownItem != null && dropDownItem.HasDropDownItems)
                ReleaseViews(dropDownItem.DropDownItems);
            var owner = view.Tag as BarItem;
            if (owner != null)
                owner.m_views.Remove(view);
            view.Dispose();
        }

        /// <summary>Removes and releases the bar items' views and separators (other items stay).</summary>
        internal static void ReleaseViews(ToolStripItemCollection items)
        {
            var list = new List<ToolStripItem>();
            foreach (ToolStripItem item in items)
                if (item.Tag is BarItem || item.Tag == SeparatorTag)
                    list.Add(item);
            foreach (var item in list)
            {
                items.Remove(item);
                ReleaseView(item);
            }
        }

        protected void UpdateViews()
        {
            foreach (var view in m_views.ToArray())
                UpdateView(view);
        }

        internal virtual void UpdateView(ToolStripItem view)
        {
            view.Text = m_text;
            view.Enabled = m_enabled;
            view.Visible = m_visible;
            view.ToolTipText = string.IsNullOrEmpty(m_tooltip) ? m_text.Replace("&", string.Empty) : m_tooltip;
            view.Image = CurrentImage;
            if (m_customTextFont != null)
                view.Font = m_customTextFont;
            var menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = m_checked;
                var keys = (Keys)m_shortcut;
                try
                {
                    menuItem.ShortcutKeys = keys;
                    menuItem.ShortcutKeyDisplayString = null;
                }
                catch (InvalidEnumArgumentException)
                {
                    // Keys such as Del alone are not valid menu shortcuts: shown only.
                    menuItem.ShortcutKeys = Keys.None;
                    menuItem.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(keys);
                }
            }
            var button = view as ToolStripButton;
            if (button != null)
            {
                button.Checked = m_checked;
                button.DisplayStyle = view.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var view in m_views.ToArray())
                {
                    view.Owner?.Items.Remove(view);
                    ReleaseView(view);
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A bar item with sub items: a drop-down menu, or a drop-down button on a toolbar.</summary>
    public class ParentBarItem : BarItem, IBarItemContainer
    {
        public ParentBarItem()
        {
            Items = new BarItemCollection(this);
            SeparatorIndices = new IntCollection(Rebuild);
            Customizable = true;
        }

        public ParentBarItem(string text) : this()
        {
            Text = text;
        }

        /// <summary>Raised before the drop-down opens; setting Cancel keeps it shut.</summary>
        public event CancelEventHandler BeforePopup;

        public BarItemCollection Items { get; private set; }

        /// <summary>Indices in Items before which a separator line is drawn.</summary>
        public IntCollection SeparatorIndices { get; private set; }

        public Office2007Theme Office2007Theme { get; set; }

        /// <summary>
        /// Only stored in this stub: nothing here reads it, so the drop-down looks the same
        /// whatever the value, unlike Syncfusion, where the visual style chooses how the menu is
        /// painted.
        /// </summary>
        public VisualStyle Style { get; set; }

        /// <summary>Place of this menu among the main menus when a child form's menus are merged in.</summary>
        public int MergeOrder { get; set; }

        public bool UpdateUIMFCStyle { get; set; }

        public bool Customizable { get; set; }

        /// <summary>Starts a new group (separator) in front of the given item.</summary>
        public void BeginGroupAt(BarItem item)
        {
            int index = Items.IndexOf(item);
            if (index >= 0 && !SeparatorIndices.Contains(index))
                SeparatorIndices.Add(index);
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            view.DropDown.Opening += (s, e) =>
            {
                if (RaiseBeforePopup())
                    e.Cancel = true;
            };
            Attach(view);
            AddAll(view.DropDownItems, FillItems);
            return view;
        }

        /// <summary>Raises BeforePopup; returns true when a handler cancelled.</summary>
        internal bool RaiseBeforePopup()
        {
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            return args.Cancel;
        }

        /// <summary>Adds the views of the sub items, with separators, to a drop-down.</summary>
        internal void FillItems(IList<ToolStripItem> target)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (SeparatorIndices.Contains(i) && target.Count > 0)
                    target.Add(NewSeparator());
                Items[i].AddViews(target, true);
            }
        }

        public void Rebuild()
        {
            foreach (var view in m_views.ToArray())
            {
                var dropDownItem = view as ToolStripDropDownItem;
                if (dropDownItem == null)
                    continue;
                ReleaseViews(dropDownItem.DropDownItems);
                AddAll(dropDownItem.DropDownItems, FillItems);
            }
        }
    }

    /// <summary>
    /// An item that stands for a list of entries in its parent menu, one per string in ChildCaptions.
    /// A click on an entry sets ChildIndex to its place in ChildCaptions and raises Click.
    /// </summary>
    public class ListBarItem : BarItem
    {
        public ListBarItem()
        {
            ChildCaptions = new ObservableStringCollection(() =>
            {
                foreach (var container in m_containers.ToArray())
                    container.Rebuild();
            });
            ChildIndex = -1;
        }

        public ListBarItem(string text) : this()
        {
            Text = text;
        }

        public ObservableStringCollection ChildCaptions { get; private set; }

        /// <summary>Index in ChildCaptions of the entry last clicked, -1 before any click.</summary>
        public int ChildIndex { get; private set; }

        /// <summary>Caption of the entry last clicked.</summary>
        public string ChildCaption
        {
            get { return ChildIndex >= 0 && ChildIndex < ChildCaptions.Count ? ChildCaptions[ChildIndex] : null; }
        }

        /// <summary>Raises Click for the entry at index, as a user's click on it does.</summary>
        public void PerformClick(int index)
        {
            ChildIndex = index;
            OnClick(EventArgs.Empty);
        }

        internal override void AddViews(IList<ToolStripItem> target, bool inMenu)
        {
            for (int i = 0; i < ChildCaptions.Count; i++)
            {
                int index = i;
                var view = new ToolStripMenuItem(ChildCaptions[i]);
                view.Click += (s, e) => PerformClick(index);
                target.Add(Attach(view));
            }
        }

        internal override void UpdateView(ToolStripItem view)
        {
            view.Enabled = Enabled;
            view.Visible = Visible;
            if (CustomTextFont != null)
                view.Font = CustomTextFont;
        }
    }

    /// <summary>The bar items of a menu, toolbar or manager; every change rebuilds the owner's views.</summary>
    public class BarItemCollection : IList<BarItem>, IList
    {
        private readonly List<BarItem> m_items = new List<BarItem>();
        private readonly IBarItemContainer m_owner;

        internal BarItemCollection(IBarItemContainer owner)
        {
            m_owner = owner;
        }

        public int Count { get { return m_items.Count; } }

        public BarItem this[int index]
        {
            get { return m_items[index]; }
            set
            {
                Unlink(m_items[index]);
                m_items[index] = value;
                Link(value);
                Changed();
            }
        }

        public int Add(BarItem item)
        {
            m_items.Add(item);
            Link(item);
            Changed();
            return m_items.Count - 1;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (var item in items)
            {
                m_items.Add(item);
                Link(item);
            }
            Changed();
        }

        public void Insert(int index, BarItem item)
        {
            m_items.Insert(index, item);
            Link(item);
            Changed();
        }

        public bool Remove(BarItem item)
        {
            if (!m_items.Remove(item))
                return false;
            Unlink(item);
            Changed();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(m_items[index]);
        }

        public void Clear()
        {
            foreach (var item in m_items)
                Unlink(item);
            m_items.Clear();
            Changed();
        }

        public bool Contains(BarItem item) { return m_items.Contains(item); }

        public int IndexOf(BarItem item) { return m_items.IndexOf(item); }

        public void CopyTo(BarItem[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }

        public IEnumerator<BarItem> GetEnumerator() { return m_items.GetEnumerator(); }

        private void Link(BarItem item)
        {
            if (m_owner != null && item != null)
                item.m_containers.Add(m_owner);
        }

        private void Unlink(BarItem item)
        {
            if (m_owner != null && item != null)
                item.m_containers.Remove(m_owner);
        }

        private void Changed()
        {
            m_owner?.Rebuild();
        }

        bool ICollection<BarItem>.IsReadOnly { get { return false; } }
        void ICollection<BarItem>.Add(BarItem item) { Add(item); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
        bool IList.IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        object IList.this[int index] { get { return this[index]; } set { this[index] = (BarItem)value; } }
        int IList.Add(object value) { return Add((BarItem)value); }
        bool IList.Contains(object value) { return Contains(value as BarItem); }
        int IList.IndexOf(object value) { return IndexOf(value as BarItem); }
        void IList.Insert(int index, object value) { Insert(index, (BarItem)value); }
        void IList.Remove(object value) { Remove(value as BarItem); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)m_items).CopyTo(array, index); }
    }

    /// <summary>A list of integers (separator indices, category numbers) that reports its changes.</summary>
    public class IntCollection : IEnumerable<int>
    {
        private readonly List<int> m_items = new List<int>();
        private readonly Action m_changed;

        public IntCollection() { }

        internal IntCollection(Action changed)
        {
            m_changed = changed;
        }

        public int Count { get { return m_items.Count; } }

        public int this[int index] { get { return m_items[index]; } }

        public void Add(int value) { m_items.Add(value); m_changed?.Invoke(); }

        public void AddRange(int[] values) { m_items.AddRange(values); m_changed?.Invoke(); }

        public bool Remove(int value)
        {
            bool removed = m_items.Remove(value);
            if (removed)
                m_changed?.Invoke();
            return removed;
        }

        public void Clear() { m_items.Clear(); m_changed?.Invoke(); }

        public bool Contains(int value) { return m_items.Contains(value); }

        public IEnumerator<int> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A StringCollection that reports its changes (ListBarItem.ChildCaptions).</summary>
    public class ObservableStringCollection : StringCollection
    {
        private readonly Action m_changed;

        internal ObservableStringCollection(Action changed)
        {
            m_changed = changed;
        }

        public new int Add(string value) { int i = base.Add(value); m_changed(); return i; }

        public new void AddRange(string[] value) { base.AddRange(value); m_changed(); }

        public new void Insert(int index, string value) { base.Insert(index, value); m_changed(); }

        public new void Remove(string value) { base.Remove(value); m_changed(); }

        public new void RemoveAt(int index) { base.RemoveAt(index); m_changed(); }

        public new void Clear() { base.Clear(); m_changed(); }

        public new string this[int index] { get { return base[index]; } set { base[index] = value; m_changed(); } }
    }
}
