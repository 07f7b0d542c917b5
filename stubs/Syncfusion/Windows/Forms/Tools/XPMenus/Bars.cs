// Stand-in for Syncfusion's XPMenus bars and bar managers over MenuStrip/ToolStrip/ContextMenuStrip:
// a Bar whose BarStyle has IsMainMenu becomes the form's MenuStrip, other bars become ToolStrips.
// A MainFrameBarManager merges the main-menu bar of the active MDI child's ChildFrameBarManager into
// its own menu (same ID: sub items appended; otherwise the menu is inserted by MergeOrder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    [Flags]
    public enum BarStyle
    {
        None = 0,
        AllowQuickCustomizing = 1,
        IsMainMenu = 2,
        RotateWhenVertical = 4,
        Visible = 8,
        DrawDragBorder = 16,
        UseWholeRow = 32,
        MultiLine = 64,
        Default = AllowQuickCustomizing | RotateWhenVertical | Visible | DrawDragBorder
    }

    /// <summary>A menu bar or toolbar: a list of bar items shown on one MenuStrip or ToolStrip.</summary>
    public class Bar : IBarItemContainer
    {
        private BarStyle m_barStyle = BarStyle.Default;

        public Bar()
        {
            Items = new BarItemCollection(this);
            SeparatorIndices = new IntCollection(Rebuild);
        }

        public Bar(BarManager manager, string barName) : this()
        {
            Manager = manager;
            BarName = barName;
        }

        public string BarName { get; set; }

        public string Caption { get; set; }

        public BarItemCollection Items { get; private set; }

        /// <summary>Indices in Items before which a separator is drawn.</summary>
        public IntCollection SeparatorIndices { get; private set; }

        public BarManager Manager { get; set; }

        public int MenuItemMergeOrder { get; set; }

        public BarStyle BarStyle
        {
            get { return m_barStyle; }
            set
            {
                m_barStyle = value;
                if (Strip != null)
                    Strip.Visible = Visible;
            }
        }

        public bool IsMainMenu { get { return (m_barStyle & BarStyle.IsMainMenu) != 0; } }

        /// <summary>Shows or hides the bar (the Visible flag of BarStyle).</summary>
        public bool Visible
        {
            get { return (m_barStyle & BarStyle.Visible) != 0; }
            set { BarStyle = value ? m_barStyle | BarStyle.Visible : m_barStyle & ~BarStyle.Visible; }
        }

        /// <summary>The MenuStrip or ToolStrip showing this bar once its manager placed it on the form.</summary>
        public ToolStrip Strip { get; private set; }

        internal ToolStrip CreateStrip()
        {
            if (Strip == null)
            {
                Strip = IsMainMenu ? new MenuStrip() : new ToolStrip();
                Strip.Name = BarName;
                Strip.Text = Caption ?? BarName;
                Strip.Visible = Visible;
                if (!IsMainMenu)
                    Strip.GripStyle = ToolStripGripStyle.Hidden;
                Fill(Strip);
            }
            return Strip;
        }

        internal void AttachStrip(ToolStrip strip)
        {
            Strip = strip;
            Rebuild();
        }

        private void Fill(ToolStrip strip)
        {
            BarItem.AddAll(strip.Items, views =>
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (SeparatorIndices.Contains(i) && views.Count > 0)
                        views.Add(BarItem.NewSeparator());
                    Items[i].AddViews(views, IsMainMenu);
                }
            });
        }

        public void Rebuild()
        {
            if (Strip == null)
                return;
            Strip.SuspendLayout();
            BarItem.ReleaseViews(Strip.Items);
            Fill(Strip);
            Strip.ResumeLayout();
            Manager?.OnBarRebuilt(this);
        }
    }

    public class BarCollection : IEnumerable<Bar>
    {
        private readonly List<Bar> m_bars = new List<Bar>();
        private readonly BarManager m_manager;

        internal BarCollection(BarManager manager)
        {
            m_manager = manager;
        }

        public int Count { get { return m_bars.Count; } }

        public Bar this[int index] { get { return m_bars[index]; } }

        public Bar this[string barName] { get { return m_bars.Find(b => b.BarName == barName); } }

        public int Add(Bar bar)
        {
            if (!m_bars.Contains(bar))
            {
                m_bars.Add(bar);
                bar.Manager = m_manager;
                m_manager.PlaceBars();
            }
            return m_bars.IndexOf(bar);
        }

        public void AddRange(Bar[] bars)
        {
            foreach (var bar in bars)
                Add(bar);
        }

        public bool Contains(Bar bar) { return m_bars.Contains(bar); }

        public IEnumerator<Bar> GetEnumerator() { return m_bars.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Places its bars on Form: toolbars as ToolStrips docked at the top, the IsMainMenu bar as the
    /// form's MainMenuStrip above them. Bars are placed at EndInit (or when Form is set outside
    /// BeginInit/EndInit, or at the form's Load, whichever comes first).
    /// </summary>
    public class BarManager : Component, ISupportInitialize, IBarItemContainer
    {
        private Form m_form;
        private bool m_initializing;

        public BarManager()
        {
            Bars = new BarCollection(this);
            Items = new BarItemCollection(this);
            Categories = new StringCollection();
            CategoriesToIgnoreInCustDialog = new IntCollection();
            EnableMenuMerge = true;
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        public BarManager(Form form) : this()
        {
            Form = form;
        }

        public BarManager(IContainer container, Form form) : this(container)
        {
            Form = form;
        }

        public BarCollection Bars { get; private set; }

        /// <summary>All items the manager knows (those of its bars and menus).</summary>
        public BarItemCollection Items { get; private set; }

        public StringCollection Categories { get; private set; }

        public IntCollection CategoriesToIgnoreInCustDialog { get; private set; }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// Only stored in this stub: no strip reads it, so every bar keeps the default ToolStrip
        /// look, unlike Syncfusion, where the manager's visual style chooses how its bars and menus
        /// are painted.
        /// </summary>
        public VisualStyle Style { get; set; }

        public Office2007Theme Office2007Theme { get; set; }

        public bool EnableMenuMerge { get; set; }

        public string CurrentBaseFormType { get; set; }

        public MemoryStream BarPositionInfo { get; set; }

        public Form Form
        {
            get { return m_form; }
            set
            {
                if (m_form == value)
                    return;
                m_form = value;
                if (m_form != null)
                {
                    m_form.Load += (s, e) =>
                    {
                        FormLoaded = true;
                        PlaceBars();
                    };
                    OnFormSet();
                }
                if (!m_initializing)
                    PlaceBars();
            }
        }

        /// <summary>The bar shown as the form's menu, or null.</summary>
        public Bar MainMenuBar
        {
            get
            {
                foreach (var bar in Bars)
                    if (bar.IsMainMenu)
                        return bar;
                return null;
            }
        }

        public void BeginInit()
        {
            m_initializing = true;
        }

        public void EndInit()
        {
            m_initializing = false;
            PlaceBars();
        }

        void IBarItemContainer.Rebuild() { }

        internal bool FormLoaded { get; private set; }

        internal virtual void OnFormSet() { }

        internal virtual void OnPlaced() { }

        internal virtual void OnBarRebuilt(Bar bar) { }

        /// <summary>Whether the main-menu bar gets a MenuStrip on the form itself.</summary>
        internal virtual bool ShowsMainMenu { get { return true; } }

        internal void PlaceBars()
        {
            if (m_form == null || m_initializing || m_form.IsDisposed)
                return;
            Bar mainBar = null;
            foreach (var bar in Bars)
            {
                if (bar.IsMainMenu)
                {
                    if (mainBar == null)
                        mainBar = bar;
                    continue;
                }
                PlaceStrip(bar);
            }
            if (mainBar != null && ShowsMainMenu)
            {
                m_form.MainMenuStrip = (MenuStrip)PlaceStrip(mainBar);
            }
            OnPlaced();
        }

        private ToolStrip PlaceStrip(Bar bar)
        {
            bool isNew = bar.Strip == null;
            var strip = bar.CreateStrip();
            if (isNew || strip.Parent != m_form)
            {
                strip.Dock = DockStyle.Top;
                m_form.Controls.Add(strip);
                // Last in Controls docks first: the bars stay outside every other docked control.
                m_form.Controls.SetChildIndex(strip, m_form.Controls.Count - 1);
            }
            return strip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (var bar in Bars)
                    bar.Strip?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The bar manager of an MDI parent (or any top-level form).</summary>
    public class MainFrameBarManager : BarManager
    {
        private static readonly List<MainFrameBarManager> s_managers = new List<MainFrameBarManager>();
        private readonly List<ToolStripItem> m_merged = new List<ToolStripItem>();

        internal static MainFrameBarManager Find(Form form)
        {
            return s_managers.Find(m => m.Form == form);
        }

        public MainFrameBarManager() { }

        public MainFrameBarManager(Form form) : base(form) { }

        public MainFrameBarManager(IContainer container, Form form) : base(container, form) { }

        public bool LockHostedFormForMDIChanges { get; set; }

        internal override void OnFormSet()
        {
            var form = Form;
            s_managers.Add(this);
            form.Disposed += (s, e) => s_managers.Remove(this);
            form.MdiChildActivate += (s, e) => MergeActiveChild();
        }

        private MdiClient m_client;

        internal override void OnPlaced()
        {
            if (m_client != null)
                return;
            foreach (Control control in Form.Controls)
                if (control is MdiClient)
                {
                    m_client = (MdiClient)control;
                    m_client.ControlRemoved += (s, e) => MergeActiveChild(e.Control as Form);
                }
        }

        internal override void OnBarRebuilt(Bar bar)
        {
            if (bar.IsMainMenu)
            {
                m_merged.Clear();
                MergeActiveChild();
            }
        }

        /// <summary>Shows the active MDI child's main-menu items in this form's menu.</summary>
        public void MergeActiveChild()
        {
            MergeActiveChild(null);
        }

        private void MergeActiveChild(Form leaving)
        {
            foreach (var view in m_merged)
            {
                view.Owner?.Items.Remove(view);
                BarItem.ReleaseView(view);
            }
            m_merged.Clear();

            var mainBar = MainMenuBar;
            var child = Form?.ActiveMdiChild;
            if (child == leaving || (child != null && (child.IsDisposed || child.Disposing)))
                child = null;
            if (mainBar == null || mainBar.Strip == null || child == null || !EnableMenuMerge)
                return;
            var childBar = ChildFrameBarManager.Find(child)?.MainMenuBar;
            if (childBar == null)
                return;

            var strip = mainBar.Strip;
            foreach (var childItem in childBar.Items)
            {
                var childParent = childItem as ParentBarItem;
                var target = childParent == null ? null : FindTopMenu(strip, childParent.ID);
                if (target != null)
                {
                    var views = new List<ToolStripItem>();
                    if (target.DropDownItems.Count > 0)
                        views.Add(BarItem.NewSeparator());
                    childParent.FillItems(views);
                    target.DropDownItems.AddRange(views.ToArray());
                    m_merged.AddRange(views);
                    continue;
                }
                var newView = childItem.CreateView(true);
                int order = childParent != null ? childParent.MergeOrder : int.MaxValue;
                strip.Items.Insert(InsertIndex(strip, order), newView);
                m_merged.Add(newView);
            }
        }

        private static ToolStripMenuItem FindTopMenu(ToolStrip strip, string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            foreach (ToolStripItem view in strip.Items)
            {
                var parent = view.Tag as ParentBarItem;
                if (parent != null && parent.ID == id && view is ToolStripMenuItem)
                    return (ToolStripMenuItem)view;
            }
            return null;
        }

        private static int InsertIndex(ToolStrip strip, int mergeOrder)
        {
            for (int i = 0; i < strip.Items.Count; i++)
            {
                var parent = strip.Items[i].Tag as ParentBarItem;
                if (parent != null && parent.MergeOrder > mergeOrder)
                    return i;
            }
            return strip.Items.Count;
        }
    }

    /// <summary>
    /// The bar manager of an MDI child form. Its toolbars are shown on the child form; its main-menu
    /// bar is merged into the MDI parent's menu by the parent's MainFrameBarManager, or shown on the
    /// child itself when the form is not an MDI child.
    /// </summary>
    public class ChildFrameBarManager : BarManager
    {
        private static readonly List<ChildFrameBarManager> s_managers = new List<ChildFrameBarManager>();

        public ChildFrameBarManager() { }

        public ChildFrameBarManager(Form form) : base(form) { }

        public ChildFrameBarManager(IContainer container, Form form) : base(container, form) { }

        internal static ChildFrameBarManager Find(Form form)
        {
            return s_managers.Find(m => m.Form == form);
        }

        internal override void OnFormSet()
        {
            var form = Form;
            s_managers.Add(this);
            form.Disposed += (s, e) => s_managers.Remove(this);
        }

        internal override bool ShowsMainMenu { get { return FormLoaded && Form.MdiParent == null; } }

        internal override void OnBarRebuilt(Bar bar)
        {
            var parent = Form?.MdiParent;
            if (bar.IsMainMenu && parent != null && parent.ActiveMdiChild == Form)
                MainFrameBarManager.Find(parent)?.MergeActiveChild();
        }
    }

    /// <summary>A toolbar control that shows the items of its own Bar.</summary>
    public class XPToolBar : ToolStrip
    {
        public XPToolBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            Bar = new Bar();
            Bar.AttachStrip(this);
        }

        public Bar Bar { get; private set; }

        /// <summary>The separator indices of Bar.</summary>
        public IntCollection SeparatorIndices { get { return Bar.SeparatorIndices; } }

        /// <summary>
        /// Only stored in this stub: the toolbar keeps the default ToolStrip look, unlike
        /// Syncfusion, where this style chooses how the toolbar is painted.
        /// </summary>
        public VisualStyle Style { get; set; }

        /// <summary>
        /// Only stored in this stub: no drawing depends on it, unlike Syncfusion, where it turns
        /// themed drawing of the toolbar on or off.
        /// </summary>
        public bool ThemesEnabled { get; set; }
    }

    /// <summary>A context menu showing the items of ParentBarItem.</summary>
    public class PopupMenu : Component
    {
        private ContextMenuStrip m_strip;

        public PopupMenu() { }

        public PopupMenu(IContainer container) : this()
        {
            container?.Add(this);
        }

        public ParentBarItem ParentBarItem { get; set; }

        /// <summary>Raised (sender: this PopupMenu) before the menu is built and shown; Cancel keeps it shut.</summary>
        public event CancelEventHandler BeforePopup;

        /// <summary>The menu shown last (null before the first Show).</summary>
        public ContextMenuStrip ContextMenuStrip { get { return m_strip; } }

        /// <summary>Shows the menu at a point given in the control's client coordinates.</summary>
        public void Show(Control control, Point point)
        {
            var strip = Build();
            if (strip != null)
                strip.Show(control, point);
        }

        /// <summary>Shows the menu at a point given in screen coordinates.</summary>
        public void Show(Point screenPoint)
        {
            var strip = Build();
            if (strip != null)
                strip.Show(screenPoint);
        }

        private ContextMenuStrip Build()
        {
            if (ParentBarItem == null)
                return null;
            var args = new CancelEventArgs();
            BeforePopup?.Invoke(this, args);
            if (args.Cancel || ParentBarItem.RaiseBeforePopup())
                return null;
            ReleaseStrip();
            m_strip = new ContextMenuStrip();
            BarItem.AddAll(m_strip.Items, ParentBarItem.FillItems);
            return m_strip;
        }

        private void ReleaseStrip()
        {
            if (m_strip == null)
                return;
            BarItem.ReleaseViews(m_strip.Items);
            m_strip.Dispose();
            m_strip = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseStrip();
            base.Dispose(disposing);
        }
    }
}
